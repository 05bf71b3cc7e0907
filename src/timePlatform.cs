/*
 * Platform that starts a timer when an object tagged Player touches it. After lifeTime seconds it
 * turns on gravity so it falls, and it stops reacting to new contacts. With resetType set, the
 * timer restarts whenever the player steps off.
 */
using UnityEngine;

[System.SerializableAttribute]
public class timePlatform : MonoBehaviour {
  public float lifeTime;
  public float timer;
  public bool col;
  public bool resetType;
  public bool enableCollisions;
  public GameObject particlePrefab;
  GameObject particle;
  public timePlatform() {
    lifeTime = 3.0f;
    enableCollisions = true;
  }

  public virtual void Start() {
    enableCollisions = true;
    timer = 0;
  }

  public virtual void Update() {
    if (col) {
      timer += Time.deltaTime;
      if (timer >= lifeTime) {
        gameObject.rigidbody.useGravity = true;
        enableCollisions = false;
      }
    }
    // Without resetType, leaving the platform does not clear col, so once started the timer keeps
    // running.
    if (resetType && !col) timer = 0;
  }

  public virtual void OnCollisionEnter(Collision other) {
    if (enableCollisions) {
      if ("Untagged" != other.gameObject.tag)
        if ("Player" == other.gameObject.tag) {
          col = true;
          // Only one particle object is spawned per platform.
          if (particlePrefab && !particle)
            particle = (GameObject) GameObject.Instantiate(particlePrefab, gameObject.transform.position, Quaternion.identity);
        }
    }
  }

  public virtual void OnCollisionExit(Collision other) {
    if ("Untagged" != other.gameObject.tag)
      if ("Player" == other.gameObject.tag) {
        if (resetType) {
          col = false;
          timer = 0;
        }
      }
  }
}
