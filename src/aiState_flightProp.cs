using UnityEngine;

/// <summary>
/// Inspector settings read once by aiState_flight when it initializes.
/// </summary>
[System.Serializable]public class aiState_flightProp : MonoBehaviour
{

	
	public bool debugBehavior; //determines if general debug statements are displayed for the state
	public string walkAnimationName = "Fly";
	public string attack0AnimationName= "Fly";
	public float moveSpeed = 1.0f;
	public bool moveLeft = true;
	public bool chaseTarget = true;
	
	public float meleeDistance = 4;
	public float meleeMult = 2.0f;
	public float meleeCooldown = 1.0f;
	
	public bool patrol; // patrols path as defined in inspector if true
	
	/// <summary>
	/// diveHeight sets the centre of the hover band above the target; diveMargin sets its
	/// half-width.
	/// </summary>
	public float diveHeight = 2.0f; //how close we want to stay to the player when diving
	public float diveMargin = 1.0f; // how much we won't worry about y pos when creating a target to shoot at
}
