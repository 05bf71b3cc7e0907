/*
 * Turret state that, while active, fires a projectile at the player each time the canShoot
 * fireRate elapses and turns itself to face the player. Process runs Init on its first call to
 * read the projectile prefab, the fire position and the player transform. Each frame after that it
 * advances the fire timer, calls fire when the timer is due, and recomputes the angle. That angle
 * sets the turret's own rotation and is reused by the next projectile.
 */
using UnityEngine;

[System.Serializable]
public class ai_activeTurret : ai_state {
	
	private GameObject controller;
	public bool init;
	
	private bool face;
	public bool firebool;
	
	private float timeSinceFiring;
	
	public Vector3 aimAtPlayer;
	public float spread;
	
	public float SpreadAngle = 1; //How accurate to be in a single spread direction
	
	public UnityEngine.Transform target;
	public GameObject spawn;
	public bool shoot;
	public GameObject eProj;
	public GameObject eProjectile;
	
	public UnityEngine.Transform firepos;
	
	public float angle;
	public float angleOffset;
	
	public float maxAngle;
	public float maxAngleAdj = 45;
	public float minAngle;
	public float minAngleAdj = 45;
	
	/// <summary>
	/// Process calls this while init is false; without a canShoot component eProjectile stays
	/// unset, so Process never acts.
	/// </summary>
	public virtual void Init() {
		controller = GameObject.FindWithTag("GameController");
		
		if (GetComponent(typeof(canShoot))) {
			eProjectile = ((canShoot)GetComponent(typeof(canShoot))).Projectile;
			firepos = ((canShoot)GetComponent(typeof(canShoot))).FirePos;
		}
		
		angle = this.gameObject.transform.localEulerAngles.z;
		
		face = ((lookDirection)GetComponent(typeof(lookDirection))).FaceLeft;
		
		timeSinceFiring = 0;
		
		target = gameController.player.transform;
		
		init = true;
	}
	
	public override void Process () {
		bool test = true;
		if (!init) { 
			Init();
		}
		// A null eProjectile keeps the turret still even while active, so a missing canShoot stops
		// both firing and aiming.
		if (isActive && eProjectile) {
			
			if (debugBehavior) { print("ai_stateMarch.Process()"); }
			
			firebool = true;
			
			if (firebool == test) {
				timeSinceFiring += Time.deltaTime;
				// Example: with fireRate 0.5 and frames of 0.02 s the timer reaches 0.5 on the
				// 25th frame, the turret fires, and the timer restarts from 0, dropping any
				// overshoot.
				if (timeSinceFiring >= ((canShoot)GetComponent(typeof(canShoot))).fireRate) {
					
					// fire runs before the angle below is refreshed, so a shot uses the previous
					// frame's angle, or the initial z rotation read in Init for the first shot.
					fire();
					
					timeSinceFiring = 0;
					
				}
				
				angle = gMath.GetAngle2D(this.gameObject.transform.position, target.position);
				
				// With the target to the right or level, the turret is flipped 180 on y and z
				// becomes 360 - angle; otherwise y is 0 and z becomes angle + 180. For an angle of
				// 30 this gives z 330 in the first branch and 210 in the second.
				if (this.gameObject.transform.position.x <= target.position.x) {
					
					angleOffset = 360;
					
					Vector3 tempEuler = this.gameObject.transform.localEulerAngles;
					tempEuler.y = 180;
					this.gameObject.transform.localEulerAngles = tempEuler;
					
					Vector3 tempVect = this.gameObject.transform.localEulerAngles;
					tempVect.z = -angle + angleOffset;
					this.gameObject.transform.localEulerAngles = tempVect;
					
				}
				
				else {
					
					Vector3 tempEuler = this.gameObject.transform.localEulerAngles;
					tempEuler.y = 0;
					this.gameObject.transform.localEulerAngles = tempEuler;
					
					angleOffset = 180;
					
					Vector3 tempVect = this.gameObject.transform.localEulerAngles;
					tempVect.z = angle + angleOffset;
					this.gameObject.transform.localEulerAngles = tempVect;
					
				}
				
			}
			
		}
	}
	
	public virtual void fire() {
		// The bounds passed are -SpreadAngle-2 and SpreadAngle-3, which are -3 and -2 for the
		// default of 1. The same spread is added to both x and y of the offset to the player, so
		// it shifts the aim in world units, not degrees.
		spread = gMath.rngF(-SpreadAngle - 2 , SpreadAngle - 3);
		GameObject projectile = null;
		
		aimAtPlayer = new Vector3(gameController.player.transform.position.x - transform.position.x + spread, gameController.player.transform.position.y - transform.position.y + spread, gameController.player.transform.position.z - transform.position.z);
		// Normalizing makes the later force equal in size to muzzleVelocity whatever the distance
		// to the player.
		aimAtPlayer.Normalize();
		
		if (firepos) {
			
			projectile = (GameObject)GameObject.Instantiate(this.eProjectile, new Vector3(firepos.transform.position.x, firepos.transform.position.y, firepos.transform.position.z), Quaternion.identity);
			
			Vector3 tempVect = projectile.transform.localEulerAngles;
			tempVect.z = angle;
			projectile.transform.localEulerAngles = tempVect;
			
			Vector3 tempScal = projectile.transform.localScale;
			// The projectile's x scale is the negative of the turret's, and its z rotation is the
			// raw angle, not the offset value applied to the turret itself.
			tempScal.x = -this.gameObject.transform.localScale.x;
			projectile.transform.localScale = tempScal;
			
		} 
		if (!firepos) {
			projectile = (GameObject)GameObject.Instantiate(this.eProjectile, new Vector3(this.transform.position.x, this.transform.position.y, this.transform.position.z), Quaternion.identity);
			
			Vector3 tempVect = projectile.transform.localEulerAngles;
			tempVect.z = angle;
			projectile.transform.localEulerAngles = tempVect;
			
			Vector3 tempScal = projectile.transform.localScale;
			tempScal.x = -this.gameObject.transform.localScale.x;
			projectile.transform.localScale = tempScal;
			
		}
		
		// Plays the turret's own AudioSource through the legacy audio shortcut.
		audio.Play();
		
		// A projectile without a Rigidbody is spawned but gets no push.
		if (projectile.rigidbody) {
			projectile.rigidbody.AddForce(aimAtPlayer * ((canShoot)GetComponent(typeof(canShoot))).muzzleVelocity);
		}
	}
	
}
