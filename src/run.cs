/*
 * Drives horizontal movement of the rigidbody from an input axis and plays footsteps and movement
 * animations. LateUpdate reads the axis into input, or zero while gameController.inputStop is set.
 * FixedUpdate turns the sign of input into a signed runForce for run, which tilts the object
 * toward the surface and adds or removes x velocity, with half the acceleration and cap in the
 * air. Update plays footstep audio and uses three downward rays to set the slope flag for the
 * slope animation. The grounded state always comes from the onGround component's hi.
 */
using UnityEngine;

[System.Serializable]
public class Run : MonoBehaviour
{
		public AudioClip footSound;
    public float runForce;			// HowFast they're accelerated as they run
    public float maxVelocity;		// The maximum velocity at which an object will run
    public float slowdownRate;		// How quickly they lose speed
    public string InputAxis;			// The Axis that must be pressed to run (axis must be at "-x"/"+x")
    public float input;

    public bool debugBehavior;		// Turn debugging messages on/off
    private UILabel debugPositionGUI;	// interface value to display position
    public string debugPositionGUIName;	// Name of the GameObject of the position GUI interface text
    private UILabel debugVelocityGUI;	// interface value to display velocity
    public string debugVelocityGUIName;	// Name of the GameObject of the velocity GUI interface text

    public float walkAudioSpeed = 0.4f;
    public bool isWalking;
    private float walkAudioTimer;

	public bool act;

    public string runAnim = "Walk";			// Name of the object's running animation
    public string idleAnim = "Idle";		// Name of the object's standing animation
    public string slideAnim = "Idle";       // Animation when the character is sliding.

    public float currentVelocityMagnitude;
		
public Run()
{
	runForce = 20;
	maxVelocity = 10;
	slowdownRate = 10;
	InputAxis = "Horizontal";
	debugPositionGUIName = "Position_Value";
	debugVelocityGUIName = "Velocity_Value";
	walkAudioSpeed = 0.4f;
	runAnim = "Walk";
	idleAnim = "Idle";
	slideAnim = "Idle";
}

    public virtual void Start()
{
	input = 0;

	if (GameObject.Find(debugPositionGUIName)){
		debugPositionGUI = (UILabel) GameObject.Find(debugPositionGUIName).GetComponent(typeof(UILabel));
	} else {
		print("debugPositionGUI not found");
	}

	if (GameObject.Find(debugVelocityGUIName)){
		debugVelocityGUI = (UILabel) GameObject.Find(debugVelocityGUIName).GetComponent(typeof(UILabel));
	} else {
		print("debugVelocityGUI not found");
	}
}

	public RaycastHit hitDown;
	public float angle;
	
	public float angleF;
	public RaycastHit hitDownF;
	
	public bool slope;
	public float ySlope;
	public float ySlopeF;
	public float ySlopeB;
	public float angleB;
	public RaycastHit hitDownB;
	public string slopeAnim = "Walk";
	public Vector3 rightTrans;
	
	public virtual void Update()
{
	PlayFootsteps();

	
	
	rightTrans = transform.right;

		
	// The slope animation plays only when the surface below is steeper than 40 degrees and slope
	// was set on an earlier frame, since slope is updated further down.
	if (Physics.Raycast(transform.position, -transform.up, out hitDown))
		{
			angle = Vector3.Angle(hitDown.normal, transform.up);
		
			if (angle > 40){
		
		if (slope){
			var sAnim = slopeAnim;
			if(gameObject.GetComponent(typeof(fireProjectile)))
			{
				if( ((fireProjectile) gameObject.GetComponent(typeof(fireProjectile))).pose == 1){

					// With a fireProjectile whose pose is 1, the _MT variant is used, for example
					// Walk_MT.
					sAnim = slopeAnim + "_MT";					
				}
				else
				{					
					sAnim = slopeAnim;
				}
			}

			((animManager) gameObject.GetComponent(typeof(animManager))).playAnim(sAnim);
		}
		}
	}
	ySlope = hitDown.point.y ;
	
	
	// Front and back probes start 2 units up and 1 unit to either side in world x; a surface
	// tilted more than 15 degrees sets slope.
	if (Physics.Raycast(transform.position + (new Vector3(1,2,0)), Vector3.down , out hitDownF))
		{
			angleF = Vector3.Angle(hitDownF.normal, Vector3.up);
			
			if (angleF  > 15){
				slope = true;
			} else {
				slope = false;
			}
			
		}

		ySlopeF = hitDownF.point.y;

		// The back probe runs second, so when it hits, its result replaces the front's. For
		// example, front at 20 degrees and back at 0 leaves slope false.
		if (Physics.Raycast(transform.position + (new Vector3(-1,2,0)), Vector3.down , out hitDownB)){
		angleB = Vector3.Angle(hitDownB.normal, Vector3.up);
			
			if (angleB  > 15){
				slope = true;
			} else {
				slope = false;
			}
		}
		
		
		
		ySlopeB = hitDownB.point.y;



}




    public virtual void PlayFootsteps()
{
	if (!((onGround) gameObject.GetComponent(typeof(onGround))).hi)
	{
		isWalking = false;
		act = false;
				playerSounds.footSound.Stop();
				
				walkAudioTimer = 0;
			}
	
	// Nonzero input of either sign sets isWalking, independent of the grounded check above.
	if (0 < input || !(0 <= input))
	{
		isWalking = true;
	}
	else
	{
		isWalking = false;
	}
	
	
	if (isWalking)
	{
			// The clip restarts once more than walkAudioSpeed seconds have passed. At 0.4 and 60
			// fps, that is about every 25th frame.
			if (!(walkAudioTimer <= walkAudioSpeed))
		{
				playerSounds.footSound.Stop();
				playerSounds.footSound.Play();
				
				walkAudioTimer = 0;
			}
		}
		else
			{
				playerSounds.footSound.Stop();
			}
			
	// The timer grows on every call, including right after a reset, so each cycle starts at one
	// frame's time.
	walkAudioTimer = walkAudioTimer + Time.deltaTime;
}


    /// <summary>
    /// Input is read here, after Update, so the next frame's FixedUpdate and PlayFootsteps use this
    /// value.
    /// </summary>
    public virtual void LateUpdate()
{
	if (!gameController.inputStop){
			input = Input.GetAxis(InputAxis);
		} else {
			input = 0;
		}

	if (debugPositionGUI){
		sGUI.setGUIText(debugPositionGUI, gameObject.transform.position.x.ToString("f1") + ", " + gameObject.transform.position.y.ToString("f1"));
	}

	if (debugVelocityGUI){
		sGUI.setGUIText(debugVelocityGUI, gameObject.rigidbody.velocity.x.ToString("f1") + ", " + gameObject.rigidbody.velocity.y.ToString("f1"));
	}
}

	public virtual void FixedUpdate()
	{
	// Only the sign of input matters, so an axis value of 0.3 still applies the full runForce.
	if(0 > input){
		run(-runForce);
	} else if (0 < input){
		run(runForce);
	} else {
		run(0);
	}
	}

	public virtual void run(float dir)
	{
		RaycastHit slantHit;
		RaycastHit hit;
		
		// dir / Mathf.Abs(dir) gives +1 or -1, aiming the 2-unit probe toward the direction of
		// travel.
		bool hitTerrain = Physics.Raycast(rigidbody.transform.position, dir / Mathf.Abs(dir) * transform.right, out hit, 2);
		bool hitSlant = Physics.Raycast(transform.position + new Vector3(0, 0, 0), -Vector3.up, out slantHit, 3);
		Quaternion surfaceRotation;
		
		if (debugBehavior){
			Debug.DrawRay(transform.position + new Vector3(0,0,0), transform.right, Color.green);
		}
		
		// dot is the cosine between up and the forward hit's normal; a magnitude of 1 means a flat
		// surface, which falls through to the downward ray.
		float dot = Vector3.Dot(Vector3.up, hit.normal);

		if (((onGround) gameObject.GetComponent(typeof(onGround))).hi)
		{
			if (hitTerrain && !(Mathf.Abs(dot) >= 1))
			{
				surfaceRotation = Quaternion.FromToRotation(-Vector3.up, -hit.normal);
				// Only the z component of the slerped quaternion is copied into the current
				// rotation. The blend is 5 * deltaTime, for example 0.1 at 0.02-second physics
				// steps.
				float targetZ = Quaternion.Slerp(transform.rotation, surfaceRotation, 5 * Time.deltaTime).z;
				Quaternion rotation = transform.rotation;
				rotation.z = targetZ;
				transform.rotation = rotation;
				
			}
			else if (hitSlant)
			{
				surfaceRotation = Quaternion.FromToRotation(-Vector3.up, -slantHit.normal);
				float targetZ = Quaternion.Slerp(transform.rotation, surfaceRotation, 5 * Time.deltaTime).z;
				Quaternion rotation = transform.rotation;
				rotation.z = targetZ;
				transform.rotation = rotation;
				
			}
			else
			{
				surfaceRotation = Quaternion.FromToRotation(-Vector3.up, Vector3.zero);
				float targetZ = Quaternion.Slerp(transform.rotation, surfaceRotation, 5 * Time.deltaTime).z;
				Quaternion rotation = transform.rotation;
				rotation.z = targetZ;
				transform.rotation = rotation;

			}
			
			if (0 < dir)
			{
				// Force is added only while x velocity is at or below maxVelocity, so one step can
				// go slightly past it. For example, 9.9 plus 20 * 0.02 gives about 10.3.
				if (maxVelocity >= rigidbody.velocity.x)
				{
					rigidbody.velocity = transform.right * (dir * Time.deltaTime) + rigidbody.velocity; 
										
					((animManager) gameObject.GetComponent(typeof(animManager))).face(animManager.right);
					gCommon.playAnim(gameObject, runAnim);
				}
			}
			else if (0 > dir)
			{
				if (-maxVelocity <= rigidbody.velocity.x)
				{
					rigidbody.velocity = transform.right * (dir * Time.deltaTime) + rigidbody.velocity; 
									
					((animManager) gameObject.GetComponent(typeof(animManager))).face(animManager.left);
					gCommon.playAnim(gameObject, runAnim);
				}
			}
			else if (0.1f < gameObject.rigidbody.velocity.x)
			{
				// The check projects full speed onto transform.right. For example, speed 5,
				// slowdown 10 and a 0.02 step give 4.8 along right.
				if ((transform.right * (rigidbody.velocity.magnitude - slowdownRate*Time.deltaTime)).x <= 0.2f)
				{
					gameObject.rigidbody.velocity = Vector3.zero;
					// Character should play the Idle animation.
					gCommon.playAnim(gameObject, idleAnim);
				}
				else
				{
					Vector3 velocity = gameObject.rigidbody.velocity;
					// The new x comes from the absolute speed, so the sign is applied explicitly:
					// positive here and negated in the leftward branch.
					velocity.x = (Mathf.Abs(rigidbody.velocity.x) - slowdownRate * Time.deltaTime);
					gameObject.rigidbody.velocity = velocity;
					gCommon.playAnim(gameObject, slideAnim);
				}
			}
			else if (-0.1f > gameObject.rigidbody.velocity.x)
			{
				if ((transform.right * (rigidbody.velocity.magnitude - slowdownRate*Time.deltaTime)).x <= 0.2f)
				{
					gameObject.rigidbody.velocity = Vector3.zero;
					// Character should play the Idle animation.
					gCommon.playAnim(gameObject, idleAnim);
				}
				else
				{
					Vector3 velocity = gameObject.rigidbody.velocity;
					velocity.x = -(Mathf.Abs(rigidbody.velocity.x) - slowdownRate * Time.deltaTime); 
					gameObject.rigidbody.velocity = velocity;
					gCommon.playAnim(gameObject, slideAnim);
				}
			} else {
				gCommon.playAnim(gameObject, idleAnim);
			}
				
			
		}
		else
		{
            // In the air, acceleration and the speed cap are halved, and no run animation is
            // started.
            if (hitSlant)
            {
                surfaceRotation = Quaternion.FromToRotation(-Vector3.up, -slantHit.normal);
                float targetZ = Quaternion.Slerp(transform.rotation, surfaceRotation, 5 * Time.deltaTime).z;
                Quaternion rotation = transform.rotation;
                rotation.z = targetZ;
                transform.rotation = rotation;
            }
            else
            {
                surfaceRotation = Quaternion.FromToRotation(-Vector3.up, Vector3.zero);
                float targetZ = Quaternion.Slerp(transform.rotation, surfaceRotation, 5 * Time.deltaTime).z;
                Quaternion rotation = transform.rotation;
                rotation.z = targetZ;
                transform.rotation = rotation;
            }
			
        if ( 0 < dir)
        {
            if( maxVelocity * 0.5 >= rigidbody.velocity.x)
            {
                Vector3 velocity = gameObject.rigidbody.velocity;
                velocity.x = gameObject.rigidbody.velocity.x + 0.5f * dir * Time.deltaTime;
                gameObject.rigidbody.velocity = velocity;
				((animManager) gameObject.GetComponent(typeof(animManager))).face(animManager.right);
            }
        }
        else if (0 > dir)
        {
            if (-maxVelocity * 0.5 <= gameObject.rigidbody.velocity.x)
            {
                Vector3 velocity = gameObject.rigidbody.velocity;
                velocity.x = gameObject.rigidbody.velocity.x + 0.5f * dir * Time.deltaTime;
                gameObject.rigidbody.velocity = velocity;
                ((animManager) gameObject.GetComponent(typeof(animManager))).face(animManager.left);
            }
        }
			
       }
	   
	   // Stored after all adjustments, so readers see this step's final speed.
	   currentVelocityMagnitude = gameObject.rigidbody.velocity.magnitude;

	}
}
