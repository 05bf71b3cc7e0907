/*
 * A boss AI state that each update either runs a timed summon or aims a skeleton bone at the
 * target and picks idle, melee dash, walking or shooting from the horizontal distance alone.
 * InitializeProcess copies settings from a sibling aiState_boss_zombie_edisonProp or falls back to
 * defaults, creates audio sources, rolls the first fire cooldown, looks up the rotator, muzzle and
 * particle bones, and starts the coroutine that prepares the summon particle. UpdateProcess drives
 * everything else: the summoning flag blocks all other behaviour until the summon animation ends.
 * Firing is paced by timeAcc against fireWarning and fireCooldown, which OnSpawnBullet rerolls
 * after every shot. Without a skeleton no rotator is found, and UpdateProcess returns at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class aiState_boss_zombie_edison : aiState_base
{
  /// <summary>
  /// Horizontal speed for walking in Run; Attack multiplies it by meleeMult for the melee dash.
  /// </summary>
  protected float moveSpeed;

  protected string walkAnimationName;
  /// <summary>
  /// Attack handles only melee and fire; summoning goes through StartSummon and DoSummon instead.
  /// </summary>
  public enum attacks
  {
    melee,
    fire,
    summon
  }
  protected string attack0AnimationName;
  protected string attack1AnimationName;

  // Melee (attack) properties
  protected float meleeDistance;
  protected float meleeMult;
  protected float meleeCooldown;
  protected string idleAnimationName;
  /// <summary>
  /// Stays zero until the first melee, and zero makes UpdateProcess attack at once without checking
  /// the cooldown.
  /// </summary>
  private   float timeAtMelee;

  protected bool patrol;


  // Fire (attack1)
  protected GameObject bulletPrefab;
  private   GameObject spawn;
  protected Transform  firePos;
  protected float      minFireDistance;
  protected float      maxFireDistance;
  protected float      fireSpreadAngle;
  /// <summary>
  /// Rerolled for every bullet between fireVelocityMin and fireVelocityMax and used as the force
  /// magnitude.
  /// </summary>
  private   float      fireVelocity;
  protected float      fireVelocityMin;
  protected float      fireVelocityMax;
  /// <summary>
  /// Seconds of timeAcc needed before the next shot, after the rolled value is divided by fps.
  /// </summary>
  private   float      fireCooldown;
  protected float      fireCooldownMin;
  protected float      fireCooldownMax;
  /// <summary>
  /// Value of timeAcc at which doWarn starts.
  /// </summary>
  protected float      fireWarning;

  protected AudioClip warnSoundClip;
  protected float     warnParticleDestroyDelay;
  protected GameObject warnParticlePrefab;
  private   AudioSource warnSoundSource;

  protected string     rotatorName;
  protected string     firePosName;

  protected GameObject fireParticlePrefab;
  private   GameObject fireParticle;

  /// <summary>
  /// Either 50 or 230, depending on which side of the rotator the target is on.
  /// </summary>
  private   float      angleOffset;


  // this script can control a 2d skeleton
  protected SmoothMoves.BoneAnimation skeleton;

  /// <summary>
  /// Copied from the ai_controller's coroutineUpdatesPerSecond and used only to scale the rolled
  /// fire cooldown and warning.
  /// </summary>
  float fps;
  protected int warnSoundPriority;

  /// <summary>
  /// Angle from the rotator to the target. It is also the bullet's z rotation, without the offset
  /// the rotator gets.
  /// </summary>
  float currAngle;
  GameObject rotator;
  /// <summary>
  /// Seconds counted while not summoning; PostFire sets it back to zero after each shot.
  /// </summary>
  float timeAcc;
  /// <summary>
  /// Keeps doWarn from being started more than once per fire cycle; it is cleared when the shot is
  /// fired.
  /// </summary>
  bool warned;

  Vector3 aim;


  // Summon (attack2)

  protected Transform   summonPos1;
  protected Transform   summonPos2;
  protected Transform   summonPos3;
  protected string      summonAnimationName;

  protected GameObject[] spawnableEntities;
  /// <summary>
  /// Percent chances (0 to 100) matched by index to spawnableEntities; a zero entry is treated as 1
  /// percent in DoSummon.
  /// </summary>
  protected float    [] spawnableOdds;

  protected bool        skipSpawnState;
  protected AudioClip   spawnSoundClip;
  private   AudioSource spawnSoundSource;
  protected float       spawnCooldown;
  protected int         spawnSoundPriority;

  /// <summary>
  /// Stamped at init and at each summon start, so the first summon comes spawnCooldown seconds
  /// after InitializeProcess.
  /// </summary>
  private float TimeAtSummon;

  private bool summoning;


  protected GameObject spawnParticlePrefab;
  protected GameObject summonParticlePrefab;
  private   GameObject summonParticle;
  protected string     summonParticleTransformName;
  private   Transform  summonParticleTransform;

  public override void InitializeProcess()
  {
    base.InitializeProcess ();

    if (debugBehavior) print ( "aiState_boss_zombie_edison.InitializeProcess()" );
    // Every value is read from the property component when it exists. Otherwise the else branch
    // sets defaults, and every prefab, clip and bone name stays unset.
    if (GetComponent<aiState_boss_zombie_edisonProp>()) {
      debugBehavior            = GetComponent<aiState_boss_zombie_edisonProp>().debugBehavior;
      moveSpeed                = GetComponent<aiState_boss_zombie_edisonProp>().moveSpeed;
      moveLeft                 = GetComponent<aiState_boss_zombie_edisonProp>().moveLeft;
      chaseTarget              = GetComponent<aiState_boss_zombie_edisonProp>().chaseTarget;
      walkAnimationName        = GetComponent<aiState_boss_zombie_edisonProp>().walkAnimationName;
      attack0AnimationName     = GetComponent<aiState_boss_zombie_edisonProp>().attack0AnimationName;
      attack1AnimationName     = GetComponent<aiState_boss_zombie_edisonProp>().attack1AnimationName;
      idleAnimationName        = GetComponent<aiState_boss_zombie_edisonProp>().idleAnimationName;
      meleeDistance            = GetComponent<aiState_boss_zombie_edisonProp>().meleeDistance;
      meleeMult                = GetComponent<aiState_boss_zombie_edisonProp>().meleeMult;
      meleeCooldown            = GetComponent<aiState_boss_zombie_edisonProp>().meleeCooldown;
      patrol                   = GetComponent<aiState_boss_zombie_edisonProp>().patrol;

      skeleton                 = GetComponent<aiState_boss_zombie_edisonProp>().skeleton;
      rotatorName              = GetComponent<aiState_boss_zombie_edisonProp>().rotatorName;
      firePosName              = GetComponent<aiState_boss_zombie_edisonProp>().firePosName;
      bulletPrefab             = GetComponent<aiState_boss_zombie_edisonProp>().bulletPrefab;
      minFireDistance          = GetComponent<aiState_boss_zombie_edisonProp>().minFireDistance;
      maxFireDistance          = GetComponent<aiState_boss_zombie_edisonProp>().maxFireDistance;
      fireVelocityMin          = GetComponent<aiState_boss_zombie_edisonProp>().fireVelocityMin;
      fireVelocityMax          = GetComponent<aiState_boss_zombie_edisonProp>().fireVelocityMax;
      fireCooldownMin          = GetComponent<aiState_boss_zombie_edisonProp>().fireCooldownMin;
      fireCooldownMax          = GetComponent<aiState_boss_zombie_edisonProp>().fireCooldownMax;
      fireSpreadAngle          = GetComponent<aiState_boss_zombie_edisonProp>().fireSpreadAngle;
      fireParticlePrefab       = GetComponent<aiState_boss_zombie_edisonProp>().fireParticlePrefab;
      warnSoundClip            = GetComponent<aiState_boss_zombie_edisonProp>().warnSoundClip;
      warnParticleDestroyDelay = GetComponent<aiState_boss_zombie_edisonProp>().warnParticleDestroyDelay;
      warnParticlePrefab       = GetComponent<aiState_boss_zombie_edisonProp>().warnParticlePrefab; 
      warnSoundPriority        = GetComponent<aiState_boss_zombie_edisonProp>().warnSoundPriority;

      summonAnimationName      = GetComponent<aiState_boss_zombie_edisonProp>().summonAnimationName;

      spawnableEntities        = GetComponent<aiState_boss_zombie_edisonProp>().spawnableEntities;
      spawnableOdds            = GetComponent<aiState_boss_zombie_edisonProp>().spawnableOdds;
      skipSpawnState           = GetComponent<aiState_boss_zombie_edisonProp>().skipSpawnState;
      spawnSoundClip           = GetComponent<aiState_boss_zombie_edisonProp>().spawnSoundClip;      
      spawnSoundPriority       = GetComponent<aiState_boss_zombie_edisonProp>().spawnSoundPriority;
      spawnCooldown            = GetComponent<aiState_boss_zombie_edisonProp>().spawnCooldown;
      summonPos1               = GetComponent<aiState_boss_zombie_edisonProp>().summonPos1;
      summonPos2               = GetComponent<aiState_boss_zombie_edisonProp>().summonPos2;
      summonPos3               = GetComponent<aiState_boss_zombie_edisonProp>().summonPos3;

      spawnParticlePrefab      = GetComponent<aiState_boss_zombie_edisonProp>().spawnParticlePrefab;
      summonParticlePrefab     = GetComponent<aiState_boss_zombie_edisonProp>().summonParticlePrefab;
      summonParticleTransformName  = GetComponent<aiState_boss_zombie_edisonProp>().summonParticleTransformName;
    }
    else {
      debugBehavior = false;
      defaultAnimationName = string.Empty;
      moveSpeed = 0;
      moveLeft = false;
      walkAnimationName = string.Empty;
      attack0AnimationName = string.Empty;
      meleeDistance = 4;
      meleeMult = 2;
      meleeCooldown = 1;
      patrol = false;

      // Default muzzle is the object itself; the skeleton lookup further down replaces it with a
      // bone.
      firePos = gameObject.transform;
      minFireDistance = 8.0f;
      maxFireDistance = 12.0f;
      // This default is overwritten below by the warning computed from the rolled cooldown.
      fireWarning = 1.0f;
      fireSpreadAngle = 5;
      warnParticleDestroyDelay = 1.0f;
      fireVelocityMin = 1.0f;
      fireVelocityMax = 10.0f;
      fireCooldownMin = 1.0f;
      fireCooldownMax = 10.0f;
      warnSoundPriority = 128;

      summonAnimationName = "summon";
      skipSpawnState = false;
      spawnSoundPriority = 128;
      spawnCooldown = 10;
    }


    // Sources exist only when a clip is set, which is why every later Play call checks the source
    // first.
    if (warnSoundClip) warnSoundSource = gCommon.AddAudio(gameObject, warnSoundClip, false, false, 1, warnSoundPriority);
    if (spawnSoundClip) spawnSoundSource = gCommon.AddAudio(gameObject, spawnSoundClip, false, false, 1, spawnSoundPriority);

    // set initial summon cooldown
    summoning = false;
    TimeAtSummon = Time.time;


    // Needs an ai_controller on the same object; the cast result is used without a null check.
    fps = ((ai_controller)gameObject.GetComponent (typeof(ai_controller))).coroutineUpdatesPerSecond;
    fireCooldown = gMath.rngF (fireCooldownMin, fireCooldownMax);
    // For example, with fps 10 and a roll of 5, fireWarning becomes (5-1)/10 = 0.4 and
    // fireCooldown 0.5, so the warning comes 1/fps seconds before the shot.
    fireWarning = (fireCooldown - 1.0f) / fps;
    fireCooldown /= fps;

    // Starting angle, replaced by the rotator bone's own angle once that bone is found.
    currAngle = gameObject.transform.localEulerAngles.z;


    // this script usually controls a 2d skeleton
    if (skeleton) {
      //set turret gameobject to the skeleton's turret_base object
      rotator = skeleton.GetBoneTransform (rotatorName).gameObject;
      // With a skeleton, the muzzle and the summon particle follow these bones; an empty name
      // gives no transform.
      firePos = skeleton.GetBoneTransform (firePosName);
      summonParticleTransform = skeleton.GetBoneTransform (summonParticleTransformName);
    }

    if (rotator) currAngle = rotator.transform.localEulerAngles.z;

    if (GetComponent<aiState_baseProp>()) {
      controller      = GetComponent<aiState_baseProp>().controller;
    }

    if (gameObject.GetComponent (typeof(animManager))) {
      ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (walkAnimationName);
    }

    // Applies the configured facing, which Run and Attack read back through GetDirection.
    SetDirection (moveLeft);

    // instantiating a particle in another scope and keeping it alive breaks it, so we do it in the COrotine here
    StartCoroutine (SummonParticle ());
  }

  /// <summary>
  /// Started from InitializeProcess. The particle stays active until the end of the current frame,
  /// then is hidden until StartSummon shows it.
  /// </summary>
  public virtual IEnumerator SummonParticle()
  {
    // The summon particle is created once, parented to its bone so that it follows the skeleton,
    // and then only toggled on and off. Without the prefab or the bone there is none.
    if (!summonParticlePrefab || !summonParticleTransform) yield break;
    summonParticle = (GameObject)Instantiate(summonParticlePrefab, summonParticleTransform.position, summonParticleTransform.rotation);
    summonParticle.transform.parent = summonParticleTransform;

    yield return new WaitForEndOfFrame();
    if (summonParticle) summonParticle.SetActive(false);
  }



  // Warn player of incoming bullets
  public virtual IEnumerator doWarn()
  {
    if (debugBehavior) Debug.Log(gameObject.name + ".aiState_turretActive.doWarn(): Warning player.");

    // Set before the first yield, so updates during the particle delay do not start another
    // warning.
    warned = true;

    // Play warn sound if sound source is set
    if (warnSoundSource) warnSoundSource.Play();

    // Instantiate warn gfx if prefab is set
    if (warnParticlePrefab) {
      // Spawned at the muzzle's current position and not parented, so it does not follow the boss;
      // the check before Destroy covers it already being gone.
      GameObject warnParticle = (GameObject)Object.Instantiate(warnParticlePrefab, firePos.position, Quaternion.identity);
      yield return new WaitForSeconds(warnParticleDestroyDelay);
      if (warnParticle) Object.Destroy(warnParticle);
    }
    else Debug.Log(gameObject.name + ".aiState_turretActive.doWarn(): No warn particle prefab set.");

  }

  /// <summary>
  /// Order each update: active and rotator checks, the summon timer or the wait for the summon to
  /// finish, then aiming, chasing and a choice of action by distance band.
  /// </summary>
  public override void UpdateProcess()
  {
    if (!isActive) return;

    if (!rotator) {
      print ( "aiState_turretActive.UpdateProcess(): BUG:  No rotator object found." );
      return;
    }

    if (!summoning) {
      // Returning here means the summon start never shares an update with an attack.
      if (Time.time >= TimeAtSummon + spawnCooldown) {
        StartSummon ();
        TimeAtSummon = Time.time;
        return;
      }
    }
    else {
      // Once the summon animation is over, SUMMON!

      if (gameObject.GetComponent(typeof(animManager))) { 
        // The summon waits until no animation is playing, then spawns one minion at each of the
        // three points.
        if (!((animManager)gameObject.GetComponent(typeof(animManager))).IsPlaying()) {

          if (summonParticle) summonParticle.SetActive(false);

          DoSummon (summonPos1);
          DoSummon (summonPos2);
          DoSummon (summonPos3);


          if (spawnSoundSource) spawnSoundSource.Play ();

          // Clearing the flag lets the next update aim and attack again; the summon timer was
          // already restarted when the summon began.
          summoning = false;
        }
      }

      // Sit and do nothing while summoning
      return;
    }

    // Calc turret rotation
    timeAcc += Time.deltaTime;

    // timeAcc is not advanced while summoning, because that branch returns earlier.
    if (target) {
      currAngle = gMath.GetAngle2D (rotator.transform.position,target.transform.position);
      // Target to the right (or straight above) gets angle + 50, otherwise the mirrored angle +
      // 230; with currAngle 30 that gives z 80 on the right and 200 on the left.
      if (rotator.transform.position.x <= target.transform.position.x)
      {
        angleOffset = 50;
        Vector3 rotatorAngles = rotator.transform.localEulerAngles;
        rotatorAngles.z = currAngle + angleOffset;
        rotator.transform.localEulerAngles = rotatorAngles;
      }
      else {
        angleOffset = 230;
        Vector3 rotatorAngles = rotator.transform.localEulerAngles;
        rotatorAngles.z = -currAngle + angleOffset;
        rotator.transform.localEulerAngles = rotatorAngles;
      }
    }

    // rotate towards player
    ChaseTarget();

    // Check ability to melee or distance based on distance to target
    float xDelta,yDelta;
    // Only xDelta selects the behaviour below; yDelta appears only in the debug print.
    if (target) {
      float    x =gameObject.transform.position.x;
      float   tx = target.transform.position.x;
      float   y =gameObject.transform.position.y;
      float   ty = target.transform.position.y;

      if (x > tx) xDelta  = x - tx;
      else if (x < tx) xDelta  = tx - x;
      else xDelta = 0;

      if (y > ty) yDelta  = y - ty;
      else if (y < ty) yDelta  = ty - y;
      else yDelta = 0;

      // Differences of at most 0.001 count as zero.
      if (xDelta <= 0.001f) xDelta = 0;
      if (yDelta <= 0.001f) yDelta = 0;

      if (debugBehavior) print ( "aiState_boss_zombie_edison.Run():  d: ( " + xDelta + " , " + yDelta + " )" );
    }
    else {
      // With no target, xDelta is 0, so the idle branch is taken and the fire branch, which reads
      // target, is never reached.
      xDelta = 0;
      yDelta = 0;
    }

    // Bands are checked in order. With the defaults meleeDistance 4, minFireDistance 8 and
    // maxFireDistance 12, an xDelta of 0.5 idles, 3 melees, 6 walks, 10 fires when ready and 15
    // walks.
    if (xDelta <= 1) {
      // avoid moving into target
      if (gameObject.GetComponent(typeof(animManager)) && !((animManager)gameObject.GetComponent(typeof(animManager))).IsPlaying()) {
        ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (idleAnimationName);
      }
    }
    // melee
    else if (xDelta <= meleeDistance) {
      // After the first melee, each melee must wait meleeCooldown seconds from the last one; until
      // then the boss keeps walking.
      if (timeAtMelee > 0) {
        if (Time.time >= timeAtMelee + meleeCooldown) {
          // melee is up!
          Attack ((int)attacks.melee);
        }
        else {
          if (debugBehavior) print ( "aiState_spitter.UpdateProcess(): melee ability on cooldown" );
          Run ();
        }
      }
      else {
        // attack!
        timeAtMelee = Time.time;
        Attack ((int)attacks.melee);
      }
    }
    // player close
    else if (xDelta <= minFireDistance) {
      // run!
      Run ();
    }
    // player at firing range
    else if (xDelta <= maxFireDistance) {

      // The warning starts once per cycle as soon as timeAcc passes fireWarning, even if the
      // target then leaves the firing band.
      if (timeAcc >= fireWarning && !warned) StartCoroutine(doWarn());

      // Attack resets timeAcc through PostFire, and clearing warned lets the next cycle warn
      // again.
      if (timeAcc >= fireCooldown) {
        // take aim
        // fire
        Attack ((int)attacks.fire);
        warned = false;
      }
      else {
        // run!
        Run ();
      }
    }
    // player too far away
    else {
      // run!
      Run ();
    }
  }

  /// <summary>
  /// Needs an animManager on the object, since its result is used without a check; UpdateProcess
  /// then waits for this animation to end.
  /// </summary>
  public virtual void StartSummon()
  {
    print("aiState_boss_zombie_edison.UpdateProcess(): Start Summoning");
    if (summonParticle) summonParticle.SetActive(true);
    summoning = true;
    ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (summonAnimationName);
  }

  /// <summary>
  /// Picks one entry of spawnableEntities by chance, creates it and a spawn particle at
  /// spawnTransform, and can put the minion straight into idle.
  /// </summary>
  public virtual void DoSummon(Transform spawnTransform)
  {
    print("aiState_boss_zombie_edison.UpdateProcess(): Summon");

    // This starts at the last index and counts down. Each entry gets its own
    // independent roll against its odds, so later entries are tried first and earlier ones only
    // get a chance if the later ones fail.
    int index = spawnableEntities.Length - 1;
    // Stays -1 if no roll succeeds, which leads to the fallback below.
    int choice = -1;
    //argument should be a value within range 0...100 inclusive
    foreach (GameObject e in spawnableEntities) {
      float odds;

      // For example, with A at 50 and B at 0, B is tried first at 1 percent, then A at 50; A is
      // chosen 49.5 percent of the time and the fallback to index 0 adds another 49.5.
      if (spawnableOdds[index] != 0) odds = spawnableOdds[index];
      else odds = 1;

      if (debugBehavior) print ( "enemySpawner.TrySpawnChance(): attempting to spawn a " + spawnableEntities[index].name + " with odds of " + odds.ToString ("f1") + " percent." );

      // Random.Range with floats includes both ends, and a roll equal to the odds counts as a
      // success.
      float     roll = Random.Range (0, 100f);

      if (debugBehavior) print ( "enemySpawner.TrySpawnChance(): rolled " + roll.ToString ("f1") + " percent." );
      if (roll <= odds) {
        if (debugBehavior) {
          print ( "enemySpawner.TrySpawnChance(): entity to spawn was found as " + spawnableEntities[index].name + " with a roll of " + roll.ToString ("f1") + " against odds of " + odds.ToString ("f1") + "." );
          print ( "enemySpawner.TrySpawnChance(): exiting loop." );
        }
        choice = index;
        break;
      }
      else {
        if (debugBehavior) print ( "enemySpawner.TrySpawnChance(): entity to spawn not found. continuing loop." );
        index--;
      }
    }

    // something crappy happened, use fallback
    if (choice == -1 && spawnableEntities[0]) {
      if (debugBehavior) print ( "enemySpawner.TrySpawnChance(): entity to spawn was not found. using zero index as default" );
      choice = 0;
    }

    // choice is the winning index, or 0 when the fallback was used.
    GameObject minion = (GameObject)Instantiate(spawnableEntities[choice], spawnTransform.position, Quaternion.identity);

    GameObject spawnParticle = (GameObject)Instantiate(spawnParticlePrefab, spawnTransform.position, Quaternion.identity);

    // With skipSpawnState, the new minion's controller is switched straight to idle.
    if (minion.GetComponent (typeof(ai_controller)) && skipSpawnState) ((ai_controller)minion.GetComponent (typeof(ai_controller))).SetState (states.idle);
  }

  /// <summary>
  /// Sets only the x velocity from the facing and keeps y and z, so gravity and jumps carry on;
  /// walking restarts only when no animation is playing, so attacks are not cut off.
  /// </summary>
  public virtual void Run()
  {
    bool left = true;

    if (gameObject.GetComponent(typeof(animManager))) {
      if (!((animManager)gameObject.GetComponent(typeof(animManager))).IsPlaying()) {
        ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (walkAnimationName);
      }
    }
    // A true direction means facing left, so the velocity is negative x.
    if (left == GetDirection ()) {
      Vector3 velocity = this.rigidbody.velocity;
      velocity.x = (-1) * moveSpeed;
      this.rigidbody.velocity = velocity;
    }
    else if (GetDirection () == false) {
      Vector3 velocity = this.rigidbody.velocity;
      velocity.x = moveSpeed;
      this.rigidbody.velocity = velocity;
    }
    else {
      Vector3 velocity = this.rigidbody.velocity;
      velocity.x = 0;
      this.rigidbody.velocity = velocity;
    }
  }


  /// <summary>
  /// Melee dashes in the facing direction at moveSpeed times meleeMult (3 and 2 give 6 units per
  /// second) and restarts the melee cooldown. Fire rerolls the timing, launches a bullet, plays
  /// attack1 and resets timeAcc.
  /// </summary>
  public virtual void Attack(int attack)
  {
    bool left = true;

    if (attack == (int)attacks.melee) {
      if (debugBehavior) print ( "aiState_boss_zombie_edison.Attack():  attack 0, melee" );
      if (left == GetDirection ()) {
        Vector3 velocity = this.rigidbody.velocity;
        velocity.x = (-1) * moveSpeed * meleeMult;
        this.rigidbody.velocity = velocity;
      }
      else if (GetDirection () == false) {
        Vector3 velocity = this.rigidbody.velocity;
        velocity.x = moveSpeed * meleeMult;
        this.rigidbody.velocity = velocity;
      }
      else {
        Vector3 velocity = this.rigidbody.velocity;
        velocity.x = 0;
        this.rigidbody.velocity = velocity;
        return;
      }

      if (gameObject.GetComponent(typeof(aiSounds))) ((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayAttack1();
      if (gameObject.GetComponent(typeof(animManager))) {
        ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (attack0AnimationName);
      }

      // Restamping here restarts the cooldown that UpdateProcess checks while the target is in the
      // melee band.
      timeAtMelee = Time.time;
    }
    else if (attack == (int)attacks.fire) {
      if (debugBehavior) print ( "aiState_walking.Attack():  attack 1, fire" );
      OnSpawnBullet ();

      spawnBullet ();

      if (gameObject.GetComponent(typeof(aiSounds))) ((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayAttack2();
      if (gameObject.GetComponent(typeof(animManager))) {
        ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (attack1AnimationName);
      }

      // Reset last, so the next shot waits the cooldown just rolled in OnSpawnBullet.
      PostFire ();
    }
    else {
      if (debugBehavior) print ( "aiState_boss_zombie_edison.Attack():  attack unknown" );
      return;
    }
  }

  public virtual void PostFire()
  {
    timeAcc = 0;
  }

  /// <summary>
  /// The fire particle is created only on the first shot and kept in fireParticle, at the muzzle's
  /// position at that time.
  /// </summary>
  public virtual void OnSpawnBullet()
  {
    if (audio) audio.Play();

    if (fireParticlePrefab) {
      if (!fireParticle) fireParticle = (GameObject)Instantiate(fireParticlePrefab, firePos.position, Quaternion.identity);
    }

    // Attack plays attack1 right after this call, so this animation is replaced in the same
    // update.
    if (gameObject.GetComponent(typeof(animManager))) {
      ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (attack0AnimationName);
    }

    // Same formula as in InitializeProcess, giving the next shot its own random delay and warning
    // time.
    fireCooldown = gMath.rngF (fireCooldownMin, fireCooldownMax);
    fireWarning = (fireCooldown - 1.0f) / fps;
    fireCooldown /= fps;
  }

  /// <summary>
  /// Reads target without a check; UpdateProcess calls it only in the fire band, which needs a
  /// target.
  /// </summary>
  public virtual void spawnBullet()
  {
    if (!bulletPrefab) {
      Debug.LogWarning ("aiState_boss_zombie_edison.spawnBullet():  Warning:  bulletPrefab not set");
      return;
    }

    // For example, a target 10 units to the right with a spread of 5 gives aim (15, 5), about 18
    // degrees above horizontal instead of 0.
    float spread = gMath.rngF (-fireSpreadAngle, fireSpreadAngle);
    // The spread is added as a positional offset in world units to both axes before normalising,
    // not as a rotation. Its effect therefore shrinks as the target gets farther away.
    aim = new Vector3 (target.transform.position.x - transform.position.x + spread, 
                       target.transform.position.y - transform.position.y + spread, target.transform.position.z - transform.position.z);
    aim.Normalize ();

    // Spawned at the muzzle with no rotation, then turned and mirrored below.
    spawn = (GameObject)Instantiate (bulletPrefab,  new Vector3 (firePos.position.x, firePos.position.y, firePos.position.z), Quaternion.identity);

    if (spawn) {
      if (spawn.GetComponent (typeof(projectileSource))) ((projectileSource)spawn.GetComponent (typeof(projectileSource))).SetSource (gameObject);

      Vector3 spawnAngles = spawn.transform.localEulerAngles;
      spawnAngles.z = currAngle;
      spawn.transform.localEulerAngles = spawnAngles;
      // The bullet's x scale is the negated x scale of the rotator, so it flips with the boss's
      // facing.
      spawn.transform.localScale = new Vector3 (-rotator.transform.localScale.x, spawn.transform.localScale.y, spawn.transform.localScale.z);
      fireVelocity = gMath.rngF (fireVelocityMin, fireVelocityMax);

      // aim has unit length, so the force's magnitude is fireVelocity.
      if (spawn.rigidbody) spawn.rigidbody.AddForce (aim * fireVelocity);
    }
  }

  /// <summary>
  /// Hides the summon particle so it does not stay visible if the state is left mid-summon;
  /// summoning is left as it is, so the next entry still waits for the animation.
  /// </summary>
  public override void OnExitState()
  {
    base.OnExitState();

    if (debugBehavior) print ( "aiState_boss_zombie_edison.OnExitState()" );

    if (summonParticle) summonParticle.SetActive(false);
  }

  /// <summary>
  /// Restarts the walk animation each time the state is entered.
  /// </summary>
  public override void OnEnterState()
  {
    base.OnEnterState();

    if (debugBehavior) print ( "aiState_boss_zombie_edison.OnEnterState()" );

    if (gameObject.GetComponent(typeof(animManager))) {
      ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim (walkAnimationName);
    }
  }
}
