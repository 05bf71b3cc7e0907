using UnityEngine;

[System.Serializable]
public class Jump : MonoBehaviour
{
	public Jump () {
		jumpForce=1f;
		maxJumpForce=10f;
		InputAxis="Jump";
		// Double jumps are allowed 2 times per airborne spell, but only once canDoubleJump is set.
		maxDoubleJumps=2;
		timeBetweenInputs=1;
		keyReleased=true;
		canJump=true;
		jumpAnim="Jump";
		fallAnim="Idle";
		doubleJumpParticleGlowDuration=1;
	}
	public float jumpForce;
	//cap the limit for the fJump so that it never flies off screen
	public float maxJumpForce;
	public string InputAxis;
	public bool canDoubleJump;
	public int maxDoubleJumps;
	private int timesDoubleJumped;
	public bool input;
	bool jumping;
	public bool jumpDown;
	public float timeBetweenInputs;
	public bool init;
	public bool debugBehavior=false;
	public bool isJumping;
	bool wasDoubleJump;
	bool keyReleased;
	bool canJump;
	public string jumpAnim;
	public string fallAnim;
	
	//Particle stuff
	bool doubleJumpParticleGlow;
	GameObject doubleJumpParticleGlowL;
	public GameObject doubleJumpParticleGlowPrefab;
	public float doubleJumpParticleGlowDuration;
	float doubleJumpParticleGlowAccumulator;
	

	public void Start ()
	{
		init = true;
		wasDoubleJump=isJumping=jumping=input= false;
		canJump=keyReleased=true;
		// Spawning in the air uses up all double jumps until the object lands.
		if(!OnGround()) timesDoubleJumped=maxDoubleJumps;
	}

	public void Update ()
	{
		/* Lifespan of particles */
		if(doubleJumpParticleGlow)
		{
			doubleJumpParticleGlowAccumulator+=Time.deltaTime;
			if(doubleJumpParticleGlowAccumulator>=doubleJumpParticleGlowDuration)
			{
				Destroy(doubleJumpParticleGlowL);
				doubleJumpParticleGlowAccumulator=0;
				doubleJumpParticleGlow=false;
			}
		}

		/* When on ground parameters set */
		if(OnGround())
		{
			// Touching ground or a ladder restores the double jump count every frame.
			timesDoubleJumped=0;
			canJump=true;
		}
		
		/* Is jumping, do jump process */
		if(isJumping)
		{
		//Jumping from the ground
		if(OnGround())
			{
				if(debugBehavior) print("Jump.Update() : Jumping from ground.");
				JumpProcess();
			}
		//Double jumping
		else
			{
				// A mid-air boost only happens after the button was released since the last jump,
				// and only while still rising.
				if(keyReleased)
				{
					if(canDoubleJump)
					{
						//Don't jump if gameObjects velocity along the y is less than or equal to 0
						if(0 < gameObject.rigidbody.velocity.y)
						{
							if(debugBehavior) print("Jump.Update() : Jumping from air.");
							if(doubleJumpParticleGlowPrefab && !doubleJumpParticleGlow)
							{
								doubleJumpParticleGlow=true;
								doubleJumpParticleGlowL = (GameObject)Instantiate(doubleJumpParticleGlowPrefab, gameObject.transform.position, Quaternion.identity);
							}
							JumpProcess();
						}
					}
				}
			}
		}
	}

	public void LateUpdate ()
	{
		// input is sampled in LateUpdate and read in FixedUpdate, so it lags one frame behind the
		// button.
		if(!gameController.inputStop)
			input = Input.GetButton(InputAxis);
		else input=false;
	}
	
	public void FixedUpdate ()
	{
		if(input)
		{
			// Holding fully down with jump sets jumpDown instead of starting a jump; jumpDown is
			// never cleared here.
			if(Input.GetAxis("Vertical")!=-1)
			{
				if(!isJumping) {
					StartJump();
				}
			}
		}
		//Was jumping but stopped pressing
		else if(!input)
		{
			//so that it will not double jump
			keyReleased=true;
			if(isJumping)
			StopJump();
   		}
		
		if(Input.GetAxis("Vertical")==-1 && input)
			jumpDown=true;
		
	}

	public virtual void StartJump ()
	{
		if(debugBehavior) print("Jump.StartJump()");
		//Cant jump off the ground if max jumps already 
		if(!OnGround())
		{
			// In the air a jump needs double jumps enabled, a remaining count, and non-negative
			// vertical speed.
			if(canDoubleJump && timesDoubleJumped>=maxDoubleJumps)
				return;
			if(!canDoubleJump)
				return;
			if(0 > gameObject.rigidbody.velocity.y)
				return;
		}
		
		isJumping=true;
		//can't jump the 2nd time if your jump key is still pressed
		canJump=false;
		
		gCommon.playAnim(gameObject,jumpAnim);
		//This is if you start jumping, then become airborne, than press jump again for 1st time
		//Basically the 1st jump from the air
		if(!OnGround())
		if(keyReleased)
		{
			if(debugBehavior) print("Jump.Update() : Still jumping.");
			wasDoubleJump=true;
		}
	}
	
	public virtual void StopJump ()
	{
		if(debugBehavior) print("Jump.StopJump()");
		isJumping=false;
		init=true;
		// keyReleased stays false until FixedUpdate sees the button up, which blocks chained air
		// jumps while held.
		keyReleased=false;

		gCommon.playAnim(gameObject,fallAnim);
		if(wasDoubleJump)
		{
			canJump=true;
			wasDoubleJump=false;
			// A double jump is counted only when it ends, in StopJump.
			timesDoubleJumped=timesDoubleJumped+1;
		}
		//Stop the particle effect if not finished
		if(doubleJumpParticleGlow)
		{
			doubleJumpParticleGlowAccumulator=0;
			doubleJumpParticleGlow=false;
			Destroy(doubleJumpParticleGlowL);
		}
	}
	
	public virtual void JumpProcess ()
	{
		if(isJumping)
		{
			//Add jumpForce to the upward velocity of the object until it reaches maxJumpForce
			if(this.maxJumpForce>gameObject.rigidbody.velocity.y)
			{
				
				// init makes the sound restart once per jump; StopJump resets it however the jump ends.
				if(init)
				{	
					//Play jump sound
					playerSounds.jumpSound.Stop();
					playerSounds.jumpSound.Play();
					init=false;
				}
					Vector3 velocity=gameObject.rigidbody.velocity;
					velocity.y=gameObject.rigidbody.velocity.y+jumpForce;
					gameObject.rigidbody.velocity=velocity;
			}
			else
			{
				playerSounds.jumpSound.Stop();
				init = true;
				StopJump();
			}
		}
	}
	
	public virtual bool OnGround ()
	{
		// Requires onGround and onLadder components on the same object; either one missing throws.
		return 	((onGround)gameObject.GetComponent(typeof(onGround))).hi || ((onLadder)gameObject.GetComponent(typeof(onLadder))).hj;
	}
	public virtual void EnableDoubleJumps ()
	{
		// Enabling guarantees at least one double jump even if maxDoubleJumps was set to 0.
		if(maxDoubleJumps<1)
		{
			maxDoubleJumps=1;
		}
		if(!canDoubleJump)
		canDoubleJump=true;
	}
}
