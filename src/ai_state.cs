/*
 * Base behaviour state: ai_fsm sets isActive through SetActive and sends Process each frame. This
 * Process only prints a debug line, so subclasses override it and check isActive themselves.
 */
using UnityEngine;

[System.Serializable]
public class ai_state : MonoBehaviour {
	public bool debugBehavior;
	public bool isActive;
	
	public virtual void Process () {
		if (isActive && debugBehavior) {
				print("ai_state.Process()");
		}
	}
	
	public virtual void SetActive(bool active) {
		
		string sActive = string.Empty;
		
		if (debugBehavior) {
			
			if (active == true) {
				sActive = "TRUE";
			}
			
			else if (active == false) {
				sActive = "FALSE";
			}
			
			else {
				sActive = "NULL";
			}
			
			print("ai_state.SetActive():  " + sActive);
			
		}
		
		if (active != isActive) {
			isActive = active;
		}
		
	}
}
