/*
 * At Start, moves this object onto the named bone of skeleton and parents it there. It logs a
 * warning and stays unattached when the skeleton or the bone name is missing.
 */
using UnityEngine;

[System.Serializable()]
public class WeaponCollider : MonoBehaviour 
{
	public SmoothMoves.BoneAnimation skeleton;
	public string boneName;
	
	public virtual void Start() 
	{
		if(!skeleton) { Debug.LogWarning(gameObject.name + ".WeaponCollider.Start() : skeleton not found."); return; }
		if( boneName == string.Empty || boneName == null ) { Debug.LogWarning(gameObject.name + ".WeaponCollider.Start() : boneName ["+boneName+"] is invalid." ); return; }
		// Position and rotation are copied before parenting, so the object starts exactly on the
		// bone and then follows it.
		gameObject.transform.position = skeleton.GetBoneTransform(boneName).position;
		gameObject.transform.rotation = skeleton.GetBoneTransform(boneName).rotation;
		gameObject.transform.parent = skeleton.GetBoneTransform(boneName);
	}
}
