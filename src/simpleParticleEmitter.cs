/*
 * Spawns copies of a prefab from this object's position at a fixed rate, then destroys this object
 * once enough spawn time has passed. Start turns particlesPerSecond into a spawn interval. Update
 * adds frame time and spawns when the interval is reached. OnSpawn sets each copy's rotation and
 * launches it at baseVelocity plus random x and y spread, adding a gravity Rigidbody when the copy
 * has none.
 */
using UnityEngine; 
///////////////////////////////////////////////////////////////////////////////
// 
public class simpleParticleEmitter : MonoBehaviour {
	///////////////////////////////////////////////////////////////////////////
	// vars:
	///////////////////////////////////////////////////////////////////////////
	public GameObject 	particlePrefab;
	public int			particlesPerSecond 	= 1;
	
		 float 			particleIncrement; //time between instantiations.
	public float 		lifespan;
		 float 			accumulator;
		 float 			accumulateTotal;	// emitter will be destroyed when this reaches lifespan.
	public bool			accumulating 		= true;
		 GameObject		particleSpawn;
	    
	public	Vector3		baseVelocity;
	public	Vector3		baseRotation;
	
		 float			rngX = 0;
		 float			rngY = 0;
	public	float	rngXCeiling = 1.0f;
	public	float	rngYCeiling = 0;
	
	///////////////////////////////////////////////////////////////////////////
	// Start()
	///////////////////////////////////////////////////////////////////////////
	public virtual void Start(){
		
		accumulator		= 0;
		accumulateTotal = 0;
		
		     // A rate of zero requests destruction, which Unity applies after the frame. The
		     // interval then becomes infinity, so nothing spawns in the meantime.
		     if( particlesPerSecond < 0 ){ particlesPerSecond = 1; }
		else if( particlesPerSecond == 0 ){ OnFinished(); }
		
		// Example: 4 per second gives 0.25 seconds between spawns.
		particleIncrement = 1.0f / particlesPerSecond;
	} //END Start
	
	///////////////////////////////////////////////////////////////////////////
	// Update()
	///////////////////////////////////////////////////////////////////////////
	public virtual void Update(){
		
		// Clearing accumulating pauses spawning and also the lifespan clock, because
		// accumulateTotal grows only when a spawn happens.
		if( accumulating ){
			
			accumulator += Time.deltaTime;
		}
		
		// At most one spawn happens per frame, and extra time is not carried over. Example: with a
		// 0.25 interval, an accumulator of 0.3 spawns once, adds 0.3 to the total, and resets to
		// 0.
		if( accumulator >= particleIncrement ){
			
			OnSpawn(); 
			accumulateTotal += accumulator;
			accumulator  = 0;
		} //END IF
		
		// A lifespan of 0 ends the emitter on its first Update.
		if( accumulateTotal >= lifespan ){ OnFinished(); }
		
	} //END Update
	///////////////////////////////////////////////////////////////////////////
	// OnFinished() -	if the life of the emitter is expended, this method 
	//					destroys this class and the attached empty GameObject.
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnFinished(){
		
		Destroy( this.gameObject );
		
	} //END OnFinished
	
	///////////////////////////////////////////////////////////////////////////
	// OnSpawn()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnSpawn(){
		
		if( particlePrefab )
		{
			particleSpawn = (GameObject) Instantiate( 	particlePrefab, 
														this.gameObject.transform.position, 
														Quaternion.identity );
			
			// The spread is drawn with gMath.rngF from -ceiling to ceiling; a ceiling of zero or
			// less gives no spread.
			if( rngXCeiling > 0 ){ rngX = gMath.rngF( -rngXCeiling, rngXCeiling ); }
			else{ rngX = 0; }
			
			if( rngYCeiling > 0 ){ rngY = gMath.rngF( -rngYCeiling, rngYCeiling ); }
			else{ rngY = 0; }
			
			if( particleSpawn )
			{
				// Each Euler component is copied in turn, so the copy ends with exactly
				// baseRotation.
				Vector3 angles = particleSpawn.transform.localEulerAngles;
				angles.x = baseRotation.x;
				particleSpawn.transform.localEulerAngles = angles;
				angles = particleSpawn.transform.localEulerAngles;
	            angles.y = baseRotation.y;
				particleSpawn.transform.localEulerAngles = angles;
				angles = particleSpawn.transform.localEulerAngles;
	            angles.z = baseRotation.z;
				particleSpawn.transform.localEulerAngles = angles;
				
				if( particleSpawn.rigidbody )
				{
					Vector3 velocity = particleSpawn.rigidbody.velocity;
					velocity.x = baseVelocity.x + rngX;    
		            velocity.y = baseVelocity.y + rngY;    
		            velocity.z = baseVelocity.z;
					particleSpawn.rigidbody.velocity = velocity;
				}
				else
				{
					// The added body has gravity switched on explicitly. As in the branch above, z
					// velocity gets no random spread.
					particleSpawn.AddComponent( typeof( Rigidbody ) );
					Vector3 velocity = particleSpawn.rigidbody.velocity;
					velocity.x = baseVelocity.x + rngX;  
		            velocity.y = baseVelocity.y + rngY;    
		            velocity.z = baseVelocity.z;
					particleSpawn.rigidbody.velocity = velocity;
					particleSpawn.rigidbody.useGravity = true;
					
				}
				
			} //END IF
			
		} //END IF
		
	} //END OnSpawn
	
	///////////////////////////////////////////////////////////////////////////
} //END simpleParticleEmitter
