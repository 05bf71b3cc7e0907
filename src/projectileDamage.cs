///////////////////////////////////////////////////////////////////////////////
//	Summary:		Subclass of projectile.cs	
//	Notes:			Use if this projectile is supposed to damage the target it hits			
///////////////////////////////////////////////////////////////////////////////
using UnityEngine; 

/// <summary>
/// Applies damage to included targets and counts the player's fire-ray hits.
/// </summary>
public class projectileDamage : projectile 
{
	public		float		damage			= 1.0f;
	public		float		force			= 10.0f;
	public		damType		damageType;																			// defined in enumerations class
	
	///////////////////////////////////////////////////////////////////////////
	// OnInclude()
	///////////////////////////////////////////////////////////////////////////
	public override void OnInclude( GameObject entity ) 
	{
		// A destroyed or null target does nothing.
		if(entity) 
		{											// entity may throw null reference if this script is not attached.
			
			// if firing projectile is fire projectile, and its source is the player ( the player's fire weapon ), and
			// the entity targeted for damage does NOT have a playerController script, increment the rayHits stat.
			if( gameObject.GetComponent( typeof( projectileSource ) ) 
				&& ( ( projectileSource ) gameObject.GetComponent( typeof( projectileSource ) ) ).source == gameController.player 
				&& damageType == damType.fire ){
				
				if( entity.GetComponent ( typeof ( PlayerCollision ) ) ){ return; } // don't increment the stat when hitting the player
				// Hitting the player or another fire projectile returns before any damage is
				// dealt, not only before the stat.
				if( entity.GetComponent( typeof( fireProjectile ) ) ){ return; }	// don't hit yourself, don't hit you if you're another fireProjectile
				if( achievementSys.Get() ){ achievementSys.Get().stats.rayHits++; } // if we have an achievement system, increment the rayHits.
				
			}
			
			// Targets with lifePartnerAnim are killed outright rather than damaged.
			if( entity.GetComponent( typeof ( lifePartnerAnim ) ) )
			{
				if( debugBehavior ){ 
					print( this.gameObject.name + ".projectileDamage.OnInclude: Collided with Scout entity. Sending message to kill it." );
				}
				
				lifePartnerAnim scout = (lifePartnerAnim) entity.GetComponent( typeof( lifePartnerAnim ) );
				scout.Kill();
			}
			else
			{
				if( debugBehavior ){ 
					print( this.gameObject.name + ".projectileDamage.OnInclude" ); 
				}
				
				// A none damage type is replaced by physical for this and all later hits of this
				// bullet.
				if( damageType == damType.none ){	damageType = damType.physical;	}					// didn't specify damage type on bullet? default to physical.
				
				// With a projectileSource the damage is credited to its source, otherwise to the
				// bullet itself.
				if( gameObject.GetComponent( typeof( projectileSource ) ) )
				{	
					( ( healthManager ) entity.GetComponent( typeof ( healthManager ) ) ).Damage( damage, force, damageType, ( ( projectileSource )gameObject.GetComponent( typeof( projectileSource ) ) ).GetSource()  );  // deals damage with appropriate velocity, type, and knockback
				}
				else
				{	
					( ( healthManager ) entity.GetComponent( typeof ( healthManager ) ) ).Damage( damage, force, damageType, gameObject );
				}
			}
		} // END if( entity )
	}
	
	///////////////////////////////////////////////////////////////////////////
} //END projectileDamage
