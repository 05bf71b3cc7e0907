/*
 * Each frame, places this object six units left of screenLeft and at the same height, leaving its
 * z unchanged.
 */
using UnityEngine;

[System.Serializable]
public class leftCollider : MonoBehaviour
{
	public GameObject screenLeft;	// Ref to the screenLeft object
	
	
   public virtual void Start()
	{
		
	}
	
	public virtual void Update()
	{
		Vector3 position = gameObject.transform.position;
		position.x = screenLeft.transform.position.x - 6;
		gameObject.transform.position = position;
		position = gameObject.transform.position;
		position.y = screenLeft.transform.position.y;
		gameObject.transform.position = position;
		
	}
}
