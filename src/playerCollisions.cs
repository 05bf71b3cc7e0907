/*
 * Handles the player's physics collisions by tag. Contact with an Enemy deals 1 physical damage to
 * the player's own healthManager, and contact with Terrain only logs when debugBehavior is on.
 * Both set TaskComplete, which Update clears once TimeBetweenExecution seconds have built up.
 */
using System;
using UnityEngine;

[Serializable]
public class playerCollisions : MonoBehaviour
{
	public bool debugBehavior;
	public float TimeBetweenExecution;
	private float TimeAccumulator;
	private float maxCollisionForce;
	private bool TaskComplete;
	
	/// <summary>
	/// These are constructor defaults; Unity serialization replaces TimeBetweenExecution with the
	/// inspector value.
	/// </summary>
	public playerCollisions (){
		TimeBetweenExecution = 0.15f;
		maxCollisionForce = 50;
	}

	public void  Start (){
		print ("HIJORDAN");
	}
	
	public void  Update (){
		if(TaskComplete) {
			TimeAccumulator = TimeAccumulator + Time.deltaTime;
			// The test is strictly greater; with 0.15 and frames of 0.016 s, the flag clears on
			// the tenth frame (0.16 > 0.15), and any time past the limit is dropped.
			if (TimeAccumulator > TimeBetweenExecution) {
				TaskComplete = false;
				TimeAccumulator = 0;
			}
		}
	}
	
	public void  OnCollisionEnter (Collision other){
		// Tags are checked in order; Untagged and unknown tags do nothing.
		if("Untagged" == other.gameObject.tag) {
		}
		else if("Enemy" == other.gameObject.tag) {
			TaskComplete = true;
			OnEnemyCollision(other.gameObject);
		}
		else if("Terrain" == other.gameObject.tag) {
			TaskComplete = true;
			OnTerrainCollision(other.gameObject);
		}
		else {
		}
	}
	
	public void  OnCollisionExit (Collision other){
	}
	
	/// <summary>
	/// Damage goes to this object's own healthManager, not to the enemy: amount 1, force 0,
	/// physical type, with the enemy passed as the source.
	/// </summary>
	public void  OnEnemyCollision (GameObject entity){
		if (debugBehavior) {
			print ("playerCollisions.OnEnemyCollision( " + entity.name + " )");
		}
		
		( (healthManager) gameObject.GetComponent(typeof(healthManager)) ).Damage( 1, 0, damType.physical, entity );
	}
	
	public void  OnTerrainCollision (GameObject entity){
		if (debugBehavior) {
			print ("playerCollisions.OnTerrainCollision( " + entity.name + " )");
		}
	}
}
