/*
 * Aiming-only turret state: while active it turns to face the player on each Process call,
 * mirroring itself on y when the player is to its right, but it never fires. Init runs on the
 * first active Process and reads the player transform and the starting z rotation.
 */
using UnityEngine;

[System.Serializable]
public class turret : ai_state {
	
	private GameObject controller;
	public bool init;
	
	private bool face;
	
	public Vector3 aimAtPlayer;
	public float spread;
	
	public float SpreadAngle = 3;
	
	public UnityEngine.Transform target;
	
	public float angle;
	public float angleOffset;
	
	public float maxAngle;
	public float maxAngleAdj = 45;
	public float minAngle;
	public float minAngleAdj = 45;
	
	public virtual void Init() {
		// This guard makes every call after the first do nothing.
		if (init == true) return;
		
		if (debugBehavior) { 
			print("ai_state.Init()");
		}
		
		controller = GameObject.FindWithTag("GameController");
		
		target = gameController.player.transform;
		
		face = ((lookDirection)GetComponent(typeof(lookDirection))).FaceLeft;
		
		angle = this.gameObject.transform.localEulerAngles.z;
		
		init = true;
	}
	
	public override void Process () {
		if (isActive) {
				
			if (debugBehavior) { 
				print("ai_state.Process()");
			}
			
			if (init == false) {
				Init();
			}
			
			angle = gMath.GetAngle2D(this.gameObject.transform.position, target.position);
				
			// For a computed angle of 30, a player to the right or level gives y 180 and z 330,
			// and a player to the left gives y 0 and z 210.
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
