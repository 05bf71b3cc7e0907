/*
 * Pickup that shows its text, turns the teleporter on through the game controller, spawns residue
 * and destroys itself at once.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class teleporterPickup : pickup {
  public string pickupText;
  public teleporterPickup() => pickupText = "Magnifying Transmitter";

  public override IEnumerator pickupLogic() {
    drawText(pickupText);
    gameController.Get().SetTeleporter(true);
    createPickupResidue();
    Destroy(gameObject);
    yield break;
  }
}
