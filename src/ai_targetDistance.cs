/*
 * Sets the shared hasTarget flag to whether the player is within activeDistance of this object;
 * with the default of 10, a player exactly 10 units away counts as found.
 */
using UnityEngine;

[System.Serializable]
public class ai_targetDistance : ai_target {
	
	public float activeDistance = 10f;
	
	public override void FindTarget() {
		
		if (gMath.Distance(this.gameObject.transform.position, gameController.player.transform.position) <= activeDistance) {
			if (debugBehavior) {
				print("ai_targetDistance.FindTarget(): target acquired");
			}
			
			hasTarget = true;
		}
		
		else {
			if (debugBehavior) {
				print("ai_targetDistance.FindTarget(): target lost");
			}
			
			hasTarget = false;
		}
	}
}
