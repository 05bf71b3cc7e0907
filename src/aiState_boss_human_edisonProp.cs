using UnityEngine;
using SmoothMoves;

[System.Serializable]
public class aiState_boss_human_edisonProp : MonoBehaviour {
  public bool debugBehavior;
  public string	walkAnimationName;
  public string	attack0AnimationName;
  public string	attack1AnimationName;
  public string	idleAnimationName;
  public float	moveSpeed;					//  speed we move data
  public bool	moveLeft;					//  direction we move data
  public bool	chaseTarget;					//  can we chase our target data
  public float	meleeDistance;					//  distance away to switch to melee data
  public float	meleeMult;					//  speed multiplier for melee
  public float	meleeCooldown;					//  delay between melee attacks
  public float	shotDistance;					//  distance away to start firing
  public float	shotVelocity;					//  velocity to use when firing
  public GameObject shot1Prefab;				//  first shot prefab
  public GameObject shot2Prefab;				//  second shot prefab
  public string	shotJointName;					//  joint to use as shot source
  public float	shotCooldown;					//  delay between shots
  public float	gateOffset;					//  distance away from boss to put the gate
  public float	maxAngle;					//  max angle in degrees to rotate joint
  public float	minAngle;					//  min angle in degrees to rotate joint
  public string	rotatorJointName1;				//  joint to rotate nodes.  "" is current gameobject
  public string	rotatorJointName2;				//  joint to rotate nodes.  "" is current gameobject
  public float	switchDamage;					//  damage to give when hitting a switch
  public float	switchForce;					//  force to give when hitting a switch
  public float	transmitterDuration;				//  how long to hold transmitter switch

  // Use this for initialization
  public aiState_boss_human_edisonProp() {
    // Constructor values are only the defaults for a newly added component. Values saved in the
    // inspector replace them on load.
    walkAnimationName = "Zombie1_Walk";
    attack0AnimationName = "Zombie1_Attack";
    attack1AnimationName = "Zombie1_Attack";
    idleAnimationName = "Zombie1_Idle";
    moveSpeed = 1;
    moveLeft = true;
    chaseTarget = true;
    meleeDistance = 4;
    meleeMult = 2;
    meleeCooldown = 1;
    shotDistance = 8;
    shotVelocity = 5;
    // Shots start from the joint named here, "Root" by default.
    shotJointName = "Root";
    shotCooldown = 1;
    gateOffset = 1;
    // maxAngle and minAngle both start at 45 degrees, in degrees as the field comments state.
    maxAngle = 45;
    minAngle = 45;
    // An empty rotator joint name means the current gameobject is rotated, per the field comment.
    rotatorJointName1 = "";
    rotatorJointName2 = "";
    switchDamage = 5;
    switchForce = 1;
    transmitterDuration = 2;
  }
	
}
