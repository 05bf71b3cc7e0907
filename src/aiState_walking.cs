/*
 * Moves a ground enemy horizontally and makes it lunge at a target in melee range while this AI
 * state is active. InitializeProcess copies settings from an aiState_walkingProp or uses
 * fallbacks, then starts the walk animation and sets the facing. Each UpdateProcess calls the base
 * ChaseTarget and measures the absolute x gap to the target. It idles when that gap is 1 or less,
 * lunges via Attack when within meleeDistance and off cooldown, and otherwise walks via Run.
 * Attack records timeAtMelee, which gates the next lunge.
 */
using UnityEngine;

[System.Serializable]
public class aiState_walking : aiState_base {
  public enum attacks { melee };
  
  protected float moveSpeed;
  protected string walkAnimationName;
  protected string attack0AnimationName;
  protected float meleeDistance;
  protected float meleeMult;
  protected float meleeCooldown;
  protected string idleAnimationName;
  /// <summary>
  /// Time.time of the last lunge; zero means no lunge has happened yet, so the first one in range
  /// is immediate.
  /// </summary>
  private float timeAtMelee;
  protected bool patrol;
  
  public override void InitializeProcess () {
  	base.InitializeProcess();
  	
  	if(debugBehavior)	print("aiState_walking.InitializeProcess()");
  	
  	if(gameObject.GetComponent(typeof(aiState_walkingProp))) {
  		debugBehavior = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).debugBehavior;
  		moveSpeed = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).moveSpeed;
  		moveLeft = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).moveLeft;
  		chaseTarget = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).chaseTarget;
  		walkAnimationName = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).walkAnimationName;
  		attack0AnimationName = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).attack0AnimationName;
  		idleAnimationName = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).idleAnimationName;
  		meleeDistance = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).meleeDistance;
  		meleeMult = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).meleeMult;
  		meleeCooldown = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).meleeCooldown;
  		patrol = ((aiState_walkingProp)gameObject.GetComponent(typeof(aiState_walkingProp))).patrol;
  	}
		else {
      // Fallbacks leave moveSpeed at 0, so Run and Attack set an x velocity of zero;
      // idleAnimationName is not assigned here.
      debugBehavior = false;
      defaultAnimationName = string.Empty;
      moveSpeed = 0;
      moveLeft = false;
      walkAnimationName = string.Empty;
      attack0AnimationName = string.Empty;
  		meleeDistance = 4f;
  		meleeMult = 2f;
  		meleeCooldown = 1f;
  		patrol = false;
  	}
  	
  	// controller is taken from aiState_baseProp only when that component exists.
  	if(gameObject.GetComponent(typeof(aiState_baseProp)))	controller = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).controller;
  	
  	if(gameObject.GetComponent(typeof(animManager)))
      ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(walkAnimationName);

    // Passes the configured moveLeft to SetDirection, which Run and Attack read back through
    // GetDirection.
    SetDirection(moveLeft);
	}
  
  public override void UpdateProcess () {
		base.UpdateProcess();
		
		if(!isActive)	return;

  	if(debugBehavior)		print("aiState_walking.UpdateProcess()");
  	
  	ChaseTarget();

    // Calculate distance
    float xDistance = 0f;
    float yDistance = 0f;
    
    if(target) {
      float selfX = gameObject.transform.position.x;  float targetX = target.transform.position.x;
      if(selfX>targetX)   xDistance = selfX-targetX;
      else if(selfX<targetX)  xDistance = targetX-selfX;
      else    xDistance = 0;

      float selfY = gameObject.transform.position.y;  float targetY = target.transform.position.y;
      if(selfY>targetY)   yDistance = selfY-targetY;
      else if(selfY<targetY)  yDistance = targetY-selfY;
      else    yDistance = 0;
      
      // Gaps of 0.001 or less are treated as zero.
      if(xDistance <= 0.001f)  xDistance = 0;
      if(yDistance <= 0.001f)  yDistance = 0;
        
      if(debugBehavior) {
        print("aiState_walking.Run():  a: ( "+selfX+" , "+selfY+" )");
        print("aiState_walking.Run():  b: ( "+targetX+" , "+targetY+" )");
        print("aiState_walking.Run():  d: ( "+xDistance+" , "+yDistance+" )");
      }
    }
    else {
      xDistance = 0;
      yDistance = 0;
    }

    // Both "no target" and an x gap of 1 or less land here. Velocity is left unchanged, and the
    // idle animation starts only when none is playing.
    if(xDistance <= 1) {      // player on top of ai
  		if(gameObject.GetComponent(typeof(animManager))) {
        if(!((animManager)gameObject.GetComponent(typeof(animManager))).IsPlaying()) {
          ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(idleAnimationName);
        }
      }
    }
    else {      // player after us
      if(xDistance <= meleeDistance) {      // player within melee distance    
        // Example with meleeCooldown 1: a lunge at time 10 blocks further lunges until time 11,
        // and updates in between keep walking via Run.
        if(timeAtMelee <= 0) {
          timeAtMelee = Time.time;
          Attack((int)attacks.melee);
        }
        else if(Time.time >= (timeAtMelee+meleeCooldown)) {
          Attack((int)attacks.melee);
        }
        else {
          if(debugBehavior)   print("aiState_spitter.UpdateProcess(): melee ability on cooldown");
          this.Run();
        }
      }
      else {      // player within walking distance
        this.Run();
      }
    }
	}
	
	/// <summary>
	/// Sets only the x velocity and keeps y, so vertical motion from physics is untouched.
	/// GetDirection true moves left at moveSpeed; false moves right.
	/// </summary>
	public virtual void Run () {
	  bool isLeft = true;
	
	  if(debugBehavior)   print("aiState_walking.Run()");

    // The walk animation starts only when nothing is playing, so an attack animation finishes
    // first.
    if(gameObject.GetComponent(typeof(animManager))) {
      if(!((animManager)gameObject.GetComponent(typeof(animManager))).IsPlaying()) {
        ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(walkAnimationName);
      }
    }

    Vector3 velocity;
    if(isLeft == GetDirection()) {
      velocity = gameObject.rigidbody.velocity;
      velocity.x = -1*moveSpeed;
      gameObject.rigidbody.velocity = velocity;
    }
    else if(GetDirection() == false) {
      velocity = gameObject.rigidbody.velocity;
      velocity.x = 1*moveSpeed;
      gameObject.rigidbody.velocity = velocity;
    }
    else {
      velocity = gameObject.rigidbody.velocity;
      velocity.x = 0;
      gameObject.rigidbody.velocity = velocity;
    }
	}
  
  public virtual void Attack (int attack) {
    bool isLeft = true;
    
    // The lunge uses Run's direction test at moveSpeed times meleeMult. For example, 1 times 2
    // gives an x velocity of -2 when facing left.
    if(attack == (int)attacks.melee) {
      if(debugBehavior)   print("aiState_walking.Attack():  attack 0, melee");
      
      Vector3 velocity;
      if(isLeft == GetDirection()) {
        velocity = gameObject.rigidbody.velocity;
        velocity.x = -1*moveSpeed * meleeMult;
        gameObject.rigidbody.velocity = velocity;
      }
      else if(GetDirection() == false) {
        velocity = gameObject.rigidbody.velocity;
        velocity.x = 1*moveSpeed * meleeMult;
        gameObject.rigidbody.velocity = velocity;
      }
      else {
        velocity = gameObject.rigidbody.velocity;
        velocity.x = 0;
        gameObject.rigidbody.velocity = velocity;
        return;
      }

		  if(gameObject.GetComponent(typeof(aiSounds)))		((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayAttack1();
		  
		  if(gameObject.GetComponent(typeof(animManager)))
        ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(attack0AnimationName);
        
      // Stamping the time here starts the meleeCooldown wait checked in UpdateProcess.
      timeAtMelee = Time.time;
    }
    else {
      if(debugBehavior)   print("aiState_walking.Attack():  attack unknown");
    }
  }
  
	public override void OnExitState () {
  	base.OnExitState();
  	
  	if(debugBehavior)		print("aiState_walking.OnExitState()");
  }
  
  public override void OnEnterState () {
  	base.OnEnterState();
  	
  	if(debugBehavior)		print("aiState_walking.OnEnterState()");
  	
  	// The walk animation is requested each time the state is entered.
  	if(gameObject.GetComponent(typeof(animManager)))
      ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(walkAnimationName);
  }
}
