/*
 * Holds per-object tuning that aiState_sweep.InitializeProcess copies when this component sits on
 * the same GameObject. It has no behaviour of its own.
 */
using System;
using UnityEngine;


//  property definition for aiState_sweep
[System.Serializable]
public class aiState_sweepProp : MonoBehaviour
{
	//
	// animation control
	//
	public bool debugBehavior;
	
	public string walkAnimationName;
	
	public string attack0AnimationName;
	public string attack1AnimationName;
	
	public string idleAnimationName;
	
	//
	// motion control
	//
	public float moveSpeed;
	public bool  moveLeft;
	public bool  chaseTarget;
	
	//  Attack related:
	//  melee
	public float meleeDistance;
	public float meleeMult;
	public float meleeCooldown;
	
	//  spit
	public float spitDistance;
	public float spitVelocity;
	public GameObject spitPrefab;
	public string spitJointName;
	public float spitCooldown;
	
	//
	//  multiple projectiles...
	public int  numProjectiles;
	public float projectileScatterX;
	public float projectileScatterY;
	
	
	/// <summary>
	/// These values are defaults for a newly added component, and values saved on the object
	/// replace them. The distance, cooldown, joint and projectile defaults match the fallbacks in
	/// aiState_sweep, but moveSpeed, moveLeft and the animation names differ.
	/// </summary>
	public aiState_sweepProp()
	{
		walkAnimationName    = "Zombie1_Walk";
		attack0AnimationName = "Zombie1_Attack";
		attack1AnimationName = "Zombie1_Spit";
		idleAnimationName    = "Zombie1_Idle";
		moveSpeed            = 1;
		moveLeft             = true;
		chaseTarget          = true;
		meleeDistance		 = 4;
		meleeMult            = 2;
		meleeCooldown		 = 1f;
		spitDistance		 = 8f;
		spitVelocity		 = 5;
		spitJointName        = "Vomit";
		spitCooldown		 = 1f;
		numProjectiles		 = 1;
		projectileScatterX   = 1.0f;
		projectileScatterY	 = 1.0f;
	}
}
