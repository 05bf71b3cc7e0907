using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using SmoothMoves;  /* By using the using statement, we are now available to interface with SmoothMoves C# functions */	


// Inherits from aiState_base
[Serializable]
public class aiState_mobileTurret : aiState_base {
	[Serializable]
	public enum attacks {
		fire,
	}

	// These will get initialized in InitializeProcess() from aiState_mobileTurretProp attached to the zombie
	
	protected GameObject	bulletPrefab;	// Can be NULL (nothing instantiated) but you can also put any game object you want it to spawn here.
	protected SmoothMoves.BoneAnimation	skeleton;
	protected string		rotatorName;
	protected string		firePosName;
	protected float		minFireDistance;
	protected float		maxFireDistance;
	protected float		fireVelocity;
	protected float		fireCooldown;	//	Time to wait between firing
	protected float		fireWarning;	//	Time between starting firing and launching the projectile
	protected float		fireSpreadAngle;	//	Angle of spread (in degrees) of projectiles.  Set to 0 for no spread.  Be careful, this angle is from center, so 5 would equal a 10 degree spread
	protected GameObject	fireParticlePrefab;	//	Can be NULL (nothing instantiated) but you can also put any game object you want it to spawn here.
	protected AudioClip		warnSoundClip;	//	Sound that is played during the Fire Warning period.  Plays only once.  If the AudioSource component isn't initialized, this won't play.  If you don't assign this sound in the inspector and it gets initialized anyway (from an outside script?) it won't play.
	protected float		warnParticleDestroyDelay;
	protected GameObject	warnParticlePrefab;	//	Can be NULL (instantiates nothing) but you can also put any game object you want it to spawn here.  It will destroy when it lunches the projectile (while firing up)

	//	These a repeated from the zombie walking state...
	protected string				walkAnimationName;
	protected string				idleAnimationName;
	protected string				fireAnimationName;
	protected float		moveSpeed;
	protected bool				patrol;
	
	protected AudioClip		fireSoundClip;			//	If you want there to be sounds associated with running around
	protected int				warnSoundPriority;		//	Priority for warn sounds played (0 is highest, 255 is lowest)
	protected int				fireSoundPriority;		//	Priority for fire sounds played (0 is highest, 255 is lowest)

	//	INSTANCE VARIABLES
	private AudioSource warnSoundSource;
	
	private GameObject rotator;
	private Transform firePos;
	private float timeAcc = 0.0f;
	private float currAngle = 0.0f;
	private float fireSpread = 0.0f;
	private float angleOffset = 0.0f;
	private GameObject spawn = null;	
	private Vector3 aim;
	private bool warned = false;
	private GameObject fireParticle;		//	Our prefab when we instantiate it
	
	private AudioSource fireSoundSource;

	/// <summary>
	/// Copies all tuning from aiState_mobileTurretProp when that component is present. Otherwise it
	/// falls back to the hard-coded defaults below.
	/// </summary>
	public override void InitializeProcess ()
	{
		base.InitializeProcess ();
		if (debugBehavior)
						print ("aiState_walking.InitializeProcess()");
		
		if (gameObject.GetComponent (typeof(aiState_mobileTurretProp)))
		{
			debugBehavior = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).debugBehavior;
			moveSpeed = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).moveSpeed;
			moveLeft = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).moveLeft;
			chaseTarget = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).chaseTarget;
			walkAnimationName = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).walkAnimationName;
			idleAnimationName = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).idleAnimationName;
			fireAnimationName = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireAnimationName;			
			patrol = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).patrol;

			bulletPrefab = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).bulletPrefab;
			skeleton = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).skeleton;
			rotatorName = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).rotatorName;
			firePosName = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).firePosName;
			minFireDistance = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).minFireDistance;
			maxFireDistance = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).maxFireDistance;
			fireVelocity = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireVelocity;
			fireCooldown = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireCooldown;
			fireWarning = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireWarning;
			fireSpreadAngle = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireSpreadAngle;
			fireParticlePrefab = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireParticlePrefab;
			warnSoundClip = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).warnSoundClip;
			fireSoundClip = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireSoundClip;
			warnParticleDestroyDelay = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).warnParticleDestroyDelay;
			warnParticlePrefab = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).warnParticlePrefab;
			warnSoundPriority = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).warnSoundPriority;
			fireSoundPriority = ((aiState_mobileTurretProp)gameObject.GetComponent (typeof(aiState_mobileTurretProp))).fireSoundPriority;
		}
		else
		{
			debugBehavior = false;
			defaultAnimationName = "";
			moveSpeed = 0;
			moveLeft = false;
			walkAnimationName = "";
			fireAnimationName = "";
			patrol = false;
			
			// Only the fallback path points firePos at the enemy itself. With the prop present,
			// firePos comes only from the skeleton bone lookup.
			firePos = gameObject.transform;
			minFireDistance = 8.0f;
			maxFireDistance = 12.0f;
			fireVelocity = 5.0f;
			fireCooldown = 1.0f;
			fireWarning = 1.0f;    
			fireSpreadAngle = 5.0f;
			warnParticleDestroyDelay = 1.0f;
			warnSoundPriority = 128;
			fireSoundPriority = 128;
			}

		// Unity objects convert to bool, so this reads as "skeleton is assigned". Without it,
		// rotator stays unset and firePos keeps whatever the else branch gave it.
		if (!skeleton == false)
		{
			// The bone names must exist in the skeleton, because the result is dereferenced
			// straight away.
			rotator = skeleton.GetBoneTransform(rotatorName).gameObject;
			firePos = skeleton.GetBoneTransform(firePosName);
		}
		
		if (warnSoundClip)
			warnSoundSource = gCommon.AddAudio(gameObject, warnSoundClip, false, false, 1.0f, warnSoundPriority);

		if (fireSoundClip)
			fireSoundSource = gCommon.AddAudio(gameObject, fireSoundClip, false, false, 1.0f, fireSoundPriority);

		int updatesPerSecond = ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).coroutineUpdatesPerSecond;
		// The cooldown and warning times are divided by the controller's coroutine rate but
		// compared against timeAcc, which adds Time.deltaTime each update. For example, a cooldown
		// of 1.0 at 10 updates per second becomes 0.1. An ai_controller component must be on the
		// object.
		fireCooldown /= updatesPerSecond;
		fireWarning /= updatesPerSecond;

		// Seeds currAngle from the body's own rotation. UpdateProcess overwrites it every frame
		// once a rotator and a target exist.
		currAngle = gameObject.transform.localEulerAngles.z;
		
		if (gameObject.GetComponent(typeof(aiState_baseProp)))
			controller = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).controller;

		PlayAnim(walkAnimationName, false);
		SetDirection(moveLeft);
	}
	
	/// <summary>
	/// Each frame this aims the rotator at the target, measures horizontal distance, and then
	/// idles, walks, warns or fires depending on which distance band the target is in.
	/// </summary>
	public override void UpdateProcess()
	{
		base.UpdateProcess();
		
		if (isActive == true)
		{
if (debugBehavior)
			print ("aiState_walking.UpdateProcess()");
			
			if (rotator == false)
			{
				print ("aiState_turretActive.UpdateProcess(): BUG:  No rotator object found.");
			}
			else
			{
				// The true argument only starts the idle clip when no other animation is playing,
				// so a running fire or walk clip is not cut off.
				PlayAnim(idleAnimationName, true);
				
				if (target)
				{
					currAngle = gMath.GetAngle2D(rotator.transform.position, target.transform.position);
					
					// Mirrors the aim depending on which side the target is on. To the left, the
					// rotator z is 180 plus the angle. To the right, it is 360 minus the angle, so the
					// gun faces the target from either side.
					if (rotator.transform.position.x > target.transform.position.x)
					{
						angleOffset = 180;
						Vector3 rotatorAngles = rotator.transform.localEulerAngles;
						rotatorAngles.z = angleOffset + currAngle;
						rotator.transform.localEulerAngles = rotatorAngles;
						
					}
					else
					{
						angleOffset = 360;
						
						Vector3 rotatorAngles = rotator.transform.localEulerAngles;
						rotatorAngles.z = angleOffset - currAngle;
						rotator.transform.localEulerAngles = rotatorAngles;
					}
				}
				
				// timeAcc drives both the warning and the cooldown. It only goes back to zero in
				// PostFire, after a bullet actually spawns.
				timeAcc += Time.deltaTime;
				
				ChaseTarget();
			
				float distanceX = 0;
				float distanceY = 0;
				if (target)
				{
					float selfX = gameObject.transform.position.x;
					float targetX = target.transform.position.x;
					float selfY = gameObject.transform.position.y;
					float targetY = target.transform.position.y;
					
					// distanceX and distanceY are absolute distances on each axis. Values at or below
					// 0.001 are snapped to 0 so tiny float differences count as aligned.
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
					
					if (distanceX <= 0.001f)
						distanceX = 0;
					if (distanceY <= 0.001f)
						distanceY = 0;
									if (debugBehavior)
					{
						print ("aiState_walking.Run():  a: ( " + selfX + " , " + selfY + " )");
						print ("aiState_walking.Run():  b: ( " + targetX + " , " + targetY + " )");
						print ("aiState_walking.Run():  d: ( " + distanceX + " , " + distanceY + " )");
					}
				}
				else
				{
					distanceX = 0;
					distanceY = 0;
				}
				
				// Only the horizontal distance picks the band. With the 8 and 12 defaults: distanceX
				// of 1 or less idles, up to 8 walks, above 8 up to 12 fires, and beyond 12 walks.
				if (distanceX <= 1)
				{
					PlayAnim(idleAnimationName, false);
				}
				else if (distanceX <= minFireDistance)
				{
					Run();
				}
				else if (distanceX <= maxFireDistance)
				{ 
					// The warning starts once per firing cycle. warned is cleared only after
					// Attack runs, so the sound and particle do not repeat while the cooldown
					// counts on.
					if (timeAcc >= fireWarning && !warned)
					{
						StartCoroutine_Auto(doWarn ());
					}
					
					// Firing needs timeAcc to reach fireCooldown. If fireWarning is larger than
					// fireCooldown, the shot can come before the warning.
					if (timeAcc >= fireCooldown)
					{
						Attack((int)attacks.fire);
						warned = false;
					}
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
	}
	
	/// <summary>
	/// Runs as a coroutine, so the wait below does not stall the update. The warn particle lives
	/// for warnParticleDestroyDelay seconds and is destroyed only if it still exists.
	/// </summary>
	public virtual IEnumerator doWarn ()
	{
		if (debugBehavior)
			Debug.Log (gameObject.name + ".aiState_turretActive.doWarn(): Warning player.");
		warned = true;
		
		if (warnSoundSource)
			warnSoundSource.Play();
		
		if (warnParticlePrefab)
		{
		
			// firePos must be set here, because the particle spawns at its position.
			GameObject warnParticle = (GameObject)Instantiate (warnParticlePrefab, firePos.position, Quaternion.identity);
	
			yield return new WaitForSeconds(warnParticleDestroyDelay);
			
			if (warnParticle)
				Destroy (warnParticle);
		}
	}
	
	/// <summary>
	/// Sets only the horizontal velocity and keeps vertical speed, so gravity and jumps are not
	/// overridden. GetDirection true moves left, false moves right.
	/// </summary>
	public virtual void Run ()
	{
		bool left = true;

		if (debugBehavior)
		print ("aiState_walking.Run()");
		
		PlayAnim(walkAnimationName, false);
		
		if (left == GetDirection())
		{
			Vector3 velocity = gameObject.rigidbody.velocity;
			velocity.x = -1 * moveSpeed;
			gameObject.rigidbody.velocity = velocity;
		}
		else if (GetDirection() == false)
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
	
	/// <summary>
	/// With requireNoAnim, the clip starts only when the anim manager reports that nothing is
	/// playing. Without it, the clip always restarts.
	/// </summary>
	public virtual void PlayAnim (string name, bool requireNoAnim)
	{
		if (gameObject.GetComponent(typeof( animManager )))
		{
			if (requireNoAnim)
			{
				if (!((animManager)gameObject.GetComponent(typeof( animManager ))).IsPlaying())
				((animManager)gameObject.GetComponent(typeof( animManager ))).playAnim(name);
			}
			else
			((animManager)gameObject.GetComponent(typeof( animManager ))).playAnim(name);
		}
		
		else
		print ("aiState_turretActive.PlayAnim():  animMgr not found");
	}
	
	public virtual void CrossAnim (string name)
	{
		if (gameObject.GetComponent(typeof( animManager )))
		{
			((animManager)gameObject.GetComponent(typeof( animManager ))).crossAnim(name);
		}
		else
		print ("aiState_turretActive.PlayAnim():  animMgr not found");
	}
	
	public virtual void Attack(int attack)
	{
		if (attack == (int)attacks.fire)	
		{
if (debugBehavior)
			print ("aiState_turretActive.Attack():  attacks.fire");
			
			CrossAnim(fireAnimationName);

			// The spread is a random offset between -fireSpreadAngle and +fireSpreadAngle. It is
			// added in world units to both the x and y offsets before normalising, so a value of 5
			// shifts the aim point by up to 5 units on each axis.
			fireSpread = gMath.rngF(-fireSpreadAngle, fireSpreadAngle);
			
			aim = new Vector3(target.transform.position.x - transform.position.x + fireSpread, target.transform.position.y - transform.position.y + fireSpread, target.transform.position.z - transform.position.z);			
			// Normalising makes the force depend only on fireVelocity, not on how far away the
			// target is.
			aim.Normalize();
			
			if (bulletPrefab)
				spawn = (GameObject)Instantiate(bulletPrefab, new Vector3(firePos.position.x, firePos.position.y, firePos.position.z), Quaternion.identity);
				else
				print ("aiState_turretActive.Attack(): BUG:  no bulletPrefab found, no bullet spawned");

			// spawn keeps the previous bullet reference when no prefab is set.
			if (spawn)
			{
				// Marks the enemy as the bullet's source when the bullet has a projectileSource
				// component.
				if (spawn.GetComponent(typeof(projectileSource)))
					((projectileSource)spawn.GetComponent(typeof(projectileSource))).SetSource(gameObject);
				Vector3 spawnAngles = spawn.transform.localEulerAngles;
				// The bullet takes the unmirrored angle from the target, not the rotator's offset
				// angle.
				spawnAngles.z = currAngle;
				spawn.transform.localEulerAngles = spawnAngles;
				Vector3 spawnScale = spawn.transform.localScale;
				// The bullet's x scale is the negative of the rotator's, which flips the sprite to
				// match the facing.
				spawnScale.x = -rotator.transform.localScale.x;
				spawn.transform.localScale = spawnScale;

				if (spawn.rigidbody)
				spawn.rigidbody.AddForce(aim * fireVelocity);

				if (fireSoundSource)
					fireSoundSource.Play();
				
				// Only one fire particle is kept. A new one is created only when no previous one
				// still exists.
				if (fireParticlePrefab && !fireParticle)
				fireParticle = (GameObject)Instantiate (fireParticlePrefab, firePos.position, Quaternion.identity);				
				
				// Resetting timeAcc here restarts both the warning and cooldown timers, and only
				// after a bullet spawns.
				PostFire();
			}
		}
		else
		if (debugBehavior)
			print ("aiState_walking.Attack():  attack unknown");
	}
	
	public virtual void PostFire()
	{
		timeAcc = 0;
	}
	
	public override void OnExitState ()
	{
		base.OnExitState();
		
		if (debugBehavior)
		print ("aiState_walking.OnExitState()");
	}
	
	/// <summary>
	/// Restarts the walk clip unconditionally on entry.
	/// </summary>
	public override void OnEnterState ()
	{
		base.OnEnterState();
		
		if (debugBehavior)
		print ("aiState_walking.OnEnterState()");
		
		PlayAnim (walkAnimationName, false);
	}
}

// shortcut to addressing a component's properties a bit easier later
[Serializable]
public class aiState_mobileTurretProp : MonoBehaviour {
	public bool debugBehavior = false;

	// These will get stored in the aiState_mobileTurret class during InitializeProccess
	public GameObject				bulletPrefab;	// Can be NULL (nothing instantiated) but you can also put any game object you want it to spawn here.
	public SmoothMoves.BoneAnimation	skeleton;
	/// <summary>
	/// These defaults must match bone names in the assigned skeleton.
	/// </summary>
	public string	rotatorName = "Head";
	public string	firePosName = "FirePos";
	public float	minFireDistance = 8.0f;
	public float	maxFireDistance = 12.0f;
	public float	fireVelocity = 5.0f;
	public float	fireCooldown = 1.0f;
	/// <summary>
	/// The fallback path in InitializeProcess uses a warning of 1.0 instead of this value.
	/// </summary>
	public float	fireWarning = 0.75f;
	public float	fireSpreadAngle = 5.0f;	//	Angle of spread (in degrees) of projectiles.  Set to 0 for no spread.  Be careful, this angle is from center, so 5 would equal a 10 degree spread
	public GameObject			fireParticlePrefab;	//	Can be NULL (nothing instantiated) but you can also put any game object you want it to spawn here.
	public AudioClip		warnSoundClip;	//	Sound that is played during the Fire Warning period.  Plays only once.  If the AudioSource component isn't initialized, this won't play.  If you don't assign this sound in the inspector and it gets initialized anyway (from an outside script?) it won't play.
	public float	warnParticleDestroyDelay = 1.0f;
	public GameObject			warnParticlePrefab;	//	Can be NULL (instantiates nothing) but you can also put any game object you want it to spawn here.  It will destroy when it lunches the projectile (while firing up)
	
	
	//	These a repeated from the zombie walking state...
	public string			walkAnimationName = "Zombie1_Walk";
	public string			idleAnimationName = "Zombie1_Idle";
	/// <summary>
	/// By default the fire animation is the same clip as idle.
	/// </summary>
	public string			fireAnimationName = "Zombie1_Idle";
	public float	moveSpeed = 1.0f;
	public bool				moveLeft = true;
	public bool				chaseTarget = true;
	public bool				patrol;
	public AudioClip		fireSoundClip;			//	If you want there to be sounds associated with running around
	public int				warnSoundPriority = 128;		//	Priority for warn sounds played (0 is highest, 255 is lowest)
	public int				fireSoundPriority = 128;		//	Priority for fire sounds played (0 is highest, 255 is lowest)
}
