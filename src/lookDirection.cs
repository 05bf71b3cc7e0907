using UnityEngine;

[System.Serializable]
public class lookDirection : MonoBehaviour {

	public bool FaceLeft;

	public virtual void Start () {
		// Sets scale x to -1 rather than negating it, so any other x scale is lost; with FaceLeft
		// set the scale is left as it was.
		if (!FaceLeft) {
			//this is a simple way to flip the facing direction of a spawned enemy
			//keep in mind - interferes with hitbox placement, facetarget, and animation
			
			float facing = -1; //values reversed to flip the facing
			Vector3 scale = gameObject.transform.localScale; //set dir for manip
			scale.x = facing; //update manip dir
			gameObject.transform.localScale = scale; //set manip dir to ctrl     
		}
	}
}
