/*
 * Turns entry by a "playerCollider"-tagged object into a checkpoint: unless hard mode is on, it
 * logs an analytics event, stores target's position in GameData and draws a scaled label above it.
 */
using UnityEngine;

[System.Serializable]
public class checkpointTrigger : MonoBehaviour
{
	
	public Transform target;
	
	static string checkpointEvent = "Checkpoint_BETA";
	
	GameObject particle;
	public string checkpointLabelText = "Checkpoint!";
	public static float particleScale = 1.5f;
	public static float zLayer = 100f;
	public static float yOffset = 5f;
	
	void OnTriggerEnter( Collider entity)
	{
		GameObject go = entity.gameObject;
		if(go.tag != "playerCollider")
			return;
		
		SetCheckpoint();
	}
	
	public virtual void SetCheckpoint()
	{
		if(GameData.Get().isHardMode)
			return;
		
		GA.API.Design.NewEvent( checkpointEvent, target.position);
		
		GameData.Get().SetCheckpoint( target.position);
		
		Vector3 labelPos = target.position;
		// With the defaults, a target at (3, 2, 0) gets its label at (3, 7, 100).
		labelPos.y += yOffset;
		labelPos.z = zLayer;
		
		// draw the checkpoint particle/text
		particle = gameController.Get().drawText( labelPos, checkpointLabelText);
		particle.transform.localScale *= particleScale;
	}
}
