using UnityEngine;

[System.Serializable]
public class applyForce : MonoBehaviour {

	public Vector3 forcevec = new Vector3(0, 0, 0); //Variable for the force to be added to the rigidbody
	public int forceMulti; //Number the force is to be multiplied by -- This allows for much less typing

	public virtual void Start () {}
	
	public virtual void Update () {}
	
	public virtual void FixedUpdate ()
	{
		// The flags are static, so every object with this script reacts to the same boss jump.
		bool on = true; //var for comparison	
		
		//if jump is enabled
		if (aiState_boss_human_edison.act == on) { 
			aiState_boss_human_edison.move = false; //kill movement while jump is happening
			gameObject.rigidbody.AddForce(forcevec*forceMulti); //Add the force
			print ("force"); //double checking that the jump is happening
			aiState_boss_human_edison.act = false; //turn off jump function
		}
		
		//while the jump is happening
		if (aiState_boss_human_edison.move == false) { 
			
			//check to see if move is positive
			if (forceMulti > 0) {
				int vel = 5; //positive default velocity
				Vector3 velo = gameObject.rigidbody.velocity; //setting it up for manipulation
				velo.x = vel; //updating velo within itself
				gameObject.rigidbody.velocity = velo; //changing back velocity to velocity of attached object
			}
			
			//check to see if move is negative
			else if (forceMulti < 0) {
				int vel = -5; //negative default velocity
				Vector3 velo = gameObject.rigidbody.velocity; //setting it up for manipulation
				velo.x = vel; //updating velo within itself
				gameObject.rigidbody.velocity = velo; //changing back velocity to velocity of attached object
			}
		}
	}
	
	
	
	public virtual void OnCollisionEnter(Collision other) {
		// Movement resumes only when terrain is touched after the jump force has been applied.
		if (aiState_boss_human_edison.act == false && other.gameObject.tag == "Terrain") {
			aiState_boss_human_edison.move = true; //turns movement back on after landing from a jump
		}
	}
}
