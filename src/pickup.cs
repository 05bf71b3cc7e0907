/*
 * Base collectible. On its first frame Update runs DoInit once, which sets the collider's trigger
 * flag from UseTrigger. The matching collision callback then passes the touching object to
 * OnCollision. A player, or an object tagged LifePartner, starts the pickupLogic coroutine, and an
 * enemy starts pickupDie. Subclasses override pickupLogic and reuse drawText and
 * createPickupResidue.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class pickup : MonoBehaviour {
  public bool UseTrigger;
  public Vector3 offset;
  public GameObject particlePrefab;
  public bool canBeStolen;
  public float pickupDelay;
  private bool init;
  private GameObject pickupResidueParticle;
  public GameObject pickupResidueParticlePrefab;
  public pickup() {
    UseTrigger = true;
    offset = new Vector3(0, 0, 0);
    canBeStolen = true;
    pickupDelay = 1.0f;
  }

  public virtual void Update() {
    if (!init) {
      DoInit();
      init = true;
    }
  }

  public virtual void DoInit() {
    if (gameObject.collider) {
      if (UseTrigger) gameObject.collider.isTrigger = true;
      else gameObject.collider.isTrigger = false;
    }
  }
  /// <summary>
  /// Reacts only when UseTrigger is false, which matches the non-trigger collider set in DoInit.
  /// </summary>
  public virtual void OnCollisionEnter(Collision other) {
    if (!UseTrigger)
      OnCollision(other.gameObject);
  }
  public virtual void OnTriggerEnter(Collider other) {
    if (UseTrigger)
      OnCollision(other.gameObject);
  }

  public virtual void OnCollision(GameObject other) {
    if (other.GetComponent(typeof(PlayerCollision))) {
      StartCoroutine_Auto(pickupLogic());
    } else if (other.GetComponent(typeof(EnemyCollision))) {
      StartCoroutine_Auto(pickupDie());
    } else if ("Untagged" != other.tag) {
      if ("LifePartner" == other.tag) StartCoroutine_Auto(pickupLogic());
    }
  }
  public virtual IEnumerator pickupLogic() {
    drawText("test");
    createPickupResidue();
    yield return new WaitForSeconds(pickupDelay);
    Destroy(gameObject);
  }

  public virtual IEnumerator pickupDie() {
    // With canBeStolen false the pickup stays when an enemy touches it; otherwise it vanishes
    // after pickupDelay seconds.
    if (!canBeStolen) yield break;
    yield return new WaitForSeconds(pickupDelay);
    Destroy(gameObject);
  }

  public virtual void createPickupResidue() {
    // At most one residue object is spawned per pickup, even if pickupLogic runs again.
    if (pickupResidueParticlePrefab && !pickupResidueParticle)
      pickupResidueParticle = (GameObject) GameObject.Instantiate(pickupResidueParticlePrefab, gameObject.transform.position, Quaternion.identity);
  }

  public virtual void drawText(string t) {
    if (particlePrefab) {
      // The floating text appears at the pickup position shifted by offset, and nothing is drawn
      // without particlePrefab.
      Vector3 pos = offset + gameObject.transform.position;
      GameObject g = (GameObject) GameObject.Instantiate(particlePrefab, pos, Quaternion.identity);
      ((tk2dTextMesh) g.GetComponent(typeof(tk2dTextMesh))).text = t;
      ((tk2dTextMesh) g.GetComponent(typeof(tk2dTextMesh))).Commit();
    }
  }
}
