/*
 * Pickup that shows its text, enables the robo platform ability on the game controller, leaves
 * residue and destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class robotPickup : pickup {
  public string pickupText;
  public robotPickup() => pickupText = "Robo Platform";

  public override IEnumerator pickupLogic() {
    drawText(pickupText);
    gameController.Get().SetRobot(true);
    createPickupResidue();
    Destroy(gameObject);
    yield break;
  }
}
