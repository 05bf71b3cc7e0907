/*
 * Pickup that shows its text, grants rocket boots through the game controller, spawns residue and
 * removes itself at once.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class bootsPickup : pickup {
  public string pickupText;
  public bootsPickup() => pickupText = "Rocket Boots";

  public override IEnumerator pickupLogic() {
    drawText(pickupText);
    gameController.Get().RocketBootsAcquire();
    createPickupResidue();
    Destroy(gameObject);
    yield break;
  }
}
