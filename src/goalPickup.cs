/*
 * Goal pickup that waits pickupDelay seconds before reporting the goal, and overrides pickupDie so
 * an enemy touching it does nothing.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class goalPickup : pickup {
  public override IEnumerator pickupLogic() {
    drawText("GOAL!");
    createPickupResidue();
    yield return new WaitForSeconds(pickupDelay);
    if (gameController.Get()) gameController.Get().OnGoal();
    Destroy(gameObject);
  }

  public override IEnumerator pickupDie() {yield break;}
}
