///////////////////////////////////////////////////////////////////////////////
//	Summary:		Inherits projectile.  
//	Notes:			Use for projectiles that use CanBeTeleported interface		
///////////////////////////////////////////////////////////////////////////////
using UnityEngine; 
using System.Collections;

/// <summary>
/// When the base projectile reports an included hit, the struck object is shrunk to zero scale,
/// moved to the gate object after teleportDelay seconds, and restored to its scale and facing. This
/// component then removes itself.
/// </summary>
public class projectileEnemyTeleportGate : projectile
{
	/// <summary>
	/// Seconds the entity stays at zero scale before it is moved.
	/// </summary>
	public		float		teleportDelay	= 0.1f;
	
		/// <summary>
		/// Set only through SetGatePos; while it is unset, teleported entities are placed at the
		/// world origin.
		/// </summary>
		private	GameObject	gatePos;				// position where the teleported object will be placed.
		/// <summary>
		/// The x and y parts are added to the gate's position, but z replaces the position
		/// outright, without the gate's z.
		/// </summary>
		private Vector3		gateOffset		= new Vector3( 0, 0, 0 ); 
		
		/// <summary>
		/// Rate handed to scaleOnTeleport for growing the entity back from zero.
		/// </summary>
		private	float		gateSpeed		= 5.0f;
		private	int			teleports;				// teleports still running; the last one to end removes this component
	
	///////////////////////////////////////////////////////////////////////////
	// OnInclude()
	///////////////////////////////////////////////////////////////////////////
	public override void OnInclude( GameObject entity )
	{
		bool	teleportable 	= true;
		
		if( debugBehavior ) { print( this.gameObject.name + ".projectileEnemyTeleportGate.OnInclude" ); }
		
		if( entity.GetComponent( typeof (CanBeTeleported) ) )
		{
			// teleportable never changes, so this asks whether the entity currently allows
			// teleporting. The flag is then cleared, so a second hit starts no second teleport.
			// Entities without CanBeTeleported are teleported on every hit.
			if( teleportable == ( ( CanBeTeleported )entity.GetComponent( typeof( CanBeTeleported ) ) ).GetCanBeTeleported() )
			{
				if( entity.GetComponent( typeof( CanBeTeleported ) ) ){ ( ( CanBeTeleported )entity.GetComponent( typeof( CanBeTeleported ) ) ).SetCanBeTeleported( false ); }
				StartCoroutine( TeleportEntity( entity ) );
			}
		}
		else{ StartCoroutine( TeleportEntity( entity ) ); }
		
	} // END OnInclude
	
	///////////////////////////////////////////////////////////////////////////
	// TeleportEntity()
	///////////////////////////////////////////////////////////////////////////
	public virtual IEnumerator TeleportEntity( GameObject obj )
	{
		// A missing object returns before the counter is raised, so there is nothing to undo.
		if( !obj ){ yield break; }
		
		teleports++;
		Vector3	gateScale;		// each teleport keeps its own object's scale and facing
		bool	gateFaceLeft;
		if( obj.GetComponent( typeof( animManager ) ) )
		{
			// A true GetDirB is treated as facing left, and the shared animManager left or right
			// scale is used rather than the object's current scale.
			gateFaceLeft = ( ( animManager ) obj.GetComponent( typeof( animManager ) ) ).GetDirB();
			     if( gateFaceLeft ){ gateScale = animManager.leftScale; }
			else{ gateScale = animManager.rightScale; }
		}
		else
		{
			// Objects without animManager keep their own current scale and are treated as facing
			// right.
			gateFaceLeft = false;
			gateScale = new Vector3( obj.transform.localScale.x,
									 obj.transform.localScale.y,
									 obj.transform.localScale.z );
		}
		obj.transform.localScale = new Vector3( 0,0,0 );
		yield return new WaitForSeconds( teleportDelay ); 
		// If the object was destroyed during the wait, the count still drops, so the last running
		// teleport can still remove the component.
		if( !obj ){ if( --teleports == 0 ){ Destroy( this ); } yield break; }
		
		Vector3 pos;
		// Example: a gate at (10, 2, 5) with offset (1, 0, -1) places the entity at (11, 2, -1).
		if( gatePos )
		{
			pos = obj.transform.position;
			pos.x = gatePos.transform.position.x + gateOffset.x;
			obj.transform.position = pos;
			pos = obj.transform.position;
			pos.y = gatePos.transform.position.y + gateOffset.y;
			obj.transform.position = pos;
			pos = obj.transform.position;
			pos.z = gateOffset.z;
			obj.transform.position = pos;
		}
		else
		{
			print( this.gameObject.name + ".projectileEnemyTeleportGate.TeleportEntity: BUG:  No gate position found." );
			pos = obj.transform.position;
			pos.x = 0;
			obj.transform.position = pos;
			pos = obj.transform.position;
			pos.y = 0;
			obj.transform.position = pos;
			pos = obj.transform.position;
			pos.z = 0;
			obj.transform.position = pos;
		}
		
		// scaleOnTeleport grows the object from zero to gateScale; without it, the scale snaps
		// straight back.
		if( obj.GetComponent( typeof( scaleOnTeleport ) ) ){ 
			
			( ( scaleOnTeleport ) obj.GetComponent( typeof( scaleOnTeleport ) ) ).SetTargetScale( gateScale );
			( ( scaleOnTeleport ) obj.GetComponent( typeof( scaleOnTeleport ) ) ).SetScaleSpeed( gateSpeed );
			( ( scaleOnTeleport ) obj.GetComponent( typeof( scaleOnTeleport ) ) ).StartScaling();
		}
		else{ obj.transform.localScale = gateScale; }
		
		// The AI direction is set to match the facing that animManager is given just below.
		if( obj.GetComponent( typeof( aiState_base ) ) ){ ( ( aiState_base ) obj.GetComponent( typeof( aiState_base ) ) ).SetDirection( gateFaceLeft ); }
		
		if( obj.GetComponent( typeof( animManager ) ) )
		{
			if( gateFaceLeft ){ ( ( animManager ) obj.GetComponent( typeof( animManager ) ) ).face( directions.left ); }
			else{ ( ( animManager ) obj.GetComponent( typeof( animManager ) ) ).face( directions.right ); }
			( ( animManager ) obj.GetComponent( typeof( animManager ) ) ).CheckFace();	
		}
		
		// Only this component is removed, so the projectile object itself stays alive; it waits for
		// the last running teleport, as removing it stops them.
		if( --teleports == 0 ){ Destroy( this ); }

	} // END TeleportEntity
	
	///////////////////////////////////////////////////////////////////////////
	// SetGatePos()
	///////////////////////////////////////////////////////////////////////////
	public virtual void SetGatePos( GameObject obj )
	{
		// A null object or the current gate is logged and ignored, and the previous gate stays.
		if( !obj ){ print( this.gameObject.name + ".projectileEnemyTeleportGate.SetGatePos: BUG:  provided object not valid." ); }
		else if( gatePos == obj ){ print( this.gameObject.name + ".projectileEnemyTeleportGate.SetGatePos: BUG:  provided object already gate position." ); }
		else{ gatePos = obj; }
		
	} // END SetGatePos
	
	///////////////////////////////////////////////////////////////////////////
	// SetGateOffset()
	///////////////////////////////////////////////////////////////////////////
	public virtual void SetGateOffset( Vector3 offset ){
		
		if( offset.x != gateOffset.x ){ gateOffset.x = offset.x; } 
		if( offset.y != gateOffset.y ){ gateOffset.y = offset.y; } 
		if( offset.z != gateOffset.z ){ gateOffset.z = offset.z; } 
		
	} //END SetGateOffset
	
	///////////////////////////////////////////////////////////////////////////
} //END projectileEnemyTeleportGate
