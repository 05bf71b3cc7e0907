/*
 * Drives an enemy that walks along x, lunges into melee when its target is close, and makes a
 * single throw from a named bone at medium range, after which it stays headless and stops chasing.
 * InitializeProcess copies tuning from an aiState_throwOnceProp component or falls back to
 * built-in values, then finds the skeleton and throw joint and registers ThrowUserTrigger. Each
 * UpdateProcess measures the x gap to the target and picks idle, Attack or Run. Attack only starts
 * the throw animation; ThrowUserTrigger and ThrowTrigger spawn the projectile later, when the
 * animation fires its user trigger.
 */
using UnityEngine;
using System;
using SmoothMoves;

[System.Serializable]
public class aiState_throwOnce : aiState_base {
	
	/// <summary>
	/// Walking speed in units per second along x; the melee lunge multiplies it by meleeMult.
	/// </summary>
	protected float moveSpeed;
	
	protected string walkAnimationName;
	protected string attack0AnimationName;
	protected string attack1AnimationName;
	
	/// <summary>
	/// The headless variants are played once headless is true, either set in the inspector or set
	/// by Attack when the throw starts.
	/// </summary>
	protected string defaultAnimationNameHeadless;
	protected string walkAnimationNameHeadless;
	protected string attack0AnimationNameHeadless;
	protected string attack1AnimationNameHeadless;
	protected string idleAnimationName;
	protected string idleAnimationNameHeadless;

	/// <summary>
	/// meleeDistance and throwDistance are compared against the absolute x gap to the target in
	/// UpdateProcess, not the full 2D distance.
	/// </summary>
	protected float meleeDistance;
	protected float meleeMult;
	protected float throwDistance;
	
	protected GameObject throwPrefab;
	/// <summary>
	/// Bone GameObject found through throwJointName; it is both the projectile's spawn point and
	/// the bone hidden after the throw. It stays null when the bone is not found, and ThrowTrigger
	/// then spawns nothing.
	/// </summary>
	private GameObject throwJoint;
	protected string throwJointName;
	protected float throwVelocity;
	
	protected float meleeCooldown;
	protected float throwCooldown;
	/// <summary>
	/// Time.time of the last melee start and the last throw trigger; zero means it has not happened
	/// yet, which UpdateProcess treats as no cooldown to wait for.
	/// </summary>
	private float timeAtMelee;
	private float timeAtThrow;
	
	/// <summary>
	/// Last projectile instantiated by ThrowTrigger; overwritten on each throw.
	/// </summary>
	private GameObject spawn;
	/// <summary>
	/// Public so an instance can start headless; Attack sets it true when the throw begins, and
	/// this class never clears it.
	/// </summary>
	public bool headless;
	private BoneAnimation skeleton;
	private bool triggerRegistered; // the user-trigger delegate is registered once, not on every activation
	
	public virtual void ThrowUserTrigger (UserTriggerEvent uTE)
	{		
		if( debugBehavior ) print( "aiState_spitter.ThrowUserTrigger(): firing" );
		
		// Stamping the throw time here, when the animation reaches its user trigger, starts the
		// throw cooldown; headless, set when the throw starts, keeps the first-throw branch in
		// UpdateProcess from firing again.
		timeAtThrow = Time.time;
		
		// audio
		if( gameObject.GetComponent( typeof( aiSounds ) ) )	(( aiSounds )gameObject.GetComponent( typeof( aiSounds )) ).PlayAttack3();
		
		// Hides the joint bone so the thrown object appears to leave the body; skeleton is set
		// here because the delegate is only registered on it.
		if( throwJoint ) skeleton.HideBone(throwJoint.name,true);
		ThrowTrigger();
	}
	
	public override void InitializeProcess ()
	{			
		base.InitializeProcess();
		
		if( debugBehavior ) print( "aiState_throwOnce.InitializeProcess()" );
		
		// Tuning is copied once here, so later edits to the prop component take effect only if
		// InitializeProcess runs again.
		if ( gameObject.GetComponent( typeof( aiState_throwOnceProp ) ) )
		{
			debugBehavior = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).debugBehavior;
			
			moveSpeed = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).moveSpeed;	
			moveLeft = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).moveLeft;
			chaseTarget = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).chaseTarget;
			
			walkAnimationName = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).walkAnimationName;
			attack0AnimationName = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).attack0AnimationName;
			attack1AnimationName = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).attack1AnimationName;
			idleAnimationName = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).idleAnimationName;
			
			walkAnimationNameHeadless = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).walkAnimationNameHeadless;
			attack0AnimationNameHeadless = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).attack0AnimationNameHeadless;
			attack1AnimationNameHeadless = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).attack1AnimationNameHeadless;
			idleAnimationNameHeadless = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).idleAnimationNameHeadless;
			
			meleeDistance = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).meleeDistance;
			meleeMult = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).meleeMult;
			throwDistance = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).throwDistance;
			
			throwPrefab = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).throwPrefab;
			throwJointName = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).throwJointName;
			throwVelocity = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).throwVelocity;
			
			meleeCooldown = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).meleeCooldown;
			throwCooldown = ( ( aiState_throwOnceProp )gameObject.GetComponent( typeof( aiState_throwOnceProp )) ).throwCooldown;
		}
		else
		{
			// Fallbacks used when no prop component is present; the numbers match the prop
			// component's field defaults.
			debugBehavior = false;
			
			defaultAnimationName = string.Empty;
			
			moveSpeed = 0;			
			moveLeft = false;
			
			walkAnimationName = string.Empty;
			attack0AnimationName = string.Empty;
			
			defaultAnimationNameHeadless = string.Empty;
			walkAnimationNameHeadless = string.Empty;
			attack0AnimationNameHeadless = string.Empty;
			attack1AnimationNameHeadless = string.Empty;
			
			throwJointName = "Head";
			
			meleeDistance 	= 4.0f;
			meleeMult		= 2.0f;
			throwDistance 	= 8.0f;
			throwVelocity 	= 5.0f;
			
			meleeCooldown 	= 1.0f;
			throwCooldown 	= 1.0f;
		}
		
		// animation
		if( gameObject.GetComponent( typeof( animManager ) ) )
		{
			// The result of GetSkeleton is cast with as, so a skeleton of another type leaves
			// skeleton null and takes the no-skeleton path.
			skeleton = ( gameObject.GetComponent( typeof( animManager ) ) as animManager ).GetSkeleton() as BoneAnimation;
			if(skeleton)
			{	
				if( !triggerRegistered ) { skeleton.RegisterUserTriggerDelegate(ThrowUserTrigger); triggerRegistered = true; }
				
				// GetBoneTransform is called twice: once as the existence check and once to take
				// its GameObject.
				if( !string.IsNullOrEmpty(throwJointName ) && skeleton.GetBoneTransform(throwJointName) )
					throwJoint = ( skeleton.GetBoneTransform(throwJointName) ).gameObject;
				else
					print( "aiState_throwOnce.InitializeProcess():  BUG: throwJointName invalid, we could not find the throw joint");
			}
			else
				print( "aiState_throwOnce.InitializeProcess():  BUG: no skeleton found, we will not be able to recieve user triggers!");
			
			// An enemy that starts headless is set up as if the throw had already happened:
			// headless walk, no chasing and a hidden head bone (when skeleton and throwJoint were
			// found above).
			if( headless )
			{
				( gameObject.GetComponent(typeof( animManager )) as animManager ).playAnim( walkAnimationNameHeadless );
				chaseTarget = false;
				if( throwJoint ) skeleton.HideBone(throwJoint.name,true);
			}
			else
				( gameObject.GetComponent(typeof( animManager )) as animManager ).playAnim( walkAnimationName );	
		}
		
		// Applies the configured facing; Run, Attack and ThrowTrigger all read it back through
		// GetDirection.
		SetDirection(moveLeft);
	}

	public override void UpdateProcess ()
	{			
		base.UpdateProcess();
		
		if( isActive )
		{
			if( debugBehavior ) print( "aiState_throwOnce.UpdateProcess()" );
			
			// target
			ChaseTarget();
			
			// distance
			float xDistance = 0, yDistance = 0;
			// Computes the absolute x and y gaps to the target and snaps anything at or under
			// 0.001 to zero. Having no target counts as zero distance, so that case lands in the
			// idle branch.
			if( target )
			{
				float		selfX = gameObject.transform.position.x,
							targetX = target.transform.position.x,
							selfY = gameObject.transform.position.y,
							targetY = target.transform.position.y;
				
				if( selfX > targetX ) xDistance = selfX - targetX;
					else
					if( selfX < targetX ) xDistance = targetX - selfX;
					else 
						xDistance = 0;
				
				if( selfY > targetY ) yDistance = selfY - targetY;
					else
					if( selfY < targetY ) yDistance = targetY - selfY;
					else 
						yDistance = 0;	
						
				if( !( xDistance > 0.001f ) ) xDistance = 0;
				if( !( yDistance > 0.001f ) ) yDistance = 0;
			
			if( debugBehavior )
			{
				print( "aiState_walking.Run():  a: ( " + selfX + " , " + selfY + " )" );
				print( "aiState_walking.Run():  b: ( " + targetX + " , " + targetY + " )" );	
				print( "aiState_walking.Run():  d: ( " + xDistance + " , " + yDistance + " )" );
			}
			}
			else
			{
				xDistance = 0;
				yDistance = 0;
			}
						
			// idle
			if ( xDistance <= 1 )
			{
				// Within one unit on x no attack is chosen, and an idle animation is restarted
				// only after the current one finishes; the rigidbody velocity is left unchanged.
				if( gameObject.GetComponent( typeof( animManager ) ) && !( gameObject.GetComponent( typeof( animManager ) ) as animManager ).IsPlaying() )
					if( headless )
						( gameObject.GetComponent(typeof( animManager)) as animManager ).playAnim( idleAnimationNameHeadless );
					else
						( gameObject.GetComponent(typeof( animManager)) as animManager ).playAnim( idleAnimationName );
			}
			else
			{
				// melee & throw
				if ( xDistance <= meleeDistance && timeAtMelee <= 0)
				{
					// Example with the defaults: at xDistance 3 and meleeDistance 4, the first
					// melee fires at once because timeAtMelee is still zero. If it starts at
					// Time.time 10, the next one needs Time.time 11 with meleeCooldown 1, and the
					// frames in between fall through to Run below.
					Attack((int)attacks.melee);
					return;
				}
				else
				if ( xDistance <= meleeDistance && timeAtMelee > 0)
				{
					if ( Time.time >= timeAtMelee + meleeCooldown )
					{
						Attack((int)attacks.melee);
						return;
					}	
				}
				else
				if ( xDistance <= throwDistance && timeAtThrow <= 0 && !headless)
				{
					// Only the first throw comes through here. Attack sets headless before the
					// user trigger stamps timeAtThrow, so until then neither throw branch matches
					// and the enemy keeps running.
					Attack((int)attacks.throwOnce);
					return;
				}
				else
				if ( xDistance <= throwDistance && timeAtThrow > 0)
				{
					// Once headless, being in throw range only makes the enemy keep walking; the
					// cooldown path applies only while headless is false.
					if(!headless)
					{
						if ( Time.time >= timeAtThrow + throwCooldown )
						{
							Attack((int)attacks.throwOnce);
							return;
						}
					}
					else
					{
						Run();
						return;
					}
				}
				
				// Reached when the target is out of throw range, or inside melee range while the
				// melee cooldown is still running.
				Run();
			}
		}
	}

	public virtual void Run ()
	{			
		if( debugBehavior ) print( "aiState_throwOnce.Run()" );
		
		// The walk animation restarts only when nothing is playing, so it does not cut off an
		// attack animation in progress.
		if( gameObject.GetComponent( typeof( animManager ) ) && !( gameObject.GetComponent( typeof( animManager ) ) as animManager ).IsPlaying() )
			if( headless )
				( gameObject.GetComponent(typeof( animManager)) as animManager ).playAnim( walkAnimationNameHeadless );
			else
				( gameObject.GetComponent(typeof( animManager)) as animManager ).playAnim( walkAnimationName );
			
		
		// left
		if( true == GetDirection() )
		{
			// Only the x velocity is replaced; y and z are kept so gravity and other physics still
			// act.
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.x = -1 * moveSpeed;
			gameObject.rigidbody.velocity = velocity;
		}
		// right
		else
		if( false == GetDirection() )
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.x = 1 * moveSpeed;
			gameObject.rigidbody.velocity = velocity;
		}
		else
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.x = 0;
			gameObject.rigidbody.velocity = velocity;
		}
	}
	
	public virtual void Attack (int attack )
	{			
		// Callers pass the attacks enum cast to int, so the comparisons cast it the same way.
		if ( attack == (int)attacks.melee )
		{
			if( debugBehavior ) print( "aiState_throwOnce.Attack():  attacks.melee" );
			
			if ( true == GetDirection() )
			{
				Vector3 velocity = gameObject.rigidbody.velocity;
				// Lunge example: with moveSpeed 1 and meleeMult 2, the x velocity becomes -2
				// facing left or 2 facing right.
				velocity.x = -1 * moveSpeed * meleeMult;
				gameObject.rigidbody.velocity = velocity;
			}
			else
			if ( false == GetDirection() )
			{
				Vector3 velocity = gameObject.rigidbody.velocity;
				velocity.x = 1 * moveSpeed * meleeMult;
				gameObject.rigidbody.velocity = velocity;
			}
			else
			{
				Vector3 velocity = gameObject.rigidbody.velocity;
				velocity.x = 0;
				gameObject.rigidbody.velocity = velocity;
				// Returns before the animation, sound and timestamp, so no melee cooldown starts.
				return;
			}
			
			if( gameObject.GetComponent( typeof( animManager ) ) )
				if( headless )
					( gameObject.GetComponent(typeof( animManager )) as animManager ).playAnim( attack0AnimationNameHeadless );
				else
					( gameObject.GetComponent(typeof( animManager )) as animManager ).playAnim( attack0AnimationName );
			
			// audio
			if( gameObject.GetComponent( typeof( aiSounds ) ) )	(( aiSounds )gameObject.GetComponent( typeof( aiSounds )) ).PlayAttack1();
			
			// Starts the melee cooldown that UpdateProcess checks.
			timeAtMelee = Time.time;
		}
		else
		if ( attack == (int)attacks.throwOnce )
		{
			if( debugBehavior ) print( "aiState_throwOnce.Attack():  attacks.spit" );
			
			// audio
			if( gameObject.GetComponent( typeof( aiSounds ) ) )	(( aiSounds )gameObject.GetComponent( typeof( aiSounds )) ).PlayAttack2();
			
			// animation
			if( gameObject.GetComponent( typeof( animManager ) ) )
				if( headless )
					( gameObject.GetComponent(typeof( animManager )) as animManager ).playAnim( attack1AnimationNameHeadless );
				else
					( gameObject.GetComponent(typeof( animManager )) as animManager ).playAnim( attack1AnimationName );
			
			// Set as soon as the throw starts, before the projectile exists, so UpdateProcess
			// never picks a second throw.
			headless = true;
			chaseTarget = false;

		}
		else
		{
			if( debugBehavior ) print( "aiState_throwOnce.Attack():  attack unknown" );
		}

	}
	
	public virtual void ThrowTrigger()
	{
		// Both the prefab and the joint are needed, because the joint supplies the world spawn
		// position.
		if( throwPrefab && throwJoint )
		{
			spawn = Instantiate( throwPrefab, throwJoint.transform.position, Quaternion.identity ) as GameObject;
			if( spawn.rigidbody )
			{
			if( true == GetDirection() )
			{
				Vector3 scale = spawn.transform.localScale;
				// Scale x is set to exactly -1 or 1, mirroring the projectile to face its travel
				// direction and replacing whatever x scale the prefab had.
				scale.x = -1;
				spawn.transform.localScale = scale;
				// Facing left also sets the counterclockwise flag on the spawn's rotateParticle
				// component, so the prefab must carry that component for this branch.
				Vector3 velocity = spawn.rigidbody.velocity;
				velocity.x = -1 * throwVelocity;
				spawn.rigidbody.velocity = velocity;
				(spawn.GetComponent(typeof(rotateParticle)) as rotateParticle).rotateCounterClockwise = true;
			}
			else
			if( false == GetDirection() )
			{
				Vector3 scale = spawn.transform.localScale;
				scale.x = 1;
				spawn.transform.localScale = scale;
				Vector3 velocity = spawn.rigidbody.velocity;
				// With throwVelocity 5 the projectile starts at x velocity 5 to the right, or -5
				// to the left; its y and z velocity come from the spawned rigidbody.
				velocity.x = 1 * throwVelocity;
				spawn.rigidbody.velocity = velocity;
			}
			else
			{
				Vector3 scale = spawn.transform.localScale;
				scale.x = 1;
				spawn.transform.localScale = scale;
				Vector3 velocity = spawn.rigidbody.velocity;
				velocity.x = 0;
				spawn.rigidbody.velocity = velocity;
			}
			}
			else
			print( "aiState_throwOnce.ThrowTrigger():  BUG: spawn does not have rigidbody, no velocty set");
		}
		else
		print( "aiState_throwOnce.ThrowTrigger():  BUG: no prefab or joint found for throw");
	}
	
	public override void OnExitState()
	{
		base.OnExitState();
		
		if( debugBehavior ) print( "aiState_throwOnce.OnExitState()" );
	}
	
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		if( debugBehavior ) print( "aiState_throwOnce.OnEnterState()" );
	}
	
	/// <summary>
	/// Attack receives these as ints: melee is 0 and throwOnce is 1, and any other value only logs
	/// when debugging.
	/// </summary>
	[Serializable]
	public enum attacks
	{
		melee,
		throwOnce,
		
	}

}
