///////////////////////////////////////////////////////////////////////////////
//	Summary:		Use if this projectile is a boss projectile
//					After its first hit this projectile stops, can no longer
//					harm the player, and is destroyed destroyDelay seconds later.
///////////////////////////////////////////////////////////////////////////////
using UnityEngine; 
using System.Collections;

/// <summary>
/// Boss projectile that stops after its first hit, becomes harmless and is destroyed destroyDelay
/// seconds later.
/// </summary>
public class projectileDamageHead : projectileDamage 
{
	public		float		destroyDelay	= 3.0f;
	public		bool		canHarmPlayer	= true;
	
	///////////////////////////////////////////////////////////////////////////
	// OnInclude()
	///////////////////////////////////////////////////////////////////////////
	public override void OnInclude( GameObject entity ) 
	{
		// After the first hit canHarmPlayer is false, so further contacts neither damage nor
		// restart the coroutine.
		if( canHarmPlayer )
		{
			base.OnInclude( entity );
			StartCoroutine( DisableDanger() );
		}
		
	} //END OnInclude
	
	///////////////////////////////////////////////////////////////////////////
	// OnExclude()
	///////////////////////////////////////////////////////////////////////////	
	public override void OnExclude( GameObject entity ) 
	{
		// Excluded hits also disarm the projectile, so hitting scenery stops it just as hitting a
		// target does.
		if( canHarmPlayer )
		{
			base.OnExclude( entity );
			StartCoroutine( DisableDanger() );
		}
		
	} //END OnExclude
	
	///////////////////////////////////////////////////////////////////////////
	// DisableDanger()
	///////////////////////////////////////////////////////////////////////////
	public virtual IEnumerator DisableDanger(){
		
		if(gameObject.GetComponent( typeof ( rotateParticle ) ) )
		{ 
			( ( rotateParticle ) gameObject.GetComponent( typeof ( rotateParticle ) ) ).StopRotation(); 
		}
		
		// Stopping the body keeps the disarmed projectile in place until its delayed destruction.
		if( gameObject.rigidbody ){ gameObject.rigidbody.velocity = new Vector3( 0, 0, 0 ); }
		// Cleared before the wait, so contacts during the delay are ignored.
		canHarmPlayer = false;
		
		yield return new WaitForSeconds( destroyDelay );
		Destroy( gameObject );
	}

	///////////////////////////////////////////////////////////////////////////
} //END projectileDamageHead
