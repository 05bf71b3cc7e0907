/*
 * Platform whose StartCount coroutine counts seconds while a player is in its trigger. It fires a
 * warning effect one second before lifespan, then asks robomode to destroy it and sets falling to
 * end the count. The trigger callbacks remember the first PlayerCollision and set colliding. On
 * exit they either bank the stand time and re-arm the warning, or keep the count where it was.
 * Enemies tagged Enemy or EnemyBoss are damaged on each OnTriggerStay call.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class roboPlatform : MonoBehaviour {
  public bool debugBehavior;

  public float damage;
  public float force;
  public damType damageType;
  GameObject player;

  [System.NonSerializedAttribute]
  static protected float MOVEMENT_THRESHOLD = 0.5f;
  public bool timeDestroyed;
  public bool resetTimerWithCollision;
  bool colliding;
  int secondsAlive;
  float secondsCollidingLife;
  int secondsColliding;
  int secondsCollidingTotal;
  public int lifespan;
  PlayerCollision pc;
  public roboMode robomode;
  public bool warned;
  public GameObject warningPrefab;
  GameObject warningSpawn;
  public AudioClip warnSoundClip;
  AudioSource warnSoundSource;
  public float warnParticleDestroyDelay;
  public int warnSoundPriority;
  public bool falling;
  public roboPlatform() {
    damage = 1.0f;
    timeDestroyed = true;
    lifespan = 5;
    warnParticleDestroyDelay = 1.0f;
    warnSoundPriority = 128;
  }

  public virtual void Start() {
    // A non-positive lifespan with timeDestroyed set starts destruction right away, before any
    // counting.
    if (lifespan <= 0 && timeDestroyed) StartCoroutine_Auto(robomode.DestroyPlatform());
    StartCoroutine_Auto(StartCount());
    player = gameController.player;
    secondsCollidingLife = 0;
    secondsAlive = 0;
    falling = false;
    if (damType.none == damageType) damageType = damType.shock;
    if (warnSoundClip) warnSoundSource = gCommon.AddAudio(gameObject, warnSoundClip, false, false, 1.0f, warnSoundPriority);
  }

  public virtual IEnumerator StartCount() {
    while (true) {
      if (Time.timeScale == 0) yield break;
      if (falling) yield break;
      // Each pass is one tick of about a second, and airtime stats grow on every tick whether or
      // not the player is on the platform.
      secondsAlive++;
      if (achievementSys.Get()) {
        achievementSys.Get().stats.levelRoboAirtime++;
        achievementSys.Get().stats.roboAirtime++;
      }
      if (colliding) {
        secondsColliding++;
        secondsCollidingLife++;
        // Tracks the longest continuous stand when the achievement system exists.
        if (achievementSys.Get() && !(secondsCollidingLife <= achievementSys.Get().stats.roboMaxSecondsAlive))
          achievementSys.Get().stats.roboMaxSecondsAlive = (int) secondsCollidingLife;
      }
      yield return new WaitForSeconds(1.0f);
      if (timeDestroyed)
        if (!warned) {
          // The warning fires once secondsColliding reaches lifespan minus one, e.g. at 4 for the
          // default lifespan 5, and destruction follows on the next tick at 5.
          if (!(secondsColliding < lifespan - 1.0f)) {
            StartCoroutine_Auto(FireWarning());
            warned = true;
          }
        } else if (secondsColliding >= lifespan) {
          StartCoroutine_Auto(robomode.DestroyPlatform());
          // falling makes the next tick leave the loop, so this coroutine starts DestroyPlatform
          // only once.
          falling = true;
        }
    }
  }

  public virtual IEnumerator FireWarning() {
    if (!warningPrefab) yield break;
    if (warnSoundSource) warnSoundSource.Play();
    Vector3 pos = transform.position;
    warningSpawn = (GameObject) GameObject.Instantiate(warningPrefab, pos, Quaternion.identity);
    yield return new WaitForSeconds(warnParticleDestroyDelay);
    if (warningSpawn) Destroy(warningSpawn);
  }

  public virtual void OnTriggerEnter(Collider other) {
    if (other.gameObject.GetComponent(typeof(PlayerCollision)))
      if (!pc) {
        pc = (PlayerCollision) other.gameObject.GetComponent(typeof(PlayerCollision));
        colliding = true;
      }
  }

  public virtual void OnTriggerStay(Collider other) {
    if (other.gameObject.GetComponent(typeof(PlayerCollision))) {
      if (!pc) {
        pc = (PlayerCollision) other.gameObject.GetComponent(typeof(PlayerCollision));
        colliding = true;
      }
    } else if ("Untagged" != other.gameObject.tag)
      if ("Enemy" == other.gameObject.tag || "EnemyBoss" == other.gameObject.tag)((healthManager) other.gameObject.GetComponent(typeof(healthManager))).Damage(damage, force, damageType, gameController.player);
  }

  public virtual void OnTriggerExit(Collider other) {
    if (other.gameObject.GetComponent(typeof(PlayerCollision))) {
      pc = null;
      colliding = false;
      if (resetTimerWithCollision) {
        // With resetTimerWithCollision, the stand time restarts at zero and the warning can fire
        // again on the next stand.
        secondsCollidingTotal += secondsColliding;
        secondsColliding = 0;
        warned = false;
      } else secondsCollidingTotal = secondsColliding;
    }
  }
}
