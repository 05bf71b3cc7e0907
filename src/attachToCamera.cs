/*
 * Keeps the object tied to the main camera. Start records the object's starting world position as
 * an offset and caches the camera; Update moves each axis to the camera position plus that offset.
 */
using UnityEngine;

[System.Serializable]
public class attachToCamera : MonoBehaviour {

	private GameObject cam;
	private Vector3 offset;

	// Use this for initialization
	public virtual void  Start (){
		offset.x = transform.position.x;
		offset.y = transform.position.y;
		offset.z = transform.position.z;
		
		// Camera.main must exist when Start runs.
		cam = Camera.main.gameObject;
	}
	

	public virtual void Update (){
		if(transform.position.x + offset.x != cam.transform.position.x){
			Vector3 position = transform.position;
			position.x = cam.transform.position.x + offset.x;
			transform.position = position;
		}
		if(transform.position.y + offset.y != cam.transform.position.y){
			Vector3 position = transform.position;
			position.y = cam.transform.position.y + offset.y;
			transform.position = position;
		}
		if(transform.position.z + offset.z != cam.transform.position.z){
			Vector3 position = transform.position;
			position.z = cam.transform.position.z + offset.z;
			transform.position = position;
		}
	}
}
