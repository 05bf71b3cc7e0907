using UnityEngine;

[System.Serializable]
public class triggerTeleport : MonoBehaviour
{
	public Transform target;
	
	static string teleportEvent = "Teleport_BETA";
	
	void Start()
	{
	}
	
	/// <summary>
	/// Only a collider tagged "playerCollider" is handled, and the player object taken from its
	/// PlayerCollision is what gets moved.
	/// </summary>
	void OnTriggerEnter( Collider entity)
	{
		GameObject go = entity.gameObject;
		if(go.tag != "playerCollider")
			return;
		
		// grab the player object
		PlayerCollision pc = (PlayerCollision)go.GetComponent(typeof(PlayerCollision));
		go = pc.playerObject;
		
		TeleportEntity( go);
	}
	
	/// <summary>
	/// The event name carries the moved object's name, and its position is logged before the move.
	/// </summary>
	public virtual void TeleportEntity( GameObject go)
	{
		// trigger a new analytics event
		GA.API.Design.NewEvent( teleportEvent + ":" + go.name, go.transform.position);		
		
		// add a heavy stat for this death type
		if(achievementSys.Get())
			achievementSys.Get().stats.tutDeathCount++;
		
		// move player where asked
		go.transform.position = target.position;
		// fire falling animation.
		PlayerAnimationManager pam = ((fireProjectile)go.GetComponent(typeof(fireProjectile))).pam;
		pam.CharacterAnimationEvent( CharacterState.Idle, CharacterState.Falldeath);
	}
}
