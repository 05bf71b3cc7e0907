/*
 * Plays a zap reaction on an AI. It plays a sound when initialized, then a zap effect and
 * animation with hit collisions disabled, and returns the controller to idle once the animation
 * ends.
 */
using UnityEngine;

[System.Serializable]
public class aiState_zapped : aiState_base {
  protected string zapAnimationName;
  protected GameObject zapPrefab;
	protected GameObject spawn;
	protected Vector3 spawnPoint;
	/// <summary>
	/// False means the zap animation has not started in the current zap; true means UpdateProcess
	/// is waiting for it to finish.
	/// </summary>
	private bool zapSent = false;
  
  public override void InitializeProcess () {
  	if(debugBehavior)	print("aiState_zapped.InitializeProcess()");
  	
		if(gameObject.GetComponent(typeof(aiSounds)))		((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayZap();
  	
  	if(gameObject.GetComponent(typeof(aiState_zappedProp))) {
  		debugBehavior = ((aiState_zappedProp)gameObject.GetComponent(typeof(aiState_zappedProp))).debugBehavior;
  		zapAnimationName = ((aiState_zappedProp)gameObject.GetComponent(typeof(aiState_zappedProp))).zapAnimationName;
  		zapPrefab = ((aiState_zappedProp)gameObject.GetComponent(typeof(aiState_zappedProp))).zapPrefab;
  	}
  	else {
  		debugBehavior = false;
      zapAnimationName = "zapped";
  	}
  	
  	// controller must be set here, via aiState_baseProp, before UpdateProcess reaches its
  	// collision and state calls.
  	if(gameObject.GetComponent(typeof(aiState_baseProp)))	controller = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).controller;
	}
  
  public override void UpdateProcess () {
  	if(!isActive)	return;

  	if(debugBehavior)		print("aiState_zapped.UpdateProcess()");
  	
  	if(gameObject.GetComponent(typeof(ai_controller))) {
  		spawnPoint = gameObject.transform.position;

  		// At most one zap effect is held at a time; a new one spawns only once the held one is
  		// gone.
  		if(zapPrefab && !spawn)		spawn = (GameObject)Instantiate(zapPrefab,spawnPoint,Quaternion.identity);
  		
	  	// Without an animManager this method never leaves the state, since only a finished
	  	// animation triggers the return to idle.
	  	if(gameObject.GetComponent(typeof(animManager))) {
	  		if(!zapSent) {
	        ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(zapAnimationName);
	        controller.DisableHitCollisions();
	        zapSent = true;
        }
        else {
          if(!((animManager)gameObject.GetComponent(typeof(animManager))).IsPlaying()) {
            zapSent = false;
            // The state change and the collision re-enable happen together in the first update
            // that finds no animation playing.
            controller.SetState(states.idle);
            controller.EnableHitCollisions();
          }
        }
      }
    }
  }
  
  public override void OnExitState () {
  	base.OnExitState();
  	
  	if(debugBehavior)		print("aiState_zapped.OnExitState()");
  }
  
  public override void OnEnterState () {
  	base.OnEnterState();
  	
  	if(debugBehavior)		print("aiState_zapped.OnEnterState()");
  }
}
