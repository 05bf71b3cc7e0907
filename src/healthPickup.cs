/*
 * Health pickup that shows "+value", adds value to player health and counts a heart find, skipping
 * either step when that singleton is absent.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class healthPickup : pickup {
  public float value;
  public healthPickup() => value = 1f;

  public override IEnumerator pickupLogic() {
    drawText("+" + value);
    if (gameController.Get()) gameController.Get().ModPlayerHealth(value);
    if (achievementSys.Get()) achievementSys.Get().stats.heartPickupsFound++;
    createPickupResidue();
    Destroy(gameObject);
    yield break;
  }
}
