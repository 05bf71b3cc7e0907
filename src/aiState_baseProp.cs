using UnityEngine;


/// <summary>
/// Defaults apply only when aiState_base finds this component on the same GameObject; otherwise it
/// uses false flags and an empty animation name.
/// </summary>
[System.Serializable]
public class aiState_baseProp : MonoBehaviour {
	//-------------------------------------------------------\\
	// AI BASE PROPERTIES

	// Turn ON to enable PRINT debugging on this instance
	public bool debugBehavior = false;
		
	// default animation name for this state
	public string defaultAnimationName = "Zombie1_Idle";
	
	// AI Extended Properties
	public bool moveLeft = true;
	
	// will chase target
	public bool chaseTarget = true;

	// AI CONTROLLER
	public ai_controller controller;
}
