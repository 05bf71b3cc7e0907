/*
 * Holds inspector-editable settings that aiState_throwOnce copies once in InitializeProcess, when
 * this component sits on the same GameObject.
 */
using UnityEngine;

[System.Serializable]
public class aiState_throwOnceProp : MonoBehaviour {
	
	public bool debugBehavior;
	
	public string walkAnimationName					= "Zombie1_Walk";
	public string attack0AnimationName				= "Zombie1_Attack";
	public string attack1AnimationName				= "Zombie1_Spit";
	
	public string walkAnimationNameHeadless			= "Zombie1_Walk";
	public string attack0AnimationNameHeadless		= "Zombie1_Attack";
	public string attack1AnimationNameHeadless		= "Zombie1_Spit";
	public string defaultAnimationNameHeadless		= "Zombie1_Idle";
	public string idleAnimationName					= "Zombie1_Idle";
	public string idleAnimationNameHeadless			= "Zombie1_Idle";
	
	public float moveSpeed					        = 1.0f;
	public bool moveLeft 												= true;
	public bool chaseTarget 												= true;

	public float meleeDistance 						= 4.0f;
	public float meleeMult							= 2.0f;
	
	public float meleeCooldown 								= 1.0f;
	
	public float throwDistance 						= 8.0f;
	public float throwVelocity		 				= 5.0f;
	
	/// <summary>
	/// Spawned at the throw joint; without a rigidbody it gets no velocity.
	/// </summary>
	public GameObject throwPrefab;
	/// <summary>
	/// Must name a bone in the skeleton; otherwise no throw joint is found and ThrowTrigger spawns
	/// nothing.
	/// </summary>
	public string throwJointName					= "Head";
	
	public float throwCooldown 								= 1.0f;
}
