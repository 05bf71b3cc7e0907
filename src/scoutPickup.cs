/*
 * Life Partner pickup that triggers the controller's bird panel, counts the acquisition and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;

[System.SerializableAttribute]
public class scoutPickup : pickup {
  public string pickupText;
  public scoutPickup() => pickupText = "Life Partner";

  /// <summary>
  /// Replaces the base DoInit, so UseTrigger is not applied to the collider here; the only effect
  /// is a printed warning when the controller reports an existing scout.
  /// </summary>
  public override void DoInit() {
    bool alreadyHasScout;
    if (gameController.Get()) alreadyHasScout = gameController.Get().alreadyHasScout;
    else alreadyHasScout = false;

    if (alreadyHasScout)
      print("scoutPickup.DoInit():  WARNING: Gamecontroller reports already having a scout pickup. Destroying this one.");
  }

  public override IEnumerator pickupLogic() {
    drawText(pickupText);
    gameController.Get().BirdPanelAct();
    createPickupResidue();
    if (achievementSys.Get()) achievementSys.Get().stats.lpsAcquired++;
    Destroy(gameObject);
    yield break;
  }
}
