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
	
	public virtual void SetActive(bool b) {
		
		string sActive = string.Empty;
		
		if (debugBehavior) {
			
			if (b == true) {
				sActive = "TRUE";
			}
			
			else if (b == false) {
				sActive = "FALSE";
			}
			
			else {
				sActive = "NULL";
			}
			
			print("ai_state.SetActive():  " + sActive);
			
		}
		
		if (b != isActive) {
			isActive = b;
		}
		
	}
}
