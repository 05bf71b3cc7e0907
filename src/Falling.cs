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
		// Only downward speed is capped: e.g. a fall at -15 becomes -9.8, while upward velocity is
		// untouched.
		if(-terminalVelocity >gameObject.rigidbody.velocity.y)
		{
			float yh = -terminalVelocity;
			Vector3 y = gameObject.rigidbody.velocity;
			y.y = yh;
			gameObject.rigidbody.velocity = y;
		}
	}
	
}
