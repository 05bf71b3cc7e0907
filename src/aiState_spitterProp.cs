using UnityEngine;

/// <summary>
/// Optional settings holder read once by aiState_spitter.InitializeProcess. If it is absent, that
/// class falls back to its own defaults, which leave moveSpeed at 0 and the animation names empty.
/// </summary>
[System.Serializable]
/// Attaches to aiState_spitters_GO
/// inherits from MonoBehaviour
public class aiState_spitterProp : MonoBehaviour {
	
	// debugBehavior:  the user boolean flag that let's us show how decisions are being made, in the properties at least ;)
	public bool debugBehavior = false;	
	
	// walkAnimationName:  the name of the animation to play when walking/running
	public string walkAnimationName = "Zombie1_Walk";
	
	// attack0AnimationName:  the name of the animation to play when playing attack0 (melee)
	public string attack0AnimationName = "Zombie1_Attack";
	
	// attack1AnimationName:  the name of the animation to play when playing attack1 (spit)
	public string attack1AnimationName = "Zombie1_Spit";
	
	// idleAnimationName:  the name of the animation to play when not attacking or moving
	public string idleAnimationName = "Zombie1_Idle";	
	
	// moveSpeed:  the speed at whitch we walk around, let the movement manager determine actual walking speed
	public float moveSpeed = 1f;
	
	// moveLeft:  the direction we want to start moving in
	public bool moveLeft = true;
	
	// chaseTarget:  boolean switch, if the ai find's a target, he will pursue it 
	public bool chaseTarget = true; 
	
	// meleeDistance:  the distance at which we will will start a melee attack
	public float meleeDistance = 4f;
	
	// meleeMult:  the melee atack multiplier
	public float meleeMult = 2f;
	
	// meleeCooldown:  min time period between 2 melee attacks
	public float meleeCooldown = 1f;
	
	// spitDistance:  the distance at which we will throw spit
	public float spitDistance = 8f;
	
	// we want some velocity at which the spit is flung
	public float spitVelocity = 5f;
	
	// Prefab for the spit effect
	public GameObject spitPrefab;
	
	// we need to attach the particle to some object, we will have to go up through the bone hirarchy
	// to find the correct place, it could be any joint on the upper side ( head, chest will do )
	public string spitJointName = "Vomit";
	
	// spitCooldown:  min time period between 2 spit attacks
	public float spitCooldown = 1f;
	
} // end class aiState_spitterProp
