/*
 * Drives a turret enemy while this AI state is active. Each update it aims a rotator at the
 * target, and when the target's horizontal gap is past minFireDistance and within maxFireDistance
 * it plays a warning, then spawns a bullet pushed toward the target. Settings come from an
 * aiState_turretActiveProp on the same object, or from built-in fallbacks when there is none.
 * UpdateProcess adds elapsed time to timeAcc, and doWarn sets warned so the warning starts once
 * per shot. Attack calls PostFire to zero timeAcc after a bullet spawns, which restarts the
 * warn-then-fire cycle.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class aiState_turretActive : aiState_base {
	/// <summary>
	/// The only member, fire, is passed to Attack as an int by UpdateProcess.
	/// </summary>
	public enum attacks { fire };
	
	protected GameObject bulletPrefab;
	protected GameObject rotator;
	protected Transform firePos;
	protected float minFireDistance;
	protected float maxFireDistance;
	protected float fireVelocity;
	protected float fireCooldown;
	protected float fireWarning;
	protected float fireSpreadAngle;
	protected AudioClip fireSoundClip;
	private AudioSource fireSoundSource;
	protected AudioClip warnSoundClip;
	protected float warnParticleDestroyDelay;
	protected GameObject warnParticlePrefab;
	private AudioSource warnSoundSource;
	/// <summary>
	/// Seconds since the last shot or since the target was lost; compared against fireWarning and
	/// fireCooldown.
	/// </summary>
	private float timeAcc = 0f;
	/// <summary>
	/// Angle toward the target from the last aiming update, seeded from this object's z rotation;
	/// it is also given to each bullet as its z rotation.
	/// </summary>
	private float currAngle = 0f;
	private float fireSpread = 0f;
	private float angleOffset = 0f;
	private GameObject spawn;
	private Vector3 aim;
	/// <summary>
	/// Set when a warning starts and cleared after each fire attempt, so only one warning coroutine
	/// starts per shot cycle.
	/// </summary>
	private bool warned;
	protected GameObject fireParticlePrefab;
	/// <summary>
	/// Holds the muzzle particle; while it still refers to a live object, no new one is spawned.
	/// </summary>
	private GameObject fireParticle = null;
	protected int warnSoundPriority;
	protected int fireSoundPriority;
	
	public override void InitializeProcess () {
		base.InitializeProcess();

		if(debugBehavior)	print("aiState_turretActive.InitializeProcess()");
		
		// Every setting is copied from the Prop component when one is attached.
		if(gameObject.GetComponent(typeof(aiState_turretActiveProp))) {
			debugBehavior = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).debugBehavior;
			bulletPrefab = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).bulletPrefab;
			rotator = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).rotator;
			firePos = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).firePos;
			minFireDistance = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).minFireDistance;
			maxFireDistance = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).maxFireDistance;
			fireVelocity = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).fireVelocity;
			fireCooldown = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).fireCooldown;
			fireWarning = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).fireWarning;
			fireSpreadAngle = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).fireSpreadAngle;
			fireParticlePrefab = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).fireParticlePrefab;
			fireSoundClip = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).fireSoundClip;
			warnSoundClip = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).warnSoundClip;
			warnParticleDestroyDelay = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).warnParticleDestroyDelay;
			warnParticlePrefab = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).warnParticlePrefab;
			warnSoundPriority = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).warnSoundPriority;
			fireSoundPriority = ((aiState_turretActiveProp)gameObject.GetComponent(typeof(aiState_turretActiveProp))).fireSoundPriority;
		}
		else {
			// Fallback values. rotator and bulletPrefab stay unset here, so UpdateProcess logs and
			// returns at its rotator check, and firePos is this object's own transform.
			debugBehavior = false;
			firePos = gameObject.transform;
			minFireDistance = 8f;
			maxFireDistance = 12f;
			fireVelocity = 5f;
			fireCooldown = 1f;
			fireWarning = 1f;
			fireSpreadAngle = 5f;
			warnParticleDestroyDelay = 1f;
			warnSoundPriority = 128;
			fireSoundPriority = 128;
		}

		// Audio sources are created only for clips that are set; doWarn and Attack skip playback
		// when the source is missing.
		if(warnSoundClip)
			warnSoundSource = gCommon.AddAudio(gameObject, warnSoundClip, false, false, 1f, warnSoundPriority);

		if(fireSoundClip)
			fireSoundSource = gCommon.AddAudio(gameObject, fireSoundClip, false, false, 1f, fireSoundPriority);

		int updatesPerSecond = ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).coroutineUpdatesPerSecond;
		// Both thresholds are divided by the controller's coroutine update rate, while timeAcc
		// grows by Time.deltaTime. For example, a cooldown of 1 at 10 updates per second becomes
		// 0.1.
		fireCooldown /= updatesPerSecond;
		fireWarning /= updatesPerSecond;
		
		currAngle = gameObject.transform.localEulerAngles.z;

	}
	
	
	public override void UpdateProcess () {
		base.UpdateProcess();
		
		if(!isActive)	return;

		if(debugBehavior)	print("aiState_turretActive.UpdateProcess()");
		
		if(!rotator) {
			print("aiState_turretActive.UpdateProcess(): BUG:  No rotator object found.");
			return;
		}
		
		// set the rotator's z-rotation towards the target
		if(target) {
			currAngle = gMath.GetAngle2D(rotator.transform.position,target.transform.position);
			Vector3 rotatorAngles;
			// When the target is to the left, the rotator is mirrored with a y rotation of 180 and
			// its z is set to 180 minus the angle. Otherwise y is reset to 0 and z is the angle
			// plus 360, the same rotation as the bare angle. For example, an angle of 150 gives z
			// = 30 on the mirrored rotator.
			if(rotator.transform.position.x > target.transform.position.x) {
				angleOffset = 180f;
				rotatorAngles = rotator.transform.localEulerAngles;
				rotatorAngles.y = 180f;
				rotator.transform.localEulerAngles = rotatorAngles;
				rotatorAngles = rotator.transform.localEulerAngles;
				rotatorAngles.z = -1*currAngle+angleOffset;
				rotator.transform.localEulerAngles = rotatorAngles;
			}
			else {
				angleOffset = 360f;
				rotatorAngles = rotator.transform.localEulerAngles;
				rotatorAngles.y = 0;
				rotator.transform.localEulerAngles = rotatorAngles;
				rotatorAngles = rotator.transform.localEulerAngles;
				rotatorAngles.z = currAngle+angleOffset;
				rotator.transform.localEulerAngles = rotatorAngles;
			}
		}
		
		// timeAcc keeps growing while the target is out of range, so a target that re-enters range
		// after the cooldown is warned and fired at in the same update.
		timeAcc += Time.deltaTime;

		
		// Calculate distance
		float distanceX = 0f;
		float distanceY = 0f;
		
		// distanceX and distanceY are absolute x and y gaps. Only distanceX drives the range checks
		// below; distanceY is only logged.
		if(target) {
			float rotatorX = rotator.transform.position.x;	float targetX = target.transform.position.x;
			if(rotatorX>targetX)		distanceX = rotatorX-targetX;
			else if(rotatorX<targetX)	distanceX = targetX-rotatorX;
			else		distanceX = 0;

			float rotatorY = rotator.transform.position.y;	float targetY = target.transform.position.y;
			if(rotatorY>targetY)		distanceY = rotatorY-targetY;
			else if(rotatorY<targetY)	distanceY = targetY-rotatorY;
			else		distanceY = 0;

			// Gaps of 0.001 or less count as zero, so a turret nearly level with the target in x
			// takes the on-top branch below.
			if(distanceX <= 0.001f)	distanceX = 0;
			if(distanceY <= 0.001f)	distanceY = 0;
				
			if(debugBehavior) {
				print("aiState_turretActive.UpdateProcess():  a: ( "+rotatorX+" , "+rotatorY+" )");
				print("aiState_turretActive.UpdateProcess():  b: ( "+targetX+" , "+targetY+" )");
				print("aiState_turretActive.UpdateProcess():  d: ( "+distanceX+" , "+distanceY+" )");
			}
		}
		else {
			distanceX = 0;
			distanceY = 0;
			// Losing the target restarts the shot timer, so a new target is not fired at until the
			// warning and cooldown times pass again.
			timeAcc = 0;
		}
		
		// distanceX is zero both when there is no target and when the turret is level with it in
		// x; neither case fires.
		if(distanceX == 0) {		// if distance 0 == ai on top of player
			if(debugBehavior)	Debug.LogWarning("aiState_turretActive.UpdateProcess():  distance is <0");
			if(target) return;
		}
		else if(distanceX <= minFireDistance) {		// player too close
			if(debugBehavior)	Debug.Log("aiState_turretActive.UpdateProcess():  target too close");
		}
		else if(distanceX <= maxFireDistance) {		// player within range

			// The warning check runs before the fire check, so when both thresholds are reached in
			// one update the warning still starts first.
			if(timeAcc >= fireWarning && !warned)	StartCoroutine(doWarn());

			if(timeAcc >= fireCooldown) {
				Attack((int)attacks.fire);
				warned = false;
			}
		}
		else {		// player too far
			if(debugBehavior)	Debug.Log("aiState_turretActive.UpdateProcess():  target too far");
		}
	}
	
	
	public virtual IEnumerator doWarn () {
		if(debugBehavior)	Debug.Log(gameObject.name+".aiState_turretActive.doWarn(): Warning player.");
			
		// Set before any yield so that the next UpdateProcess call does not start a second
		// warning.
		warned = true;
		
		if(warnSoundSource)
			warnSoundSource.Play();

		// The coroutine waits warnParticleDestroyDelay seconds before removing the particle;
		// without a prefab it ends here with only the sound played.
		if(warnParticlePrefab) {
			GameObject warnParticle = (GameObject)Instantiate(warnParticlePrefab,firePos.position,Quaternion.identity);
			yield return new WaitForSeconds(warnParticleDestroyDelay);
			// Skips Destroy if the particle object is already gone.
			if(warnParticle)	Destroy(warnParticle);
		}
	}

	
	public virtual void Attack (int attack) {
		
		// Only attacks.fire has an effect. UpdateProcess calls this only inside the fire range,
		// where target is set.
		if(attack == (int)attacks.fire) {
			
			if(debugBehavior)	print("aiState_turretActive.Attack():  attacks.fire");
			
			// get rand spread
			fireSpread = gMath.rngF(-fireSpreadAngle,fireSpreadAngle);

			// Set aim, then normalize
			aim = new Vector3(target.transform.position.x - transform.position.x + fireSpread,target.transform.position.y - transform.position.y + fireSpread,target.transform.position.z - transform.position.z);
			// After normalizing, the force magnitude equals fireVelocity. Gaps of (3, 4, 0) with
			// zero spread give aim (0.6, 0.8, 0), and at velocity 5 a force of (3, 4, 0).
			aim.Normalize();
			
			// Instantiate a projectile
			if(bulletPrefab)	
				spawn = (GameObject)Instantiate(bulletPrefab, new Vector3(firePos.position.x, firePos.position.y, firePos.position.z), Quaternion.identity);
			else		print("aiState_turretActive.Attack(): BUG:  no bulletPrefab found, no bullet spawned");
			
			// if projectile instantiated, then configure and add force on it
			if(spawn) {
				
				// Tells the bullet which object fired it, when the bullet carries a
				// projectileSource.
				if(spawn.GetComponent(typeof(projectileSource)))		((projectileSource)spawn.GetComponent(typeof(projectileSource))).SetSource(gameObject);

				Vector3 spawnAngles = spawn.transform.localEulerAngles;
				// The bullet faces along currAngle, and its x scale is the negated turret x scale.
				spawnAngles.z = currAngle;
				spawn.transform.localEulerAngles = spawnAngles;
				Vector3 spawnScale = spawn.transform.localScale;
				spawnScale.x = -gameObject.transform.localScale.x;
				spawn.transform.localScale = spawnScale;
				
				// Without a rigidbody the bullet is still spawned but gets no force.
				if(spawn.rigidbody) {
					spawn.rigidbody.AddForce(aim * fireVelocity);
				}
				
				if(fireSoundSource) 	fireSoundSource.Play();
				
				if(fireParticlePrefab && !fireParticle)	fireParticle = (GameObject)Instantiate(fireParticlePrefab,firePos.position,Quaternion.identity);

				// Runs only when spawn is set, zeroing timeAcc to start the next warn-then-fire
				// cycle.
				PostFire();
			}
	
		}
		else {		// if not attacking anything
			if(debugBehavior)	print("aiState_turretActive.Attack():  attack unknown");
		}
	}
	
	/// <summary>
	/// Overridable hook; here it only restarts the shot timer.
	/// </summary>
	public virtual void PostFire () {
		timeAcc = 0;
	}
	
	public override void OnExitState () {
		base.OnExitState();
		if(debugBehavior)	print("aiState_turretActive.OnExitState()");
	}
	
	public override void OnEnterState () {
		base.OnEnterState();
		if(debugBehavior)	print("aiState_turretActive.OnEnterState()");
	}
}
