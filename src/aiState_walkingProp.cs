/*
 * Inspector-editable settings read by aiState_walking in InitializeProcess. The constructor's
 * defaults give a left-walking chaser at speed 1, with melee distance 4, lunge multiplier 2 and a
 * cooldown of 1.
 */
using UnityEngine;

[System.Serializable]
public class aiState_walkingProp : MonoBehaviour {
  public bool debugBehavior;
  public string walkAnimationName;
  public string attack0AnimationName;
  public string idleAnimationName;
  public float moveSpeed;
  public bool moveLeft;
  public bool chaseTarget;
  public float meleeDistance;
  public float meleeMult;
  public float meleeCooldown;
  public bool patrol;

  public aiState_walkingProp() {
    debugBehavior = false;
    walkAnimationName = "Zombie1_Walk";
    attack0AnimationName = "Zombie1_Attack";
    idleAnimationName = "Zombie1_Idle";
    moveSpeed = 1.0f;
    moveLeft = true;
    chaseTarget = true;
		meleeDistance = 4;
		meleeMult = 2f;
		meleeCooldown = 1f;
  }
}
