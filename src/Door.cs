using UnityEngine;
using System.Collections;

[System.Serializable]
public class Door : MonoBehaviour {

	private bool state;
	
	/// <summary>
	/// Total travel is numSteps * stepDist, e.g. 5 * 0.5 = 2.5 units over about 5 * 0.01 s plus
	/// frame time.
	/// </summary>
	public int numSteps = 5;
	public float stepDist = 0.5f;
	public float moveDelay = 0.01f;
	
	// Use this for initialization
	public void Start () {
		state = false;		// init the switch
	}
	
	// Update is called once per frame
	public void Update () {
	}
	
	// our specialized version
	public IEnumerator SwitchOn() {
		// check for state validity
		if(!state) {
			// Must be started as a coroutine; calling it directly only builds the iterator and
			// nothing moves.
			for(int i = 0; i < numSteps; i++) {
				// slow them down
				yield return new WaitForSeconds(moveDelay);
				
				// move
				MoveStep(-stepDist);
			}
			
			// The state flips only after the last step, so a second SwitchOn started mid-move
			// passes the check and moves the door again.
			state = true;
		}
	}
	
	// our specialized version
	public IEnumerator SwitchOff() {
		// check for state validity
		if(state) {
			// Moves up by the same total SwitchOn moved down, so the door returns to where it
			// started.
			for(int i = 0; i < numSteps; i++) {
				// slow them down
				yield return new WaitForSeconds(moveDelay);
				
				// move
				MoveStep(stepDist);
			}
			
			state = false;
		}
	}
	
	// a single step used for animation
	public void MoveStep(float dist) {		// note that float is to support quarter steps and whatever lol, or small values, for smooth animation
		// we're using the y axis
		transform.position = new Vector3(transform.position.x, transform.position.y + dist, transform.position.z);
	}
}
