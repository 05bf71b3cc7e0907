/*
 * Steers a bird toward the object tagged Player, which Start looks up once and Update relies on.
 * Every frame, fly accelerates the bird horizontally toward the player and casts a ray diagonally
 * down ahead. A hit on the player latches activeAttack, after which attack runs whenever the bird
 * is within distLimit. getAngle tilts the bird toward dir, which only mouse sets, from the mouse
 * ray's origin.
 */
using UnityEngine;

[System.Serializable]
public class ai_birdState : MonoBehaviour {

	public Vector3 dir	= new Vector3 (0,0,0);
	
	public float distance, speed;
	public float distLimit;
	
	public bool useAngle = true;
	
	public float angle;
	public float angleOffset;
	
	public static string birdName;
	
	public float angle1;
	
	public GameObject player;
	
	public bool activeAttack;

	void Start ()
	{
		// A static field, so all instances share the last value copied from
		// gameController.scoutName.
		birdName = gameController.scoutName;

		player = GameObject.FindGameObjectWithTag("Player");
	}
	
	void Update ()
	{
		if(gameObject.transform.position.x > player.transform.position.x)
		{
			fly(-3);
		}
		else
		{
			fly(3);	
		}

		distance = gMath.Distance(gameObject.transform.position, player.transform.position);

		if (distance < distLimit && activeAttack) attack();
		
		if(useAngle == true)
		{
			getAngle ();
		}
	}
   
	public void mouse ()
	{
		Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
		
	    dir = new Vector3(ray.origin.x,ray.origin.y,ray.origin.z);
	}
	
	public void getAngle()
	{
		angle = gMath.GetAngle2D(gameObject.transform.position, dir);
		
		if(gameObject.transform.position.x <= dir.x)
		{
			angleOffset = 0;
			
			// Tilts only inside narrow windows: angle strictly between -40 and 20, excluding
			// exactly 0. Outside them the previous tilt is kept.
			if(angle > 0 && angle < 20 || angle > -40 && angle < 0)
			{
				Vector3 rotation = gameObject.transform.localEulerAngles;
				rotation.z = angle + angleOffset;
				gameObject.transform.localEulerAngles = rotation;
			}
		}
		else
		{
			// Facing left, 180 is added, so an angle of 170 gives z = 350 and -150 gives z = 30.
			angleOffset = 180;
			
			if(angle < 180 && angle > 160 || angle > -180 && angle < -140)
			{
				Vector3 rotation = gameObject.transform.localEulerAngles;
				rotation.z = angle + angleOffset;
				gameObject.transform.localEulerAngles = rotation;
			}
		}
		
		angle1 = gameObject.transform.localEulerAngles.z;
	}
	
	public void fly(float acceleration)
	{
		Vector3 origin = gameObject.transform.position;
		
        RaycastHit hit;
		Vector3 rayDirection = new Vector3();
		
        if (acceleration > 0)
        {
            // The cap is checked before adding, so velocity can pass 10 by one frame's increment,
            // e.g. 9.99 + 3 × 0.02 = 10.05, and then stops growing.
            if (gameObject.rigidbody.velocity.x <= 10)
            {
            	Vector3 vel = gameObject.rigidbody.velocity;
            	vel.x = gameObject.rigidbody.velocity.x + acceleration * Time.deltaTime;
            	gameObject.rigidbody.velocity = vel;
				((animManager)gameObject.GetComponent(typeof(animManager))).face (directions.right);
			}

	        rayDirection = new Vector3 (0.5F, -1.0F, 0);

			// The ray reaches 30 units; nothing in this class sets activeAttack back to false.
			if(Physics.Raycast (origin, rayDirection, out hit, 30) == true && hit.transform.tag == "Player")
			{
				activeAttack = true;
			}
        }
        else if (acceleration < 0)
        {
            if (gameObject.rigidbody.velocity.x >= -10)
            {
            	Vector3 vel = gameObject.rigidbody.velocity;
            	vel.x = gameObject.rigidbody.velocity.x + acceleration * Time.deltaTime; 
            	gameObject.rigidbody.velocity = vel;
				((animManager)gameObject.GetComponent(typeof(animManager))).face (directions.left);
			}
	        
	        rayDirection = new Vector3 (-0.5F, -1.0F, 0);

			if(Physics.Raycast (origin, rayDirection, out hit, 30) == true && hit.transform.tag == "Player")
			{
				activeAttack = true;
			}
        }
        else if (acceleration == 0)
        {
            // With zero acceleration the bird is pushed further toward negative x at 2 per second,
            // but only while its x velocity is at most 0.1.
            if (gameObject.rigidbody.velocity.x <= 0.1F)
            {      
            	Vector3 vel = gameObject.rigidbody.velocity;
            	vel.x = gameObject.rigidbody.velocity.x - 2 * Time.deltaTime;
            	gameObject.rigidbody.velocity = vel;      	
			}
       	}
	}
	
	/// <summary>
	/// Unlike fly, this adds speed once per call without Time.deltaTime, and each axis is handled
	/// on its own. With speed 2 at x velocity 9 the result is 11, above 10, since the check comes
	/// first. An equal coordinate on an axis leaves that axis unchanged.
	/// </summary>
	public void attack ()
	{
		if(player.transform.position.x > transform.position.x)//player right
		{
			if(rigidbody.velocity.x < 10)
			{
            	Vector3 vel = rigidbody.velocity;
            	vel.x = rigidbody.velocity.x + speed;
            	rigidbody.velocity = vel;
				((animManager)gameObject.GetComponent(typeof(animManager))).face (directions.right);
         	}
			if(gameObject.GetComponent(typeof(aiSounds)))
			{
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayAttack1();
			}
		}
		 
		 if(player.transform.position.x < transform.position.x)//player left
		{
			if(rigidbody.velocity.x > -10)
			{
            	Vector3 vel = rigidbody.velocity;
            	vel.x = rigidbody.velocity.x - speed;
            	rigidbody.velocity = vel;
				((animManager)gameObject.GetComponent(typeof(animManager))).face (directions.left);
			}
			
			if(gameObject.GetComponent(typeof(aiSounds)))
			{
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayAttack2();
			}
		}
		 
		 if(player.transform.position.y > transform.position.y)//player up
		{
			if(rigidbody.velocity.y < 10)
			{
            	Vector3 vel = rigidbody.velocity;
            	vel.y = rigidbody.velocity.y + speed;
            	rigidbody.velocity = vel;
			}
		}
		
		if(player.transform.position.y < transform.position.y)//player down
		{
			if(rigidbody.velocity.y > -10)
			{
            	Vector3 vel = rigidbody.velocity;
            	vel.y = rigidbody.velocity.y - speed;
            	rigidbody.velocity = vel;
			}
		}
	}
}
