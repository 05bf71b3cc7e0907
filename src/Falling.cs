/*
 * Stops an object falling faster than terminalVelocity, which the constructor sets to 9.8.
 */
using UnityEngine;

[System.Serializable]
public class Falling : MonoBehaviour
{
	public Falling ()
	{
		terminalVelocity = 9.8f;
	}
	private float terminalVelocity;
	public bool debugBehavior = false;
	public void Start ()
	{
	}
	
	public void Update ()
	{
	}
	
	public void FixedUpdate ()
	{
		// Each physics step, a downward speed past the cap is clamped to exactly
		// -terminalVelocity.
		if(-terminalVelocity >gameObject.rigidbody.velocity.y)
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.y = -terminalVelocity;
			gameObject.rigidbody.velocity = velocity;
		}
	}
	
}
