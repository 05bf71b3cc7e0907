using UnityEngine;
using SmoothMoves;

[System.Serializable]
public class aiState_boss_mech_edisonProp : MonoBehaviour {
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
  public float	pulseDistance;					//  distance away to break frame data
  public float	pulseCooldown;					//  delay between pulse attacks
  public GameObject pulsePrefab;				//  pulse shot prefab
  /// <summary>
  /// patrol and debugBehavior are not set here, so they default to false.
  /// </summary>
  public bool	patrol;						//  will this unit be patrolling around

  // Use this for initialization
  public aiState_boss_mech_edisonProp() {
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
    // Pulse range 20 is far beyond melee range 4, so the pulse covers the whole middle band
    // between them.
    pulseDistance = 20;
    pulseCooldown = 20;
  }

}
