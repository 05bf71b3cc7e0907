/*
 * Sets the static onLadder.hitLadder flag while an object tagged Player is inside this trigger,
 * and clears it when that object leaves.
 */
using UnityEngine;

[System.Serializable]
public class isLadder : MonoBehaviour
{
    public virtual void Start()
{

}

// Update is called once per frame
    public virtual void Update()
{

}

    public virtual void OnTriggerEnter(Collider other)
{
	if ("Player" == other.gameObject.tag)
	{
		onLadder.hitLadder = true;
	}
}

    public virtual void OnTriggerExit(Collider other)
{
	if ("Player" == other.gameObject.tag)
	{
		onLadder.hitLadder = false;
	}
}
}
