using UnityEngine;
using SmoothMoves;

[System.Serializable]
public class aiState_boss_mech_edison : aiState_base {
  [System.Serializable]
  public enum attacks {
    melee,
    pulse
  }

  protected float moveSpeed;					//  speed we move
  protected string walkAnimationName;				//  walking animation
  protected string attack0AnimationName;			//  melee animation
  protected string attack1AnimationName;			//  pulse animation
  protected string idleAnimationName;				//  idle animation
  protected float meleeDistance;				//  distance away to switch to melee
  protected float meleeMult;					//  speed to use with melee attack
  protected float meleeCooldown;				//  delay between melee attacks
  protected float pulseDistance;				//  distance away to freeze if no touch (within melee)
  protected float pulseCooldown;				//  delay between pulse attacks
  protected GameObject pulsePrefab;				//  pulse effect prefab
  private float timeAtMelee;					//  when melee attack was started
  private float timeAtPulse;					//  when pulse attack was started
  protected bool patrol;					//  if enemy will patrol until target appears

  private SmoothMoves.BoneAnimation skeleton;			//  skeleton animation instance
  private bool triggerRegistered;				//  user-trigger delegate registered (once, not per activation)

  public virtual void ProcessUserTrigger(UserTriggerEvent uTE) {
    if (debugBehavior) print("aiState_deathBoss_zombie_edison.ProcessUserTrigger(): firing");
    // Only triggers tagged "footstep" are acted on; every other tag is ignored.
    if (uTE.tag == "footstep") PlayFootsteps();
  }

  public virtual void PlayFootsteps() {
    print("aiState_walking.PlayFootsteps()");
    if (GetComponent(typeof(aiSounds))) (GetComponent(typeof(aiSounds)) as aiSounds).PlayFootstep();
  }

///////////////////////////////////////////////////////////////////////
//  Function: InitializeProcess
//  checks and initializes attack
///////////////////////////////////////////////////////////////////////
  public override void InitializeProcess () {
    base.InitializeProcess();
    if (debugBehavior == true) print("aiState_walking.InitializeProcess()");

//  get skeleton if we have one
    if (GetComponent(typeof(animManager))) {
      skeleton = (GetComponent(typeof(animManager)) as animManager).GetSkeleton() as BoneAnimation;
      // Footstep sounds depend on this registration, since SmoothMoves user triggers reach
      // ProcessUserTrigger only through it.
      if (skeleton && !triggerRegistered) { skeleton.RegisterUserTriggerDelegate(ProcessUserTrigger); triggerRegistered = true; }
    }

    // Settings are copied from the Prop component once, here, so later changes to the Prop are not
    // seen by this state.
    if (GetComponent(typeof(aiState_boss_mech_edisonProp))) {
      debugBehavior =		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).debugBehavior;
      moveSpeed =		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).moveSpeed;
      moveLeft = 		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).moveLeft;
      chaseTarget = 		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).chaseTarget;
      idleAnimationName = 	(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).idleAnimationName;
      walkAnimationName = 	(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).walkAnimationName;
      attack0AnimationName = (GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).attack0AnimationName;
      attack1AnimationName = (GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).attack1AnimationName;
      meleeDistance = 		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).meleeDistance;
      meleeMult = 		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).meleeMult;
      meleeCooldown = 		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).meleeCooldown;
      pulseDistance =		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).pulseDistance;
      pulseCooldown =		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).pulseCooldown;
      pulsePrefab =		(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).pulsePrefab;
      patrol = 			(GetComponent(typeof(aiState_boss_mech_edisonProp)) as aiState_boss_mech_edisonProp).patrol;
    }
    else {
      debugBehavior = false;
      defaultAnimationName = "";
      moveSpeed = 0;			//  speed we move
      moveLeft = false;				//  direction we move, left
      walkAnimationName = "";		//  name of walk animation
      attack0AnimationName = "";		//  name of attack0 animation
      attack1AnimationName = "";		//  name of attack1 animation
      meleeDistance = 4;			//  distance away to switch to melee
      meleeMult = 2;			//  speed to use with melee attack
      meleeCooldown = 1;			//  delay between melee attacks
      pulseDistance = 20;			//  distance away to switch to pulse
      pulseCooldown = 20;			//  delay between pulse attacks
      patrol = false;			//  patrol until player appears
    }
    if (pulsePrefab == null) Debug.LogWarning("No pulse prefab found on Mech Edison.");

    // The controller comes from the shared base Prop, if one is present.
    if (GetComponent(typeof(aiState_baseProp))) controller = (GetComponent(typeof(aiState_baseProp)) as aiState_baseProp).controller;	

    if (GetComponent(typeof(animManager))) (GetComponent(typeof(animManager)) as animManager).playAnim(walkAnimationName);
    // Facing is set from the configured moveLeft; ChaseTarget may change it on the first update.
    SetDirection(moveLeft);
  }


///////////////////////////////////////////////////////////////////////
//  Function: UpdateProcess
//  updates logic while we're in this state
///////////////////////////////////////////////////////////////////////
  public override void UpdateProcess () {
    float distX = 0, distY = 0;
    base.UpdateProcess();
    // Nothing below runs while the state is inactive, so the cooldown timestamps stay frozen.
    if (isActive == false) return;

    if (debugBehavior == true) print("aiState_walking.UpdateProcess()");

////  alter direction to go towards player
    ChaseTarget();

//  determine distance to target here
    if (target) {
      float x1 = gameObject.transform.position.x;
      float x2 = target.transform.position.x;
      float y1 = gameObject.transform.position.y;
      float y2 = target.transform.position.y;

      // x1 is greater than x2
      if (x1 > x2) distX = x1 - x2;
      // x1 is less than x2
      else if (x1 < x2) distX = x2 - x1;
      // x1 and x2 are equal
      else distX = 0;

      // y1 is greater than y2
      if (y1 > y2) distY = y1 - y2;
      // y1 is less than y2
      else if (y1 < y2) distY = y2 - y1;
      // y1 and y2 are equal
      else distY = 0;

      // Gaps under 0.001 are treated as zero so tiny float jitter does not count as distance.
      if (distX > 0.001) distX = distX;
      else distX = 0;
      if (distY > 0.001) distY = distY;
      else distY = 0;

      if (debugBehavior == true) {
	 print ("aiState_walking.Run():  a: ( " + x1 + " , " + y1 + " )");
	 print ("aiState_walking.Run():  b: ( " + x2 + " , " + y2 + " )");
	 print ("aiState_walking.Run():  d: ( " + distX + " , " + distY + " )");
      }
    }
    else {
      // With no target both distances are 0, so the boss falls into the idle branch rather than
      // walking.
      distX = 0;
      distY = 0;
    }

// determine where we are at here.
// Melee:  we're over the target in the X axis but not in the Y
// Pulse:  we're within range of the target but not close enough
    if (distX <= 1) {	// stay still
      if (GetComponent(typeof(animManager)) && (GetComponent(typeof(animManager)) as animManager).IsPlaying() == false) 
	(GetComponent(typeof(animManager)) as animManager).playAnim(idleAnimationName);
    }
    else if (distX <= meleeDistance) {	// close enough for melee
      // if we're still on cooldown, just run for now
      if (timeAtMelee > 0 && Time.time < timeAtMelee + meleeCooldown ) {
	if (debugBehavior == true) print("aiState_spitter.UpdateProcess(): melee ability on cooldown");
	Run();
      }
      else {
	// The time is stamped here and again inside Attack, so the cooldown starts from this frame
	// either way.
	timeAtMelee = Time.time;
	Attack((int)attacks.melee);
      }
    }
    else if (distX <= pulseDistance) {	// close enough for pulse
      // The pulse needs the target within pulseDistance on both axes. A target far above or below
      // is walked toward instead.
      if (distY <= pulseDistance) {	// close enough for pulse
        // Same cooldown rule as melee: the first pulse fires at once, then with pulseCooldown 20 a
        // pulse at t=5 blocks the next until t=25.
        if (timeAtPulse > 0 && Time.time < timeAtPulse + pulseCooldown ) {
	  if (debugBehavior == true) print("aiState_spitter.UpdateProcess(): melee ability on cooldown");
	  Run();
        }
        else {
	  timeAtPulse = Time.time;
	  Attack((int)attacks.pulse);
        }
      }
      else Run();
    }
    else Run();
  }


///////////////////////////////////////////////////////////////////////
//  Function: Run
//  basic state logic
///////////////////////////////////////////////////////////////////////
  public virtual void Run () {
    bool left = true;
    if (debugBehavior == true) print("aiState_walking.Run()");
    if (GetComponent(typeof(animManager)) && (GetComponent(typeof(animManager)) as animManager).IsPlaying() == false) (GetComponent(typeof(animManager)) as animManager).playAnim(walkAnimationName);

    // GetDirection() true means facing left, which gives negative X velocity. Only X is
    // overwritten, so vertical velocity from gravity or knockback is kept.
    if (left == GetDirection()) {
      Vector3 myVelocity = gameObject.rigidbody.velocity;
      myVelocity.x = -1 * moveSpeed;
      gameObject.rigidbody.velocity = myVelocity;
    }
    else if (GetDirection() == false)  {
      Vector3 myVelocity = gameObject.rigidbody.velocity;
      myVelocity.x = 1 * moveSpeed;
      gameObject.rigidbody.velocity = myVelocity;
    }
    else {
      Vector3 myVelocity = gameObject.rigidbody.velocity;
      myVelocity.x = 0;
      gameObject.rigidbody.velocity = myVelocity;
    }
  }

///////////////////////////////////////////////////////////////////////
//  Function: Attack
//  Do an attack
///////////////////////////////////////////////////////////////////////
  public virtual void Attack(int attack) {
    bool left = true;
    GameObject shot = null;
    // Attack indices follow the attacks enum: 0 is melee, 1 is pulse, and any other value only
    // logs.
    if (attack == (int)attacks.melee) {	//  melee attack
      if (debugBehavior == true) print("aiState_walking.Attack():  attack 0, melee");

//  move in direction to attack
      if (left == GetDirection()) {
        // The charge is faster than the walk. With moveSpeed 1 and meleeMult 2, X velocity becomes
        // -2 to the left or 2 to the right.
        Vector3 myVelocity = gameObject.rigidbody.velocity;
        myVelocity.x = -1 * moveSpeed * meleeMult;
        gameObject.rigidbody.velocity = myVelocity;
      }
      else if (GetDirection() == false)  {
        Vector3 myVelocity = gameObject.rigidbody.velocity;
        myVelocity.x = moveSpeed * meleeMult;
        gameObject.rigidbody.velocity = myVelocity;
      }
      else {
        Vector3 myVelocity = gameObject.rigidbody.velocity;
        myVelocity.x = 0;
        gameObject.rigidbody.velocity = myVelocity;
        return;
      }

      if (GetComponent(typeof(animManager))) (GetComponent(typeof(animManager)) as animManager).playAnim(attack0AnimationName);
      if (GetComponent(typeof(aiSounds))) (GetComponent(typeof(aiSounds)) as aiSounds).PlayAttack1();
      timeAtMelee = Time.time;
    }
    else if (attack == (int)attacks.pulse) {	//  pulse attack
      if (debugBehavior == true) print("aiState_walking.Attack():  attack1, pulse");

      // Without a pulsePrefab the animation, sound and cooldown still run, but nothing spawns.
      if (pulsePrefab) {
        // The pulse spawns at the boss position with no rotation. SetSource marks the boss as its
        // owner when the prefab carries a projectileSource.
        shot = (GameObject) Instantiate(pulsePrefab, transform.position, Quaternion.identity);
        if (shot.GetComponent(typeof(projectileSource))) (shot.GetComponent(typeof(projectileSource)) as projectileSource).SetSource(gameObject);
      }

      if (GetComponent(typeof(animManager))) (GetComponent(typeof(animManager)) as animManager).playAnim(attack1AnimationName);
      if (GetComponent(typeof(aiSounds))) (GetComponent(typeof(aiSounds)) as aiSounds).PlayAttack2();
      timeAtPulse = Time.time;
   }
    else {
      if (debugBehavior == true) print("aiState_walking.Attack():  attack unknown");
    }
  }


///////////////////////////////////////////////////////////////////////
//  Function: OnExitState
//  called when state changes away from this behavior
///////////////////////////////////////////////////////////////////////
  public override void OnExitState() {
    base.OnExitState();
    if (debugBehavior == true) print("aiState_walking.OnExitState()");
  }


///////////////////////////////////////////////////////////////////////
//  Function: OnEnterState
//  called when state changes to this behavior
///////////////////////////////////////////////////////////////////////
  public override void OnEnterState() {
    base.OnEnterState();
    if (debugBehavior == true) print("aiState_walking.OnEnterState()");

    // Each time the state is entered the walk animation restarts, which Run and the idle check
    // then rely on.
    if (GetComponent(typeof(animManager))) (GetComponent(typeof(animManager)) as animManager).playAnim(walkAnimationName);
  }

}
