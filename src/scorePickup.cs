/*
 * Score pickup that shows "+value", records the find and the points in achievement stats when that
 * system exists, adds value to the score, then destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class scorePickup : pickup {
  public int value;
  public scorePickup() => value = 1;

  public override IEnumerator pickupLogic() {
    drawText("+" + value);
    if (achievementSys.Get()) achievementSys.Get().stats.scorePickupsFound++;
    if (achievementSys.Get()) achievementSys.Get().stats.scoreFromPickups += value;
    gameController.Get().ModPlayerScore(value);
    createPickupResidue();
    Destroy(gameObject);
    yield break;
  }
}
