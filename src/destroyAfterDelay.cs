/*
 * Destroys its game object after destroyAfter seconds of frame time; zero or less destroys it on
 * the first Update.
 */
using UnityEngine;

[System.Serializable]
public class destroyAfterDelay : MonoBehaviour {

	private float accumulate;
	public float destroyAfter=3.0f;

	// Use this for initialization
	public virtual void  Start (){
		accumulate = 0;
	}
	

	public virtual void  Update (){
		accumulate += Time.deltaTime;
		
		if (accumulate >= destroyAfter)
			Destroy (gameObject);
	}
}
