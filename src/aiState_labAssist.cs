/*
 * Runs an enemy AI state that walks toward a target and fires bursts of projectiles at it.
 * InitializeProcess copies settings from an aiState_labAssistProp on the same object, or uses
 * built-in defaults, then looks up the rotator and fire-position bones and rolls the first
 * cooldown. Each active UpdateProcess aims the rotator at the target, measures the horizontal gap,
 * and chooses to walk, warn, fire or idle. The shared timer timeAcc, the limits fireWarning and
 * fireCooldown, and the flag warned tie UpdateProcess to doWarn, Attack, OnSpawnBullet and
 * PostFire.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class aiState_labAssist : aiState_base{
	[System.Serializable]
    public enum attacks
	{
        fire,
	};
	
	protected float			moveSpeed					;
	protected string 		walkAnimationName			;
	protected string 		attack0AnimationName		;
	protected SmoothMoves.BoneAnimation			skeleton					;
	protected float 		shootDistance				;
	protected string 		idleAnimationName			;
	protected bool			patrol						;
	
	protected GameObject	bulletPrefab				;
	/// <summary>
	/// How many bullets the current attack spawns, rolled anew on each Attack between
	/// bulletsFiredMin and bulletsFiredMax.
	/// </summary>
	private int bulletsFired 	;
	protected int bulletsFiredMin 	;
	protected int bulletsFiredMax 	;
	private GameObject 	spawn						;
	
	protected Transform 	firePos						;
	protected float			minFireDistance				;
	protected float			maxFireDistance				;
	protected float			fireSpreadAngle 				;
	private float			fireVelocity				;
	protected float			fireVelocityMin				;
	protected float			fireVelocityMax				;
	/// <summary>
	/// Holds the rolled cooldown divided by fps, so it is compared in the same unit as timeAcc,
	/// which sums Time.deltaTime.
	/// </summary>
	private float			fireCooldown				;
	protected float			fireCooldownMin				;
	protected float			fireCooldownMax				;
	/// <summary>
	/// After InitializeProcess this is (rolled cooldown - 1) / fps, which is always exactly 1/fps
	/// below fireCooldown, so the warning starts shortly before the shot. The fallback value of 1
	/// set in InitializeProcess is overwritten by that formula.
	/// </summary>
	protected float			fireWarning					;
	protected AudioClip 	warnSoundClip				;
	protected float			warnParticleDestroyDelay 	;
	protected GameObject 	warnParticlePrefab			;
	private AudioSource 	warnSoundSource				;
	
	protected string 		rotatorName					;
	protected string 		firePosName 				;

	/// <summary>
	/// Angle from the rotator to the target as returned by gMath.GetAngle2D; it starts as this
	/// object's local z rotation and is reused as each bullet's z rotation.
	/// </summary>
	private float 			currAngle					;
	private float 			fireSpread					;
	private float			angleOffset 				;
	
	private GameObject 	rotator						;
	
	protected GameObject 	fireParticlePrefab			;
	private GameObject 	fireParticle				;
	private float 			timeAcc						;
	/// <summary>
	/// Keeps doWarn from being started again on every update while timeAcc is between fireWarning
	/// and fireCooldown; it is cleared after each shot.
	/// </summary>
	private bool 			warned					;
	private Vector3 			aim							;
	private float fps;
	protected int			warnSoundPriority;
	
	// initialize this state
	public override void InitializeProcess()
	{
		base.InitializeProcess();
		
		if (debugBehavior)
			print("aiState_walking.InitializeProcess()");
		
		// get the prop class, setup local variables from prop class data
		if (this.gameObject.GetComponent(typeof(aiState_labAssistProp)))
		{
			// These values are read once; changing the prop component later does not change this
			// state's copies.
			debugBehavior				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).debugBehavior;
			moveSpeed					= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).moveSpeed;
			moveLeft					= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).moveLeft;
			chaseTarget					= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).chaseTarget;
			walkAnimationName			= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).walkAnimationName;
			attack0AnimationName		= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).attack0AnimationName;
			idleAnimationName			= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).idleAnimationName;
			patrol						= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).patrol;
			skeleton					= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).skeleton;
			rotatorName					= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).rotatorName;
			firePosName					= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).firePosName;
			bulletPrefab				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).bulletPrefab;
			minFireDistance				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).minFireDistance;
			maxFireDistance				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).maxFireDistance;
			fireVelocityMin				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).fireVelocityMin;
			fireVelocityMax				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).fireVelocityMax;
			fireCooldownMin				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).fireCooldownMin;
			fireCooldownMax				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).fireCooldownMax;
			fireSpreadAngle				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).fireSpreadAngle;
			fireParticlePrefab 			= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).fireParticlePrefab;
			bulletsFiredMin				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).bulletsFiredMin;
			bulletsFiredMax				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).bulletsFiredMax;
			warnSoundClip				= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).warnSoundClip;
			warnParticleDestroyDelay 	= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).warnParticleDestroyDelay;
			warnParticlePrefab 			= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).warnParticlePrefab;
			warnSoundPriority			= ((aiState_labAssistProp) gameObject.GetComponent(typeof(aiState_labAssistProp))).warnSoundPriority;
		}
		else
		{
			debugBehavior			= false;
			// With no prop component, fields not set here, such as skeleton, rotatorName and
			// bulletPrefab, keep their field defaults. Without a skeleton no rotator is found, so
			// UpdateProcess only prints its missing-rotator message.
			defaultAnimationName 	= "";
			
			moveSpeed 				= 0;
			moveLeft 				= false;
			walkAnimationName		= "";
			attack0AnimationName	= "";
			patrol					= false;
			// The fire position falls back to this object's own transform and is replaced by the
			// named bone when a skeleton is set.
			firePos					= this.gameObject.transform;
			minFireDistance			= 8;
			maxFireDistance			= 12;
			fireWarning				= 1;
			fireSpreadAngle			= 5;
			warnParticleDestroyDelay = 1;
			
			fireVelocityMin			= 1;
			fireVelocityMax			= 10;
			fireCooldownMin			= 1;
			fireCooldownMax			= 10;
  			bulletsFiredMin			= 2;
			bulletsFiredMax			= 4;
			warnSoundPriority		= 128;
		}
		
		// The warning audio source exists only when a clip is set, and doWarn checks for it before
		// playing.
		if (warnSoundClip)
			warnSoundSource = gCommon.AddAudio(gameObject, warnSoundClip, false, false, 1, warnSoundPriority);

		// Reads the tick rate from an ai_controller on the same object, which must be present; it
		// scales every cooldown roll.
		fps = ((ai_controller) gameObject.GetComponent(typeof(ai_controller))).coroutineUpdatesPerSecond;
		// Example: with 10 updates per second and a roll of 6, fireWarning becomes 0.5 and
		// fireCooldown becomes 0.6.
		fireCooldown 						= gMath.rngF(fireCooldownMin, fireCooldownMax);
		fireWarning 						= (fireCooldown - 1) / fps;
		fireCooldown 						/= fps;

		currAngle							= this.gameObject.transform.localEulerAngles.z;
		
		//find the rotator object in the skeleton
		if (skeleton)
		{
			// Both bones are found by name on the skeleton; the prop defaults are "Rotator" and
			// "FirePos".
			rotator		 						= skeleton.GetBoneTransform(rotatorName).gameObject;	// a MUST! rotator object MUST be a child of the object with the combat script.
			firePos								= skeleton.GetBoneTransform(firePosName);
		}
		
		// get the controller prop
		if (this.gameObject.GetComponent(typeof(aiState_baseProp)))
			controller							= ((aiState_baseProp) gameObject.GetComponent(typeof(aiState_baseProp))).controller;
		
		if (this.gameObject.GetComponent(typeof(animManager)))
			((animManager) gameObject.GetComponent(typeof(animManager))).playAnim(walkAnimationName);
		
		// Sets the initial facing that Run later reads through GetDirection.
		SetDirection(moveLeft);
	}
	
	// process this state
	public override void UpdateProcess()
	{
		base.UpdateProcess();
		
		if(isActive)
		{
			if (debugBehavior)
				print("aiState_walking.UpdateProcess()");
			
			if (!rotator)
				print("aiState_turretActive.UpdateProcess(): BUG:  No rotator object found.");
			else
			{
				// timeAcc is reset only by PostFire, so it measures time since the last shot and
				// advances only while the state is active and has a rotator.
				timeAcc							+= Time.deltaTime;
				
				if (target)
				{
					currAngle 						= gMath.GetAngle2D(rotator.transform.position,target.transform.position);
					
					// The two branches mirror the rotation depending on which side the target is
					// on. For a returned angle of 30, z becomes 210 when the rotator is right of
					// the target and 330 otherwise.
					if (rotator.transform.position.x > target.transform.position.x) {
						angleOffset							=  180f;
						Vector3 rotatorAngles				= rotator.transform.localEulerAngles;
						rotatorAngles.z 					= currAngle + angleOffset;
						rotator.transform.localEulerAngles	= rotatorAngles;
					}
					else {
						angleOffset							= 360f;
						Vector3 rotatorAngles				= rotator.transform.localEulerAngles;
						rotatorAngles.z 					= -currAngle + angleOffset;
						rotator.transform.localEulerAngles	= rotatorAngles;
					}
				}
				
				ChaseTarget();
				
				float distanceX 				= 0;
				float distanceY					= 0;

				// get distance of x axis
				if (target)
				{
					float posX					= this.gameObject.transform.position.x;
					float tarX					= target.transform.position.x;
					float posY					= this.gameObject.transform.position.y;
					float tarY					= target.transform.position.y;
					
					// Absolute differences measured from this object's position, not from the
					// rotator.
					if		(posX > tarX)	distanceX	= posX - tarX;
					else if	(posX < tarX)	distanceX	= tarX - posX;
					else					distanceX	= 0;
					
					if		(posY > tarY)	distanceY	= posY - tarY;
					else if	(posY < tarY)	distanceY	= tarY - posY;
					else					distanceY	= 0;
					
					// Differences of 0.001 or less count as zero.
					if (distanceX <= 0.001f) distanceX = 0;
					if (distanceY <= 0.001f) distanceY = 0;
					
					if (debugBehavior)
					{
						print("aiState_walking.Run():  a: ( " + posX + " , " + posY + " )");
						print("aiState_walking.Run():  b: ( " + tarX + " , " + tarY + " )");
						print("aiState_walking.Run():  d: ( " + distanceX + " , " + distanceY + " )");
					}
				}
				else
				{
					distanceX = 0;
					distanceY = 0;
				}
				
				// With the default limits of 8 and 12: a gap of 1 or less plays the idle animation
				// if nothing is playing; above 1 up to 8 it walks; above 8 up to 12 it warns and
				// fires when the timers allow, otherwise it walks; above 12 it walks. Without a
				// target the gap stays 0, so it idles.
				if (distanceX > 1)
				{	
					if (distanceX <= minFireDistance) {
						Run();
					}
					else if (distanceX <= maxFireDistance) {
						//start warn coroutine
						if (timeAcc >= fireWarning) if(!warned) StartCoroutine(doWarn());
    					if (timeAcc >= fireCooldown) {
    						// On the firing update Run is not called, so the current velocity is
    						// left unchanged for that update.
    						Attack((int) attacks.fire);
    						warned = false;
						}
						else 
						Run();
					}
					else {
						Run();
					}
				}
				else if (this.gameObject.GetComponent(typeof(animManager)))
					if (!((animManager) gameObject.GetComponent(typeof(animManager))).IsPlaying())
						((animManager) gameObject.GetComponent(typeof(animManager))).playAnim(idleAnimationName);
			}
		}
	}
	
	/// <summary>
	/// Sets warned at once, plays the warning sound, then spawns the warning particle at firePos
	/// and destroys it after warnParticleDestroyDelay seconds. The wait runs as a coroutine and
	/// does not delay firing.
	/// </summary>
	public virtual IEnumerator doWarn() {
		
		if (debugBehavior)
			Debug.Log(gameObject.name + ".aiState_turretActive.doWarn(): Warning player.");
		
		warned = true;
		
		if (warnSoundSource)
			warnSoundSource.Play();
		
		if (warnParticlePrefab)
		{
			GameObject warnParticle		= (GameObject) Instantiate(warnParticlePrefab, firePos.position, Quaternion.identity);
			
			yield return new WaitForSeconds(warnParticleDestroyDelay);
			
			if(warnParticle)
				Destroy (warnParticle);
		}
		else
			Debug.Log (this.gameObject.name + ".aiState_turretActive.doWarn(): No warn particle prefab set.");
	}
	
	// walk
	public virtual void Run()
	{
		// Sets x velocity to -moveSpeed when GetDirection() is true and to +moveSpeed when it is
		// false. The y and z velocity are kept, and the walk animation restarts only when nothing
		// is playing.
		bool left		= true;
		
		if (debugBehavior)
			print("aiState_walking.Run()");
		
		if (this.gameObject.GetComponent(typeof(animManager)))
			if (!((animManager) gameObject.GetComponent(typeof(animManager))).IsPlaying())
				((animManager) gameObject.GetComponent(typeof(animManager))).playAnim(walkAnimationName);
		
		// Uses the object's Rigidbody, which must be present.
		Vector3 velocity = gameObject.rigidbody.velocity;
		if (left == GetDirection())
			velocity.x 	= -1 * moveSpeed;
		else if (!GetDirection())
			velocity.x 	= 1 * moveSpeed;
		else
			velocity.x 	= 0;
		gameObject.rigidbody.velocity = velocity;
	}
	
	// attack
	public virtual void Attack(int attack)
	{
		// OnSpawnBullet runs before the bullets are spawned, so the sound, muzzle particle,
		// animation and next cooldown are set up once per burst. PostFire then resets the timer.
		if ((int) attacks.fire == attack)
		{
			if (debugBehavior)
				print("aiState_walking.Attack():  attack 0, melee");
			
			OnSpawnBullet();
			
			bulletsFired = gMath.rngI(bulletsFiredMin, bulletsFiredMax);
			
			for (int shotCount = 0; shotCount < bulletsFired; shotCount++) {
				spawnBullet ();
			}
			
			if (this.gameObject.GetComponent(typeof(aiSounds)))
				((aiSounds) gameObject.GetComponent(typeof(aiSounds))).PlayAttack1();
			
			PostFire();
		}
		else if (debugBehavior)
			print("aiState_walking.Attack():  attack unknown");
	}
	
	public virtual void PostFire () {
		timeAcc = 0;
	}
	
	public virtual void OnSpawnBullet()
	{
		// play the attack sound
		if (audio)
			audio.Play();
		
		// A new muzzle particle is created only when there is none, or when the previous one has
		// been destroyed, because Unity treats destroyed objects as equal to null.
		if (fireParticlePrefab && fireParticle == null)
			fireParticle				= (GameObject) Instantiate(fireParticlePrefab, firePos.position, Quaternion.identity);
		
		//play the attack0 animation
		if (this.gameObject.GetComponent(typeof(animManager)))
			((animManager) gameObject.GetComponent(typeof(animManager))).playAnim(attack0AnimationName);
		
		// Rolls a new cooldown for each firing cycle, using the same formula as InitializeProcess.
		fireCooldown 						= gMath.rngF(fireCooldownMin, fireCooldownMax);
		fireWarning 						= (fireCooldown - 1) / fps;
		fireCooldown 						/= fps;
	}

	public virtual void spawnBullet(){
		
		// The spread is added as a world-space offset to both x and y before normalizing, not as a
		// rotation. Example: a target 10 units to the right with a spread of 5 gives (15,5,0),
		// which normalizes to about (0.949,0.316,0). This is reached only when a target exists.
		fireSpread = gMath.rngF (-fireSpreadAngle, fireSpreadAngle);

		aim = new Vector3 (target.transform.position.x - transform.position.x + fireSpread, target.transform.position.y - transform.position.y + fireSpread, target.transform.position.z - transform.position.z);
		aim.Normalize ();
		
		if (bulletPrefab)
			spawn = (GameObject) Instantiate(bulletPrefab, new Vector3(firePos.position.x, firePos.position.y, firePos.position.z), Quaternion.identity);
		else
			print("aiState_turretActive.Attack(): BUG:  no bulletPrefab found, no bullet spawned");
		
		// Gives each bullet this object as its source, and mirrors the bullet's x scale against
		// the rotator's.
		if (spawn)
		{
			if (spawn.GetComponent(typeof(projectileSource)))
				((projectileSource) spawn.GetComponent(typeof(projectileSource))).SetSource(gameObject);
				
			Vector3 spawnAngles						= spawn.transform.localEulerAngles;
			// The bullet uses the raw currAngle, without the 180 or 360 offset applied to the
			// rotator.
			spawnAngles.z 							= currAngle;
			spawn.transform.localEulerAngles		= spawnAngles;
			Vector3 spawnScale						= spawn.transform.localScale;
			spawnScale.x							= -rotator.transform.localScale.x;
			spawn.transform.localScale				= spawnScale;
			
			fireVelocity 							= gMath.rngF(fireVelocityMin, fireVelocityMax);
			// Force is the unit aim vector times a speed rolled separately for each bullet,
			// between fireVelocityMin and fireVelocityMax.
			if (spawn.rigidbody)						spawn.rigidbody.AddForce(aim * fireVelocity);
		}
	}
	
	// called when this state is exited
	public override void OnExitState()
	{	
		base.OnExitState();
		
		if (debugBehavior)
			print("aiState_walking.OnExitState()");
	}

	// called when this state is entered
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		if (debugBehavior)
			print("aiState_walking.OnEnterState()");
		
		// Entering the state always restarts the walk animation, even if another animation is
		// playing.
		if (this.gameObject.GetComponent(typeof(animManager)))
			((animManager) gameObject.GetComponent(typeof(animManager))).playAnim(walkAnimationName);
	}
}
