/*
 * Drives a boss enemy each frame: it chases a target, aims two arm bones at it, and picks a melee
 * lunge, one of two shots, walking or idling by horizontal distance. InitializeProcess must run
 * first; it copies tuning values from a settings component or falls back to defaults, then finds
 * the skeleton's shot bone and arm bones and records the arms' rest angles. UpdateProcess measures
 * the gap and calls Attack or Run, and Attack stamps the cooldown times that later frames compare
 * with Time.time. Each shot spawns a clone that two coroutines pin to the shot bone and later
 * destroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using SmoothMoves;
using UnityScript.Lang;

[Serializable]
public class aiState_boss_human_edison : aiState_base
{
	/// <summary>
	/// Hides the base class's enum; Attack receives these values cast to int (melee 0, shot1 1,
	/// shot2 2).
	/// </summary>
	public new enum attacks
	{
		melee,
		shot1,
		shot2,
	}

	protected float moveSpeed;
	protected string walkAnimationName;
	protected string attack0AnimationName;
	protected string attack1AnimationName;
	protected string idleAnimationName;
	
	/// <summary>
	/// Horizontal-distance bands. UpdateProcess tests the melee band first, so shots only happen in
	/// the part of the shot band beyond meleeDistance.
	/// </summary>
	protected float meleeDistance;
	/// <summary>
	/// Multiplies moveSpeed to give the lunge speed in Attack.
	/// </summary>
	protected float meleeMult;
	protected float shotDistance;
	GameObject shotEmitter;
	protected GameObject shot1Prefab;
	protected GameObject shot2Prefab;
	protected string shotJointName;
	GameObject shotJoint;
	protected float shotVelocity;
	
    protected float meleeCooldown;
    protected float shotCooldown;
    /// <summary>
    /// Time.time of the last melee and the last shot. Both start at zero, which UpdateProcess
    /// treats as never having attacked, so the first attack of each kind waits for no cooldown.
    /// </summary>
    float timeAtMelee;
    float timeAtShot;

	/// <summary>
	/// Horizontal distance handed to a gate shot, signed by facing in ShotTrigger.
	/// </summary>
	protected float gateOffset;

	/// <summary>
	/// Static, so every instance of this state shares one value; Run gives a nonzero horizontal
	/// velocity only while it is true.
	/// </summary>
	public static bool move = true;
	public static bool act = false;
	
	SmoothMoves.BoneAnimation skeleton;

    /// <summary>
    /// Clamp limits for the arm aim; UpdateProcess applies them differently for each facing.
    /// </summary>
    protected float maxAngle;
    protected float minAngle;
    
	/// <summary>
	/// Damage and force that each SwitchOn call applies.
	/// </summary>
	protected float switchDamage;
	protected float switchForce;
	
	/// <summary>
	/// Seconds a spawned shot lives before the countdown coroutine destroys it.
	/// </summary>
	protected float transmitterDuration;
	
	protected string rotatorJointName1;
	/// <summary>
	/// offset1 and offset2 hold each arm bone's local z rotation from initialization. Every aimed
	/// angle is added to them, so aiming is relative to the bone's rest pose.
	/// </summary>
	Transform rotatorJoint1;
	float offset1;
	/// <summary>
	/// Latest aim angles toward the target. angle1 also sets the rotation of a following shot
	/// clone.
	/// </summary>
	float angle1;
	protected string rotatorJointName2;
	Transform rotatorJoint2;
	float angle2;
	float offset2;
	
	/// <summary>
	/// rotateOn gates arm aiming in UpdateProcess; ToggleRotation changes it together with
	/// rotateDisabled.
	/// </summary>
	bool rotateOn = true;
	bool rotateDisabled;
	
	/// <summary>
	/// Set to 1 when the animation manager's GetDirB is true and 0 when it is false. It picks the
	/// clamp rule in UpdateProcess.
	/// </summary>
	int rdir;
	
	/// <summary>
	/// Every boss setting is read from the one settings component when it exists. SwitchOn also
	/// calls this method when no controller has been set yet.
	/// </summary>
	public override void  InitializeProcess (){
		
		if (debugBehavior)
			print("aiState_boss_human_edison.InitializeProcess()");
		if (GetComponent(typeof(aiState_boss_human_edisonProp)))
		{
			debugBehavior = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).debugBehavior;
	        moveSpeed = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).moveSpeed;
	        moveLeft = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).moveLeft;
	        chaseTarget = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).chaseTarget;
	        walkAnimationName = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).walkAnimationName;
	        attack0AnimationName = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).attack0AnimationName;
			attack1AnimationName = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).attack1AnimationName;
	        meleeDistance = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).meleeDistance;
			meleeMult = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).meleeMult;
			shotDistance = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).shotDistance;
			shot1Prefab = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).shot1Prefab;
			shot2Prefab = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).shot2Prefab;
			shotJointName = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).shotJointName;
			shotVelocity = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).shotVelocity;
			meleeCooldown = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).meleeCooldown;
			shotCooldown = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).shotCooldown;

			gateOffset = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).gateOffset;
			minAngle = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).minAngle;
			maxAngle = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).maxAngle;
			rotatorJointName1 = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).rotatorJointName1;
			rotatorJointName2 = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).rotatorJointName2;
			
			switchDamage = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).switchDamage;
			switchForce = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).switchForce;
			
			transmitterDuration = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).transmitterDuration;
			
			idleAnimationName = ((aiState_boss_human_edisonProp)GetComponent(typeof(aiState_boss_human_edisonProp))).idleAnimationName;
			
		}
		else
		{
			// Fallback values for when there is no settings component. This branch leaves the shot
			// prefabs, attack1AnimationName, idleAnimationName and chaseTarget as they were.
			debugBehavior = false;
	        defaultAnimationName = string.Empty;
	        moveSpeed = 0;
	        moveLeft = false;
	        walkAnimationName = string.Empty;
	        attack0AnimationName = string.Empty;
			meleeDistance = 4;
			meleeMult = 2;
			shotDistance = 8;
			shotVelocity = 5;
			shotJointName = "Root";
			meleeCooldown = 1;
			shotCooldown = 1;

			gateOffset = 1;
			minAngle = 45;
			maxAngle = 45;
			rotatorJointName1 = "UpperArmFront";
			rotatorJointName2 = "UpperArmBack";
			
			switchDamage = 4;
			switchForce = 1;
			
			transmitterDuration = 2;
		}
		
		// The controller comes from the shared base settings component, separately from the boss
		// settings.
		if (GetComponent(typeof(aiState_baseProp)))
			controller = ((aiState_baseProp)GetComponent(typeof(aiState_baseProp))).controller;
        
        if (GetComponent(typeof(animManager)))
        {
            // The skeleton is needed for the shot bone and both arm bones. Without it shotJoint
            // stays unset, and ShotTrigger then spawns nothing.
            skeleton = ((animManager)GetComponent(typeof(animManager))).GetSkeleton() as BoneAnimation;
            if (skeleton)
            {
                if (!String.IsNullOrEmpty(shotJointName) && shotJointName != string.Empty)
                {
                    shotJoint = skeleton.GetBoneTransform(shotJointName).gameObject;
                }
                else
                {
                    print("aiState_boss_human_edison.InitializeProcess():  BUG: shotJointName invalid, we could not find the spit joint");
                }
            }
            else
            {
                print("aiState_boss_human_edison.InitializeProcess():  BUG: no skeleton found, we will not be able to recieve user triggers!");
            }
            ((animManager)GetComponent(typeof(animManager))).playAnim(walkAnimationName);
        }
		// Applies the configured starting facing before rdir is read from the animation manager.
		SetDirection(moveLeft);
		
		angle1 = angle2 = 0;
		// Seeds rdir here; UpdateProcess reads the facing again on every aiming frame.
		if (true == ((animManager)GetComponent(typeof(animManager))).GetDirB())
		{
			rdir = 1;
		}
		else if (false == ((animManager)GetComponent(typeof(animManager))).GetDirB())
		{
			rdir = 0;
		}
		// A null name is not screened out. Without a skeleton no rotator joint is looked up, so
		// both arms aim from the body's position.
		if (skeleton && rotatorJointName1 != string.Empty)
		{
			rotatorJoint1 = skeleton.GetBoneTransform(rotatorJointName1);
			if (rotatorJoint1)
			{
				// Example: an arm authored at local z 30 gets offset 30, so a left-facing aim
				// angle of 20 later sets its z to 50.
				offset1 = 0 + rotatorJoint1.localEulerAngles.z;
			}
			else
			{
				offset1 = 0;
			}
		}
		if (skeleton && rotatorJointName2 != string.Empty)
		{
			rotatorJoint2 = skeleton.GetBoneTransform(rotatorJointName2);
			if (rotatorJoint2)
			{
				offset2 = 0 + rotatorJoint2.localEulerAngles.z;
			}
			else
			{
				offset2 = 0;
			}
		}
		
	}
	
	/// <summary>
	/// Runs only while the state is active. ChaseTarget is called before the target is read, then
	/// distances, aim and the choice of action follow in that order.
	/// </summary>
	public override void  UpdateProcess (){
		if (isActive)
		{
			if (debugBehavior)
				print("aiState_boss_human_edison.UpdateProcess()");
			
			ChaseTarget();
			
			//Humanoid Movement
			var distanceX = 0f;
			var distanceY = 0f;
			if (target)
			{
		        var selfX = gameObject.transform.position.x;
		        var targetX = target.transform.position.x;
		        var selfY = gameObject.transform.position.y;
		        var targetY = target.transform.position.y;
		        
		        // Absolute gaps on each axis. For example, self x 2 and target x 7 give distanceX
		        // 5.
		        if (selfX > targetX)
		            distanceX = selfX - targetX;
		        else if (selfX < targetX)
		            distanceX = targetX - selfX;
		        else
		            distanceX = 0;
		            
		        if (selfY > targetY)
		            distanceY = selfY - targetY;
		        else if (selfY < targetY)
		            distanceY = targetY - selfY;
		        else
		            distanceY = 0;
		        
		        // Gaps of 0.001 or less are treated as zero.
		        if (distanceX <= 0.001f) distanceX = 0;
		        if (distanceY <= 0.001f) distanceY = 0;
		            
		        if (debugBehavior)
		        {
		            print ("aiState_walking.Run():  a: ( " + selfX + " , " + selfY + " )");
		            print ("aiState_walking.Run():  b: ( " + targetX + " , " + targetY + " )");
		            print ("aiState_walking.Run():  d: ( " + distanceX + " , " + distanceY + " )");
		        }
		        
		        // Each arm aims from its own bone toward the target, or from the body's position
		        // when that bone was not found.
		        if (rotateOn)
		        {
					if (rotatorJoint1)
					{
			        	angle1 = gMath.GetAngle2D(rotatorJoint1.position, target.transform.position);
					}
					else
					{
						angle1 = gMath.GetAngle2D(gameObject.transform.position, target.transform.position);
					}
					if (rotatorJoint2)
					{
			        	angle2 = gMath.GetAngle2D(rotatorJoint2.position, target.transform.position);
					}
					else
					{
						angle2 = gMath.GetAngle2D(gameObject.transform.position, target.transform.position);
					}
					
					// The facing is read again each frame so the clamp rule follows turns.
					if (true == ((animManager)GetComponent(typeof(animManager))).GetDirB())
					{
						rdir = 1;
					}
					else if (false == ((animManager)GetComponent(typeof(animManager))).GetDirB())
					{
						rdir = 0;
					}
			        
			        // When facing right, angles between 0 and 180 - maxAngle are raised to 180 -
			        // maxAngle, and angles between -180 + minAngle and 0 are lowered to -180 +
			        // minAngle. With maxAngle 45, an aim of 100 becomes 135, and the joint z
			        // becomes 180 - 135 + offset = 45 + offset. An angle of exactly 0 is left
			        // unchanged.
			        if (rdir == 1)
			        {
				        //Right
	
				        if (angle1 > 0 && angle1 < (180 - maxAngle))
				        {
				        	angle1 = 180 - maxAngle;
				        }
				        else if (angle1 < 0 && angle1 > (-180 + minAngle))
				        {
				        	angle1 = (-180 + minAngle);
				        }
	
				        if (angle2 > 0 && angle2 < (180 - maxAngle))
				        {
				        	angle2 = 180 - maxAngle;
				        }
				        else if (angle2 < 0 && angle2 > (-180 + minAngle))
				        {
				        	angle2 = (-180 + minAngle);
				        }

						if (rotatorJoint1)
						{
		    				Vector3 jointAngles = rotatorJoint1.localEulerAngles;
		    				// Mirrors the angle for the right-facing pose, then adds the bone's
		    				// rest offset.
		    				jointAngles.z = 180 - angle1 + offset1;
		    				rotatorJoint1.localEulerAngles = jointAngles;
						}
						if (rotatorJoint2)
						{
		    				Vector3 jointAngles = rotatorJoint2.localEulerAngles;
		    				jointAngles.z = 180 - angle2 + offset2;
		    				rotatorJoint2.localEulerAngles = jointAngles;
						}
			        }
			        else if (rdir == 0)
			        {
				        //Left
				        if (angle1 > maxAngle)
				        {
				        	// When facing left, angles are kept within -minAngle..maxAngle. With
				        	// maxAngle 45, an aim of 60 becomes 45, and the joint z below becomes
				        	// 45 + offset.
				        	angle1 = (maxAngle);
				        }
				        else if (angle1 < -minAngle)
				        {
				        	angle1 = (-minAngle);
				        }
	
				        if (angle2 > maxAngle)
				        {
				        	angle2 = (maxAngle);
				        }
				        else if (angle2 < -minAngle)
				        {
				        	angle2 = (-minAngle);
				        }

						if (rotatorJoint1)
						{
		    				Vector3 jointAngles = rotatorJoint1.localEulerAngles;
		    				jointAngles.z = angle1 + offset1;
		    				rotatorJoint1.localEulerAngles = jointAngles;
						}
						if (rotatorJoint2)
						{
		    				Vector3 jointAngles = rotatorJoint2.localEulerAngles;
		    				jointAngles.z = angle2 + offset2;
		    				rotatorJoint2.localEulerAngles = jointAngles;
						}
			        }
			        else if (!rotateOn && !rotateDisabled)
			        {
			        	ToggleRotation(false);
			        }
		        }
		    }
		    else
		    {
		    	// Without a target both gaps are zero, which leads to the idle branch below.
		    	distanceX = 0;
		    	distanceY = 0;
		    }
	        
	        // Within one unit horizontally the boss only idles. It starts the idle clip when
	        // nothing is playing and leaves its velocity as it is.
	        if (distanceX <= 1)
	        {
	        	if (GetComponent(typeof(animManager)) && !((animManager)GetComponent(typeof(animManager))).IsPlaying())
	        		((animManager)GetComponent(typeof(animManager))).playAnim(idleAnimationName);
	        }
	        else
	        {
				// From near to far: melee up to meleeDistance, shots up to shotDistance. An attack
				// returns at once. When the band's cooldown has not passed, or the gap is beyond
				// shotDistance, control falls through to Run. With the defaults 4 and 8, a gap of
				// 6 fires a shot if the shot cooldown is over, and otherwise the boss walks.
				if (distanceX <= meleeDistance)
				{
					if (timeAtMelee <= 0)
					{
						Attack((int)attacks.melee);
						return;
					}
					else
					{
						// Example: with meleeCooldown 1 and timeAtMelee 10.2, melee is allowed
						// again from Time.time 11.2.
						if (Time.time >= timeAtMelee + meleeCooldown)
						{
							Attack((int)attacks.melee);
							return;
						}
					}
				}
				else if (distanceX <= shotDistance)
				{
	                float roll;
	                
	                if (timeAtShot <= 0)
	                {
		                // Both shot kinds share one cooldown through timeAtShot; only the roll
		                // decides which prefab is used.
		                roll = gMath.Percentile();
						if (roll <= 50)
						{
							Attack((int)attacks.shot1);
						}
						else
						{
							Attack((int)attacks.shot2);
						}
						return;
					}
					else
					{
						if (Time.time >= timeAtShot + shotCooldown)
						{
			                roll = gMath.Percentile();
							if (roll <= 50)
							{
								Attack((int)attacks.shot1);
							}
							else
							{
								Attack((int)attacks.shot2);
							}
							return;
						}
					}
				}
				this.Run();
			}
	    }
	}
	
	/// <summary>
	/// Turning rotation off zeroes both aim angles and sets rotateDisabled, and turning it on
	/// clears that flag. Each side acts only when rotateOn actually changes, so repeated calls with
	/// the same value do nothing.
	/// </summary>
	public virtual void ToggleRotation (bool b){
		if (!b)
		{
			if (rotateOn)
			{
				angle1 = angle2 = 0;
				rotateDisabled = true;
				rotateOn = false;
			}
		}
		else if (b)
		{
			if (true != rotateOn)
			{
				rotateOn = true;
				rotateDisabled = false;
			}
		}
	}
	
	/// <summary>
	/// Restarts the walk clip only when no clip is playing. It then sets only the x velocity and
	/// keeps y as it was.
	/// </summary>
	public virtual void  Run (){
		if (debugBehavior) 
			print("aiState_boss_human_edison.Run()");
		
        if (GetComponent(typeof(animManager)) && !((animManager)GetComponent(typeof(animManager))).IsPlaying())
        {
            ((animManager)GetComponent(typeof(animManager))).playAnim(walkAnimationName);
        }

     	// GetDirection true gives -moveSpeed, false gives +moveSpeed, and x is zero while the
     	// static move flag is off.
     	if (true == GetDirection() && true == move) 
     	{
			var velocity = gameObject.rigidbody.velocity;
			velocity.x = -1 * moveSpeed;
			gameObject.rigidbody.velocity = velocity;
			
		}
		else if (false == GetDirection() && true == move)
		{
			var velocity = gameObject.rigidbody.velocity;
			velocity.x = 1 * moveSpeed;
			gameObject.rigidbody.velocity = velocity;
		}
		else
		{
			var velocity = gameObject.rigidbody.velocity;
			velocity.x = 0;
			gameObject.rigidbody.velocity = velocity;
		}
	}

	
	/// <summary>
	/// Melee lunges and stamps timeAtMelee; both shots fire and stamp timeAtShot. UpdateProcess
	/// reads these times for its cooldown checks. An unknown value only logs while debugging.
	/// </summary>
	public virtual void  Attack (int attack)
	{
		if (attack == (int)attacks.melee)
		{
			if (debugBehavior) 
				print("aiState_boss_human_edison.Attack():  attacks.melee");
			
			// Zeroes angle1 and angle2 during the lunge; the melee branch turns rotation back on
			// at its end.
			ToggleRotation(false);
			
	     	if (true == GetDirection())
	     	{
				var velocity = gameObject.rigidbody.velocity;
				// Example: moveSpeed 3 with meleeMult 2 gives x velocity -6 when GetDirection is
				// true and +6 otherwise.
				velocity.x = -1 * moveSpeed * meleeMult;
				gameObject.rigidbody.velocity = velocity;
				
			}
			else if (false == GetDirection())
			{
				var velocity = gameObject.rigidbody.velocity;
				velocity.x = 1 * moveSpeed * meleeMult;
				gameObject.rigidbody.velocity = velocity;
			}
			else
			{
				var velocity = gameObject.rigidbody.velocity;
				velocity.x = 0;
				gameObject.rigidbody.velocity = velocity;
				
				ToggleRotation(true);
				return;
			}
			
            if (GetComponent(typeof(animManager)))
            {
                ((animManager)GetComponent(typeof(animManager))).playAnim(attack0AnimationName);
            }
            if (GetComponent(typeof(aiSounds)))
            	((aiSounds)GetComponent(typeof(aiSounds))).PlayAttack1();

			// Stamped after the lunge, so the next melee waits meleeCooldown seconds from now.
			timeAtMelee = Time.time;
			
			ToggleRotation(true);
		}
		else if (attack == (int)attacks.shot1)
		{
			if (debugBehavior) 
				print("aiState_boss_human_edison.Attack():  attacks.shot1");
			if (GetComponent(typeof(animManager)))
			{
				((animManager)GetComponent(typeof(animManager))).playAnim(attack1AnimationName);
			}
			
			ShotTrigger(shot1Prefab);
            
			timeAtShot = Time.time;
		}
		else if (attack == (int)attacks.shot2)
		{
			if (debugBehavior) 
				print("aiState_boss_human_edison.Attack():  attacks.shot2");
			if (GetComponent(typeof(animManager)))
			{
				((animManager)GetComponent(typeof(animManager))).playAnim(attack1AnimationName);
			}
			
			ShotTrigger(shot2Prefab);
            
			timeAtShot = Time.time;
		}

		else
		{
			if (debugBehavior) 
				print("aiState_boss_human_edison.Attack():  attack unknown");
		}
	}
	
	/// <summary>
	/// Needs both a prefab and the shot bone. The clone is spawned at the bone with no rotation and
	/// given this boss as its source unless it already has one. The enemy spawner is notified for
	/// either shot kind, and two coroutines then keep the clone on the bone and end its life.
	/// </summary>
	public virtual void ShotTrigger (GameObject shotPrefab){

		if (shotPrefab && shotJoint)
		{
			var clone = (GameObject)Instantiate(shotPrefab, shotJoint.transform.position, Quaternion.identity);
			
			if (clone.GetComponent(typeof(projectileSource)) && !((projectileSource)clone.GetComponent(typeof(projectileSource))).HasSource()) 
				((projectileSource)clone.GetComponent(typeof(projectileSource))).SetSource(gameObject);
			
			if (GetComponent(typeof(aiSounds)))
				((aiSounds)GetComponent(typeof(aiSounds))).PlayAttack2();
			
			// Only the second shot kind, and only a clone with a gate component, gets a gate
			// position and offset.
			if (shotPrefab == shot2Prefab && clone.GetComponent(typeof(projectileEnemyTeleportGate)))
			{		
				((projectileEnemyTeleportGate)clone.GetComponent(typeof(projectileEnemyTeleportGate))).SetGatePos(shotJoint);
				// When GetDirection is true the offset is -gateOffset along x; otherwise it is
				// +gateOffset.
				var isLeft = GetDirection();
				if (true == isLeft)
				{
					((projectileEnemyTeleportGate)clone.GetComponent(typeof(projectileEnemyTeleportGate))).SetGateOffset(
						new Vector3((-gateOffset), 0, 0));
				}
				else if (false == isLeft)
				{
					((projectileEnemyTeleportGate)clone.GetComponent(typeof(projectileEnemyTeleportGate))).SetGateOffset(
						new Vector3(gateOffset, 0, 0));
				}
				else
				{
					((projectileEnemyTeleportGate)clone.GetComponent(typeof(projectileEnemyTeleportGate))).SetGateOffset(
						new Vector3(0, 0, 0));				
				}
			}
			
			if (gameController.Get() && 
				gameController.Get().GetComponent(typeof(enemySpawner)))
			{
				((enemySpawner)gameController.Get().GetComponent(typeof(enemySpawner))).OnTeleportShot();
			}
			
			if (clone)
			{
				// Both coroutines run on this component. One keeps the clone on the shot bone and
				// the other removes it after transmitterDuration.
				StartCoroutine(BeginSpawnFollowCoroutine(clone));
				StartCoroutine(BeginSpawnCountdownCoroutine(clone));
			}
		}
		else
		{
			print("aiState_boss_human_edison.Attack():  BUG: no prefab or joint found for spit");
		}
	}

	/// <summary>
	/// Every 0.01 seconds it moves the clone back onto the bone, skipping the pass once the clone
	/// no longer exists.
	/// </summary>
	public virtual IEnumerator BeginSpawnFollowCoroutine (GameObject obj)
	{
		while (true)
		{
			if (obj)
			{
				SpawnFollowCoroutine(obj);
			}
			yield return new WaitForSeconds(0.01f);
		}
	}

	/// <summary>
	/// Reads shotJoint, which ShotTrigger checked before starting the follow. Position and rotation
	/// are written only when they differ.
	/// </summary>
	public virtual void  SpawnFollowCoroutine (GameObject obj){
		if (obj)
		{
			if (obj.transform.position != shotJoint.transform.position)
			{
				obj.transform.position = shotJoint.transform.position;
			}
			// Turns the clone to the first arm's aim angle, so the shot turns with that arm.
			if (obj.transform.rotation.eulerAngles.z != angle1)
			{
				var rotation = obj.transform.rotation;
				var eulerAngles = rotation.eulerAngles;
				eulerAngles.z = angle1;
				rotation.eulerAngles = eulerAngles;
				obj.transform.rotation = rotation;
			}
		}
	}
	
	/// <summary>
	/// Waits transmitterDuration seconds (2 with the defaults) and then destroys the clone. Later
	/// passes find it gone and do nothing.
	/// </summary>
	public virtual IEnumerator BeginSpawnCountdownCoroutine (GameObject obj)
	{
		while (true)
		{
	        yield return new WaitForSeconds(transmitterDuration);
			if (obj)
			{
				OnSpawnCountdownCoroutineEnd(obj);
			}
		}
	}

	public virtual void  OnSpawnCountdownCoroutineEnd (GameObject obj){
		if (obj)
		{
			Destroy(obj);
		}
	}
	
	public override void OnExitState ()
	{
		base.OnExitState();
		if (debugBehavior) 
			print("aiState_boss_human_edison.OnExitState()");
	}
	
	/// <summary>
	/// The base state's enter and exit handling runs before the debug print.
	/// </summary>
	public override void OnEnterState ()
	{
		base.OnEnterState();
		if (debugBehavior) 
			print("aiState_boss_human_edison.OnEnterState()");
	}



	/// <summary>
	/// Without a health manager it only logs a warning. Otherwise it applies switchDamage with
	/// switchForce as shock damage from gameController.player.
	/// </summary>
	public virtual void SwitchOn()
	{
		if (!GetComponent(typeof(healthManager)))
		{
			Debug.LogWarning("aiState_boss_human_edison.SwitchOn(): Warning: No health manager found.");
		}
		else
		{
			// A switch thrown before the boss has acted finds its settings and controller here.
			if (!controller) InitializeProcess();
			// The zap state is entered only when current health is above switchDamage, and the
			// damage is applied either way. For example, health 10 with switchDamage 4 enters zap,
			// while health 4 only takes the damage.
			if (((healthManager)GetComponent(typeof(healthManager))).CurrentHealth > switchDamage)
			{
				((animManager)GetComponent(typeof(animManager))).stopAnim();
				// The animation is stopped first so the zap state starts from no clip.
				controller.SetState(states.zap);
			}
			((healthManager)GetComponent(typeof(healthManager))).Damage(switchDamage, switchForce, damType.shock, gameController.player);
		}
	}

}
