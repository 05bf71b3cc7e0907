/*
 * Drives an enemy that walks along x toward a target, lunges when close and spits projectiles from
 * farther off. InitializeProcess must run first. It copies tuning from an aiState_sweepProp on the
 * same object, or falls back to built-in values, then looks up the skeleton and mouth bone and
 * hooks SpitUserTrigger to the skeleton's user triggers. Each UpdateProcess measures the
 * horizontal gap to the target and picks idle, melee, spit or walking. Attack only starts the spit
 * animation. Projectiles leave in SpitTrigger when the animation raises its trigger, and both
 * steps write the shared timeAtSpit stamp.
 */
using System;
using UnityEngine;
using SmoothMoves;

//--------------------------------------------------------
// aiState_sweep
//--------------------------------------------------------
[System.Serializable]
public class aiState_sweep : aiState_base
{
	//
	// animation control
	//
	protected float moveSpeed;
	
	protected string walkAnimationName;
	
	protected string attack0AnimationName;
	protected string attack1AnimationName;
	
	protected string idleAnimationName;
	
	//  Attack related:
	//
	protected float meleeDistance;
	protected float meleeMult;
	
	/// <summary>
	/// Upper bound of the spit band. The band starts just past meleeDistance, so with 4 and 8 a
	/// horizontal gap of 6 asks for a spit.
	/// </summary>
	protected float spitDistance;
	/// <summary>
	/// Holds the most recently spawned projectile and is overwritten on each pass of the spawn
	/// loop.
	/// </summary>
	private GameObject spitEmitter = null;
	protected GameObject spitPrefab = null;
	protected string spitJointName;
	/// <summary>
	/// Bone object resolved from spitJointName in InitializeProcess. While it is null, SpitTrigger
	/// only logs.
	/// </summary>
	private GameObject spitJoint = null;
	protected float spitVelocity;
	
	protected float meleeCooldown;
	protected float spitCooldown;
	
	/// <summary>
	/// Member values match the int codes that Attack() takes.
	/// </summary>
	[System.Serializable]
	public enum attacks
	{
		melee = 0,
		spit  = 1
	}
	
	/// <summary>
	/// Time.time of the last lunge. Zero means none yet, which lets the first melee go without
	/// waiting out the cooldown.
	/// </summary>
	private float timeAtMelee = 0;
	private float timeAtSpit = 0;	
	
	/// <summary>
	/// Projectiles spawned per spit trigger. Zero or less spawns none.
	/// </summary>
	protected int  numProjectiles;
	/// <summary>
	/// Half-widths of the random offset on each projectile's start position, so 1.0 gives a box 2
	/// units wide around the joint.
	/// </summary>
	protected float projectileScatterX;
	protected float projectileScatterY;
	
	private BoneAnimation skeleton;
	private bool triggerRegistered; // the user-trigger delegate is registered once, not on every activation
	
	/// <summary>
	/// Spit timing is stamped in Attack(), so the spit is not asked for again while its animation
	/// runs, and stamped again here, when the animation's user trigger fires, so the spit cooldown
	/// counts from the moment projectiles leave.
	/// </summary>
	public virtual void SpitUserTrigger( UserTriggerEvent uTE )
	{
		if( debugBehavior ) print( "aiState_spitter.SpitUserTrigger(): firing" );
		timeAtSpit = Time.time;
		SpitTrigger();
	}
	
	
	/// <summary>
	/// Fetches the prop component again for each field it copies. When the component is absent, the
	/// else branch assigns only some fields, and the rest keep their current values.
	/// </summary>
	public override void InitializeProcess()
	{
		base.InitializeProcess();
		
		if( debugBehavior ) print( "aiState_spitter.InitializeProcess()" );
		
		if( gameObject.GetComponent(typeof(aiState_sweepProp)) )
		{
			debugBehavior         = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).debugBehavior;
			moveSpeed             = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).moveSpeed;
			moveLeft              = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).moveLeft;
			chaseTarget           = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).chaseTarget;
			walkAnimationName     = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).walkAnimationName;
			attack0AnimationName  = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).attack0AnimationName;
			attack1AnimationName  = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).attack1AnimationName;
			idleAnimationName     = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).idleAnimationName;
			meleeDistance		  = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).meleeDistance;
			meleeMult             = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).meleeMult;
			spitDistance		  = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).spitDistance;
			spitPrefab			  = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).spitPrefab;
			spitJointName         = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).spitJointName;
			spitVelocity		  = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).spitVelocity;
			meleeCooldown         = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).meleeCooldown;
			spitCooldown		  = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).spitCooldown;
			numProjectiles        = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).numProjectiles;
			projectileScatterX    = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).projectileScatterX;
			projectileScatterY    = ((aiState_sweepProp)   gameObject.GetComponent(typeof(aiState_sweepProp))).projectileScatterY;
		}
		else
		{
			debugBehavior         = false;
			//  movement
			defaultAnimationName  = string.Empty;
			moveSpeed             = 0;
			moveLeft              = false;
			walkAnimationName     = string.Empty;
			attack0AnimationName  = string.Empty;
			meleeDistance		  = 4;
			meleeMult             = 2;
			spitDistance		  = 8;
			spitVelocity		  = 5;
			spitJointName         = "Vomit";
			meleeCooldown		  = 1;
			spitCooldown		  = 1;
			numProjectiles		  = 1;
			projectileScatterX    = 1.0f;
			projectileScatterY	  = 1.0f;
		}
		
		// Only with an animManager are the skeleton, the trigger hookup and the spit joint set up.
		// Without one, spitJoint stays null and no projectiles can spawn.
		if( gameObject.GetComponent(typeof(animManager)) )
		{
			skeleton = ((animManager)gameObject.GetComponent(typeof(animManager))).GetSkeleton() as BoneAnimation;
			if( skeleton )
			{
				if( !triggerRegistered ) { skeleton.RegisterUserTriggerDelegate(this.SpitUserTrigger); triggerRegistered = true; }
				// A name that is not a bone in the skeleton is logged here, and the spit then only
				// logs that it has no joint.
				if( !string.IsNullOrEmpty(spitJointName) && skeleton.GetBoneTransform(spitJointName) ) spitJoint = skeleton.GetBoneTransform(spitJointName).gameObject;
				else print( "aiState_spitter.InitializeProcess():  BUG: spitJointName invalid, we could not find the spit joint" );
			}
			else print( "aiState_spitter.InitializeProcess():  BUG: no skeleton found, we will not be able to recieve user triggers!" );
			
			((animManager) gameObject.GetComponent(typeof(animManager))).playAnim( walkAnimationName );
		}
		
		// Applies the starting facing. Run, Attack and SpitTrigger all read it back through
		// GetDirection().
		SetDirection(moveLeft);
	}
	
	/// <summary>
	/// Does nothing beyond the base update while inactive. ChaseTarget is called before any
	/// distance is measured.
	/// </summary>
	public override void UpdateProcess()
	{
		base.UpdateProcess();
		
		if(isActive)
		{
			if( debugBehavior ) print( "aiState_spitter.UpdateProcess()" );
			
			ChaseTarget();
			
			float xDist = 0;
			float yDist = 0;
			
			if( target )
			{
				float selfX = gameObject.transform.position.x;
				float targetX = target.transform.position.x;
				float selfY = gameObject.transform.position.y;
				float targetY = target.transform.position.y;
				
				// Absolute gaps are built by branch, and equal coordinates give 0. Gaps at or
				// below 0.001 are then snapped to 0.
				if( selfX > targetX )       xDist = (selfX - targetX);
				else if( selfX < targetX )  xDist = (targetX - selfX);
				else              xDist = 0;
				
				if( selfY > targetY )       yDist = (selfY - targetY);
				else if( selfY < targetY )  yDist = (targetY - selfY);
				else              yDist = 0;
				
				if( xDist <= 0.001f ) xDist = 0;
				if( yDist <= 0.001f ) yDist = 0;
				
				if( debugBehavior )
				{
					print( "aiState_walking.Run():  a: ( " + selfX + " , " + selfY + " )" );
					print( "aiState_walking.Run():  b: ( " + targetX + " , " + targetY + " )" );
					print( "aiState_walking.Run():  d: ( " + xDist + " , " + yDist + " )" );
				}
			}
			else
			{
				// With no target both gaps are 0, so the idle branch below is taken.
				xDist = 0;
				yDist = 0;
			}
			
			// Within one unit horizontally the enemy stops choosing attacks or walking. It starts
			// idle only once the current animation has finished.
			if( Mathf.Abs(xDist) <= 1 )
			{
				if( gameObject.GetComponent(typeof(animManager)) && !((animManager) gameObject.GetComponent(typeof(animManager))).IsPlaying() ) ((animManager) gameObject.GetComponent(typeof(animManager))).playAnim( idleAnimationName );
			}
			else
			{
				// An attack that is off cooldown returns before Run, so no walking velocity is set
				// that frame. In the melee band, a melee still cooling down does not fall back to
				// spitting. With meleeDistance 4, xDist 3, timeAtMelee 10, meleeCooldown 1 and
				// Time.time 10.5, neither attack fires and Run is called.
				if( Mathf.Abs(xDist) <= meleeDistance ) { if( timeAtMelee <= 0 || Time.time >= timeAtMelee + meleeCooldown ){ Attack((int)attacks.melee); return; } }
				else if( Mathf.Abs(xDist) <= spitDistance ) { if( timeAtSpit <= 0 || Time.time >= timeAtSpit + spitCooldown ){ Attack((int)attacks.spit); return; } }
				
				Run();
			}
		}
	}
	
	/// <summary>
	/// Sets only the x velocity from moveSpeed and facing and keeps the rigidbody's y and z. The
	/// walk animation starts only when nothing is playing, so an attack animation already in
	/// progress is left to finish.
	/// </summary>
	public virtual void Run()
	{
		bool isLeft = true;
		if( debugBehavior ) print( "aiState_spitter.Run()" );
		
		if( gameObject.GetComponent(typeof(animManager)) && !((animManager) gameObject.GetComponent(typeof(animManager))).IsPlaying() ) ((animManager) gameObject.GetComponent(typeof(animManager))).playAnim( walkAnimationName );
		
		//
		// move character according to his direction
		//
		if( isLeft == GetDirection() ) //we are going left
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.x = -1*moveSpeed;
			gameObject.rigidbody.velocity = velocity;
		}
		else if( GetDirection() == false ) //we are going right
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.x = 1*moveSpeed;
			gameObject.rigidbody.velocity = velocity;
		}
		else //we are not moving and we don't know what happened
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.x = 0;
			gameObject.rigidbody.velocity = velocity;
		}
	}
	
	/// <summary>
	/// Melee sets a lunge velocity, plays a sound and an animation and stamps timeAtMelee. Spit
	/// plays a sound and an animation and stamps timeAtSpit, leaving projectile creation to
	/// SpitTrigger. Unknown codes only log.
	/// </summary>
	public virtual void Attack(int attack)
	{
		bool isLeft = true;
		if( attack == (int) attacks.melee )
		{
			if( debugBehavior ) print( "aiState_spitter.Attack():  attacks.melee" );
			
			if( isLeft == GetDirection() ) //we are going left
			{
				Vector3 velocity = gameObject.rigidbody.velocity;
				// The lunge speed scales the walk speed: moveSpeed 1 with meleeMult 2 gives an x
				// velocity of -2 when facing left.
				velocity.x = -1*moveSpeed*meleeMult;
				gameObject.rigidbody.velocity = velocity;
			}
			else if( GetDirection() == false ) //we are going right
			{
				Vector3 velocity = gameObject.rigidbody.velocity;
				velocity.x = 1*moveSpeed*meleeMult;
				gameObject.rigidbody.velocity = velocity;
			}
			else //we are not moving and we don't know what happened
			{
				Vector3 velocity = gameObject.rigidbody.velocity;
				velocity.x = 0;
				gameObject.rigidbody.velocity = velocity;
				return;
			}
			
			if( gameObject.GetComponent(typeof(aiSounds)) ) ((aiSounds)  gameObject.GetComponent(typeof(aiSounds))).PlayAttack1();
			if( gameObject.GetComponent(typeof(animManager)) ) ((animManager)  gameObject.GetComponent(typeof(animManager))).playAnim( attack0AnimationName );
			// The melee cooldown starts when the lunge begins. The spit is stamped when it starts
			// and again at the animation trigger.
			timeAtMelee = Time.time;
		}
		else if( attack == (int) attacks.spit )
		{
			if( debugBehavior ) print( "aiState_spitter.Attack():  attacks.spit" );
			
			if( gameObject.GetComponent(typeof(aiSounds)) ) ((aiSounds)  gameObject.GetComponent(typeof(aiSounds))).PlayAttack2();
			
			if( gameObject.GetComponent(typeof(animManager)) ) ((animManager)  gameObject.GetComponent(typeof(animManager))).playAnim( attack1AnimationName );
			timeAtSpit = Time.time;
		}
		else
		{
			if( debugBehavior ) print( "aiState_spitter.Attack():  attack unknown" );
		}
	}
	
	/// <summary>
	/// Spawns numProjectiles copies of spitPrefab and tags each with this object as its source when
	/// it has a projectileSource. Each is pushed along x by spitVelocity toward the current facing.
	/// Both prefab and joint are required; otherwise it only logs.
	/// </summary>
	public virtual void SpitTrigger()
	{
		bool isLeft = true;
		
		if( spitPrefab && spitJoint )
		{
			for( int i=0; i<numProjectiles; i++ )
			{
				// Each projectile starts at the mouth joint moved by its own scatter; the joint
				// itself stays where it is.
				Transform spitPos = spitJoint.transform;
				Vector3 scatteredPosition = spitPos.position;
				// Random.Range with float bounds returns a value in the closed range, so a scatter
				// of 0 puts every projectile on the joint.
				scatteredPosition.x += UnityEngine.Random.Range(-projectileScatterX, projectileScatterX);
				scatteredPosition.y += UnityEngine.Random.Range(-projectileScatterY, projectileScatterY);
				
				spitEmitter = ((GameObject) Instantiate(spitPrefab, scatteredPosition, Quaternion.identity));
				{
					if( spitEmitter.GetComponent(typeof(projectileSource)) ) ((projectileSource) spitEmitter.GetComponent(typeof(projectileSource))).SetSource( gameObject );
				
					if( isLeft == GetDirection() ) //projectile going left
					{
						// AddForce in its default mode applies the value as a force for one
						// physics step, so the speed gained depends on the projectile's mass. A
						// spawned object without a rigidbody is left unpushed.
						if( spitEmitter.rigidbody ) spitEmitter.rigidbody.AddForce( new Vector3( (-1 * spitVelocity), 0, 0 ) );
					}
					else //projectile going right
					if( spitEmitter.rigidbody ) spitEmitter.rigidbody.AddForce( new Vector3( (1 * spitVelocity), 0, 0 ) );
				}
			}
		}
		else
		{
			print( "aiState_spitter.Attack():  BUG: no prefab or joint found for spit" );
		}
	}
	
	/// <summary>
	/// Adds only debug logging to the base transition.
	/// </summary>
	public override void OnExitState()
	{
		base.OnExitState();
		
		if( debugBehavior ) print( "aiState_spitter.OnExitState()" );
	}
	
	/// <summary>
	/// Adds only debug logging to the base transition.
	/// </summary>
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		if( debugBehavior ) print( "aiState_spitter.OnEnterState()" );
	}
}
