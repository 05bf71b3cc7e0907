/*
 * Extra-life pickup that shows text such as "1up", adds value lives, counts the find when the
 * achievement system exists, then destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class lifePickup : pickup {
  public int value;
  public lifePickup() => value = 1;

  public override IEnumerator pickupLogic() {
    drawText(value + "up");
    gameController.Get().ModPlayerLives(value);
    if (achievementSys.Get()) achievementSys.Get().stats.lifePickupsFound++;
    createPickupResidue();
    Destroy(gameObject);
    yield break;
  }
}
