using System;
using UnityEngine;

[Serializable]
public class fogMover : MonoBehaviour
{
	//default vector3 0's for speed
	public Vector3 moveSpeed = new Vector3(0,0,0);
	
	//Called before update, initializer
	public virtual void Start() 
	{
		//apply a velocity (intended for sprite cloud groups)
		gameObject.rigidbody.velocity = moveSpeed;
	}

		//Called once per frame
	public virtual void Update ()
	{
		//if the object has moved past the left edge of our vision
		if(transform.position.x < gameController.Get().TopLeftTarget.transform.position.x)
		{
			//destroy fog, like it never was
			Destroy(gameObject);
		}
	}
}
