using UnityEngine; 

/// <summary>
/// Base projectile that sorts hits by tag into included, excluded or phase cases and counts hits
/// against numHits.
/// </summary>
public class projectile : MonoBehaviour 
{
	/// <summary>
	/// When true only trigger contacts count and solid collisions are ignored, and the reverse when
	/// false.
	/// </summary>
	public		bool	UseTrigger 		= true; 			// true  by default, unless user changes it, this default makes sense.
	public		bool	debugBehavior;
	public		bool	dieOnCollision 	= true;
	/// <summary>
	/// Hits allowed before the bullet is destroyed; numHitsTaken only grows when dieOnCollision is
	/// set.
	/// </summary>
	public		int		numHits 		= 1;
	public		int		numHitsTaken 	= 0;
	
	// these options can be used to stop specific tags from acting 
	// on the projectile.  This is useful, for instance, to allow a 
	// bullet intended for use against enemies to target crate scenic
	// which may not be destructible, and therefore nullify the bullet.  
	// Just remove crate from the bullet's excluded tags.
	public		string[]	includedTags;
	/// <summary>
	/// All three tag arrays are read by Length, so each must be assigned, even if empty.
	/// </summary>
	public		string[]	excludedTags;
	public		string[]	phaseTags;			// pass through these
	
	///////////////////////////////////////////////////////////////////////////
	// OnCollisionEnter()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnCollisionEnter( Collision other )
	{
		
		if( !UseTrigger ){ OnCollision( other.gameObject ); }
		
	} // END OnCollisionEnter
	
	///////////////////////////////////////////////////////////////////////////
	// OnTriggerEnter()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnTriggerEnter(Collider other) 
	{
		
		if( UseTrigger ){ OnCollision( other.gameObject ); }
	}
	
	///////////////////////////////////////////////////////////////////////////
	// OnCollision()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnCollision( GameObject other ) //attempt at making choices on collision.  Look at other.tag to decide.
	{
		// Once the hit count is used up every later contact is ignored, even before the object is
		// destroyed.
		if( numHits > numHitsTaken ){
			
			if( debugBehavior ){ print( this.gameObject.name + ".projectile.OnCollision:  collided with " + other.name + ", tagged " + other.tag +"." ); }
			// Anything carrying PlayerCollision counts as an included hit on its playerObject,
			// whatever its tag.
			if( other.gameObject.GetComponent( typeof ( PlayerCollision ) ) )
			{
				PlayerCollision 	pc;
				pc = (PlayerCollision) other.gameObject.GetComponent( typeof ( PlayerCollision ) ); 
				if( dieOnCollision ){ numHitsTaken++; }
				
				OnIncludedCollision( pc.playerObject ); 
			}
			else if( "Untagged" != other.tag )
			{
				// Order matters: included tags win over excluded, and excluded over phase, if a
				// tag appears in more than one list.
				int 		i;
				string  	currTag;																			// Current tag
				
				
				
				// INCLUDED TAGS:  perform included tag checking if length of included array is greater than zero.
				for( i = 0; i < includedTags.Length; i++ )														// compare included tag to other.tag
				{
					if( other.tag == includedTags[ i ]  )														// if other exists in the included array.... generate an Included Collision
					{
						if( dieOnCollision ){ numHitsTaken++; }
						OnIncludedCollision( other );
						return;
					}//END if
				} //END for( i = 0; i < includedTags.Length; i++ )
				
				
				// EXCLUDED TAGS:  perform excluded tag checking if length of excluded array is greater than zero.
				for( i = 0; i < excludedTags.Length; i++ )														// compare currTag to other.tag
				{
					currTag = excludedTags[ i ];																// assign currTag
					
					if( other.tag == currTag  )																// if other exists in the excluded array.... generate an Excluded Collision
					{
						if( dieOnCollision ){ numHitsTaken++; }
						OnExcludedCollision( other );
						return;
					}//END if
				} //END for( i = 0; i < excludedTags.Length; i++ )
				
				
				// PHASE TAGS:  perform phase tag checking if length of phase array is greater than zero
				for( i = 0; i < phaseTags.Length; i++ )														// compare currTag to other.tag
				{
					currTag = phaseTags[ i ];																// assign currTag
					
					// A phased tag counts no hit and calls no handler, so the bullet passes on
					// untouched.
					if( other.tag == currTag  )																// if other exists in the phase array.... take no action
					{
						return;																				// if the given tag is one that we are programmed to pass through ( phase through )  then return before taking any action.
					}//END if
				} //END for( i = 0; i < phaseTags.Length; i++ )
				
				
			} //END if( "Untagged" != other.tag )
			else // "Untagged" == other.tag
			{
				// Untagged objects always count as an excluded hit, so they stop the bullet unless
				// dieOnCollision is off.
				if( dieOnCollision ){ numHitsTaken++; }
				OnExcludedCollision( other );
			}
			
		} // END if( numHits > numHitsTaken )
		
	} //END OnCollision
	
	///////////////////////////////////////////////////////////////////////////
	// OnIncludedCollision()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnIncludedCollision( GameObject entity  ) //called when tags match an included tag, or the player is hit.
	{
		if( debugBehavior ){ print( this.gameObject.name + ".projectile.OnIncludedCollision"); }
		OnInclude( entity );
		// DestroyBullet removes the object only when the count is used up, so with numHits of 3
		// the bullet survives its first two hits.
		if( dieOnCollision ){ DestroyBullet(); }
	}
	
	///////////////////////////////////////////////////////////////////////////
	// OnExcludedCollision()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnExcludedCollision( GameObject entity ) //called to destroy the bullet when the collision target fails to trigger collision with the projectile.
	{
		if( debugBehavior ){ print( this.gameObject.name + ".projectile.OnExcludedCollision"); }
		OnExclude( entity );
		if( dieOnCollision ){ DestroyBullet(); }
	}
	
	///////////////////////////////////////////////////////////////////////////
	// DestroyBullet()
	///////////////////////////////////////////////////////////////////////////
	public virtual void DestroyBullet()
	{
		// Destruction is tied to the counter, so a bullet whose dieOnCollision is false is never
		// removed here.
		if( numHitsTaken >= numHits ){
			Destroy( this.gameObject );
		}
	}
	
	///////////////////////////////////////////////////////////////////////////
	// OnInclude()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnInclude( GameObject entity )
	{
		if( debugBehavior ){ print( this.gameObject.name + "projectile.OnInclude"); }
	}
	
	///////////////////////////////////////////////////////////////////////////
	// OnExclude()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnExclude( GameObject entity )
	{
		if( debugBehavior ){ print( this.gameObject.name + "projectile.OnExclude"); }
	}
	
	///////////////////////////////////////////////////////////////////////////
} //END projectile		
