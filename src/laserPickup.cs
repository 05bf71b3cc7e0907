/*
 * Pickup that shows its text, turns the laser on through the game controller, leaves residue and
 * destroys itself at once.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class laserPickup : pickup {
  public string pickupText;
  public laserPickup() => pickupText = "Peace Ray";

  public override IEnumerator pickupLogic() {
    drawText(pickupText);
    gameController.Get().SetLaser(true);
    createPickupResidue();
    Destroy(gameObject);
    yield break;
  }
}
