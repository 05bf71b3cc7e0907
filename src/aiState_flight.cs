using UnityEngine;


/// <summary>
/// Flying chase state: holds a band of height above the target, moves horizontally while inside
/// that band, and dives to strike when close enough.
/// </summary>
[System.Serializable]public class aiState_flight : aiState_base
{

	[System.Serializable]public enum attacks
	{
		melee,
	}

	
	protected float moveSpeed;
	protected string walkAnimationName;
	protected string attack0AnimationName;
	
	
	protected float meleeDistance; // how close until the character will attack
	protected float meleeMult; //how fast we get from point A to B while attacking
	protected float meleeCooldown; //how long we must wait between two melee attempts
	private float timeAtMelee; // the times in Time.time when melee executed
	
	
	protected bool patrol; // patrols path as defined in inspector if true
	
	protected float diveHeight; //how close we want to stay to the player when diving
	protected float diveMargin; // how much we won't worry about y pos when creating a target to shoot at
	
	public bool moveX; //indicates on screen x for towards and away from player
	public bool moveY; // indicates on screen y for towards and away from player
	/// <summary>
	/// Only one of targetAbove and targetBelow is ever set true at a time; both false means the
	/// height is within the band.
	/// </summary>
	public bool targetAbove; // indicates targtet is above, rhs : -1f
	public bool targetBelow; // indicates targtet is below, rhs : 1f




	public override void InitializeProcess ()
	{
		base.InitializeProcess ();
		
		if(debugBehavior)
		{
			print("aiState_walking.InitializeProcess()");
		}
		
		//get public variables from gameobject
		
		if(this.gameObject.GetComponent(typeof(aiState_flightProp)))
		{
			debugBehavior = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).debugBehavior;
			moveSpeed = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).moveSpeed;
			moveLeft = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).moveLeft;
			chaseTarget = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).chaseTarget;
			
			walkAnimationName = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).walkAnimationName;
			attack0AnimationName = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).attack0AnimationName;
			
			meleeDistance = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).meleeDistance;
			meleeMult = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).meleeMult;
			meleeCooldown = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).meleeCooldown;
			
			patrol = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).patrol;
			
			diveHeight = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).diveHeight;
			diveMargin = ((aiState_flightProp)this.gameObject.GetComponent(typeof(aiState_flightProp))).diveMargin;
		}
		else
		{
			// Fallback defaults match the Prop defaults for melee and dive values, except
			// moveSpeed is 0 and animations are empty, so the enemy stays still.
			debugBehavior = false;
			defaultAnimationName = string.Empty;
			moveSpeed = 0;
			moveLeft = false;
			walkAnimationName = string.Empty;
			attack0AnimationName = string.Empty;
			meleeDistance = 4.0f;
			meleeMult = 2.0f;
			meleeCooldown = 1.0f;
			patrol = false;
			diveHeight = 2.0f;
			diveMargin = 1.0f;
		}
		
		if(this.gameObject.GetComponent(typeof(aiState_baseProp)))
		{
			controller = ((aiState_baseProp)this.gameObject.GetComponent(typeof(aiState_baseProp))).controller;
		}
		
		if(this.gameObject.GetComponent(typeof(animManager)))
		{
			((animManager)this.gameObject.GetComponent(typeof(animManager))).playAnim (walkAnimationName);
		}
		
		SetDirection(moveLeft);
	}


		
		public override void UpdateProcess ()
		{
			base.UpdateProcess();
			
			if(isActive)
			{	
				if(debugBehavior)
				{
					print("aiState_walking.UpdateProcess()");
				}
			
				// Presumably updates facing toward the target before distances are measured.
				ChaseTarget();
			//calculate distance from target ignoring z, vector between target and chaser
			
				float xDistance;
				float yDistance;
				
			
				if(target)
				{	
					float posX = this.gameObject.transform.position.x;
					float targetX = target.transform.position.x;
					
					float posY = this.gameObject.transform.position.y;
					float targetY = target.transform.position.y;
					// xDistance and yDistance are absolute distances; for example positions (3,5) and
					// (7,2) give xDistance = 4 and yDistance = 3.
					if(posX > targetX)
					{
						xDistance = posX - targetX;
					}
					else if(posX < targetX)
					{
						xDistance = targetX - posX;
					}
					else
					{
						xDistance = 0;
					}
					
					if(posY > targetY)
					{
						yDistance = posY - targetY;
					}
					else if(posY < targetY)
					{
						yDistance = targetY - posY;
					}
					else
					{
						yDistance = 0;
					}
					
					//y-margin so we align with the target within a certain amount of tolerance
					if(xDistance <= 0.001f)
					{
						xDistance = 0;
					}
					
					if(yDistance <= 0.001f)
					{
						yDistance = 0;
					}
					
					
					// head upwards if this object is lower than the target's y pos + (diveHeight - diveMargin)
					if(posY < targetY + diveHeight - diveMargin)
					{
						targetBelow = true;
						targetAbove = false;;
						moveY = true;
						moveX = false;
					}
					// head downwards if this object is higher than the target's y pos + (diveHeight + diveMargin)
					
					else if(posY > targetY + diveHeight + diveMargin)
					{
						targetBelow = false;;
						targetAbove = true;
						moveY = true;
						moveX = false;
					}
					
					// otherwise maintain y, and move x towards the player/target
					
					else
					{
						targetAbove = false;
						targetBelow = false;
						moveY = false;
						moveX = true;
					}
					
					
					if(debugBehavior)
					{
						print("aiState_walking.Run():  a: ( " + posX + " , " + posY + " )");
						print("aiState_walking.Run():  b: ( " + targetX + " , " + targetY + " )");
						print("aiState_walking.Run():  d: ( " + xDistance + " , " + yDistance + " )");
					}
				}
				else
				{
					xDistance = 0;
					yDistance = 0;
				}
				
				// if distance is zero, chase target
				
				if(xDistance <= 0)
				{
					if(target)
					{
						Run();
					}
				}
				 
				// if within melee distance, attack the player
				else if(xDistance <= meleeDistance )
				{
					// if not diving
					if(!moveY)
					{
						// A timeAtMelee of 0 means no attack yet, so the first attack skips the
						// cooldown.
						if(timeAtMelee > 0)
						{
							// if not on cooldown
							if(Time.time >= timeAtMelee + meleeCooldown)
							{
								Attack ((int)attacks.melee);
							}
							else
							{
								if(debugBehavior)
								{
									print("aiState_spitter.UpdateProcess(): melee ability on cooldown");
								}
								
								Run();
							}
						}
						else
						{
							timeAtMelee = Time.time;
							Attack((int)attacks.melee);
						}
					}
					// out of its height band (e.g. after a dive) it climbs or sinks back first
					else
					{
						Run();
					}
				}
				
				else
				{
					Run();
				}
						
			}
		}
		
		public virtual void Run ()
		{
			// Comparing against true maps GetDirection true to moving left.
			bool left = true;
			Vector3 velocity;
			
			if(debugBehavior)
			{
				print("aiState_walking.Run()");
			}
			
			//update animations
			if(this.gameObject.GetComponent(typeof(animManager)))
			{
				if(! ((animManager)this.gameObject.GetComponent(typeof(animManager))).IsPlaying())
				{
					((animManager)this.gameObject.GetComponent(typeof(animManager))).playAnim (walkAnimationName);
				}
			}
			
			if(moveX)
			{
				// Negative x velocity moves left, positive moves right.
				if(left == GetDirection())			
				{
					velocity = this.gameObject.rigidbody.velocity;
					velocity.x = -1 * moveSpeed;
					this.gameObject.rigidbody.velocity = velocity;
				}
				else if(GetDirection() == false)
				{
					velocity = this.gameObject.rigidbody.velocity;
					velocity.x = moveSpeed;
					this.gameObject.rigidbody.velocity = velocity;
				}
			}
			else
			{
				velocity = this.gameObject.rigidbody.velocity;
				velocity.x = 0;
				this.gameObject.rigidbody.velocity = velocity;
			}
			
			if(moveY)
			{
				// Target above (enemy too high) moves down, target below (enemy too low) moves up.
				if(!targetBelow && targetAbove)
				{
					velocity = this.gameObject.rigidbody.velocity;
					velocity.y = -1 * moveSpeed;
					this.gameObject.rigidbody.velocity = velocity;
				}
				else if(targetBelow && !targetAbove)
				{
					velocity = this.gameObject.rigidbody.velocity;
					velocity.y = moveSpeed;
					this.gameObject.rigidbody.velocity = velocity;
				}
			}
			else
			{
				velocity = this.gameObject.rigidbody.velocity;
				velocity.y = 0;
				this.gameObject.rigidbody.velocity = velocity;
			}
		}
		
		public virtual void Attack (int attack)
		{	
			bool left = true;
			Vector3 velocity;
			
			if(attack == (int)attacks.melee)
			{
				if(debugBehavior)
				{
					print("aiState_walking.Attack():  attack 0, melee");
				}
				
				// melee attack
					if(left == GetDirection())			
					{
						velocity = this.gameObject.rigidbody.velocity;
						velocity.x = -1 * moveSpeed * meleeMult;
						this.gameObject.rigidbody.velocity = velocity;
						velocity = this.gameObject.rigidbody.velocity;
						velocity.y = -1 * moveSpeed * meleeMult;
						this.gameObject.rigidbody.velocity = velocity;
					}
					else if(GetDirection() == false)
					{
						velocity = this.gameObject.rigidbody.velocity;
						velocity.x = moveSpeed * meleeMult;
						this.gameObject.rigidbody.velocity = velocity;
						velocity = this.gameObject.rigidbody.velocity;
						velocity.y = -1 * moveSpeed * meleeMult;
						this.gameObject.rigidbody.velocity = velocity;
					}
					else
					{
						velocity = this.gameObject.rigidbody.velocity;
						velocity.x = 0;
						this.gameObject.rigidbody.velocity = velocity;
						velocity = this.gameObject.rigidbody.velocity;
						velocity.y = 0;
						this.gameObject.rigidbody.velocity = velocity;
						return;
					}
					
				if(this.gameObject.GetComponent(typeof(animManager)))
				{
					((animManager)this.gameObject.GetComponent(typeof(animManager))).playAnim (attack0AnimationName);
				}
				
				// play the damage sound if one is assigned
				if(this.gameObject.GetComponent(typeof(aiSounds)))
				{	
					((aiSounds)this.gameObject.GetComponent(typeof(aiSounds))).PlayAttack1();
				}
				
				// set the time at which the melee attack was set off
				timeAtMelee = Time.time;
			}
			else
			{
				if(debugBehavior)
				{
					print("aiState_walking.Attack():  attack unknown");
				}
			}
			
		}
		
		public override void OnExitState ()
		{
			base.OnExitState ();
			
			if(debugBehavior)
			{
				print("aiState_walking.OnExitState()");
			}
		}
		
		public override void OnEnterState ()
		{
			base.OnEnterState ();
			
			if(debugBehavior)
			{
				print("aiState_walking.OnEnterState()");
			}
			
			//restore animation to walking
			if(this.gameObject.GetComponent(typeof(animManager)))
			{
				((animManager)this.gameObject.GetComponent(typeof(animManager))).playAnim (walkAnimationName);
			}
		}

}
