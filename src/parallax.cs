/*
 * Follows the main camera in x and stays yOffset above it, and yaws the object by camera x times
 * speed degrees; with speed 1 and camera x = 10 the yaw is 10.
 */
using UnityEngine;

[System.Serializable]
public class parallax : MonoBehaviour {

	private GameObject player;
	public float speed = 1.0f;
	public float yOffset = 5.0f;
	private float angle=0;
	

	// Use this for initialization
	public virtual void  Start (){
		player = Camera.main.gameObject;
		angle = 0;
		Vector3 euler = transform.localEulerAngles;
		euler.y = angle;
		transform.localEulerAngles = euler;
	}
	

	public virtual void  Update (){
		if(player){
			Vector3 position = transform.position;
			position.x = player.transform.position.x;
			transform.position = position;
			position = transform.position;
			position.y = player.transform.position.y+yOffset;
			transform.position = position;
			
			if(player.transform.position.x != 0)
				angle = player.transform.position.x*speed;
			else
				angle = 0;
		}
	
	
		// localEulerAngles.y comes back in the 0 to 360 range, so a negative angle is rewritten
		// every frame.
		if(angle != transform.localEulerAngles.y){
			Vector3 euler = transform.localEulerAngles;
			euler.y=angle;
			transform.localEulerAngles = euler;
		}
	}
}
