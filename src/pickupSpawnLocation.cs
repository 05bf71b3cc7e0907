/*
 * During Awake, registers this object's transform with the pickupSpawner component on the object
 * tagged GameController. If the controller or the spawner is missing, it logs a warning and skips
 * registration.
 */
using UnityEngine;

[System.SerializableAttribute]
public class pickupSpawnLocation : MonoBehaviour {
  public virtual void Awake() {
    GameObject GC = null;
    // Because this runs in Awake, the spawner can collect points before other objects' Start
    // methods run.
    if (GameObject.FindWithTag("GameController"))
      GC = GameObject.FindWithTag("GameController");
    else {
      Debug.LogWarning(gameObject.name + ".pickupSpawnLocation.Awake(): Warning: GameController was not found. Could not store controller.");
      return;
    }

    pickupSpawner ps = null;
    if (GC.GetComponent(typeof(pickupSpawner)))
      ps = (pickupSpawner) GC.GetComponent(typeof(pickupSpawner));
    else {
      Debug.LogWarning(gameObject.name + ".pickupSpawnLocation.Awake(): Warning: gc object did not have a pickupSpawner component. Could not store spawner.");
      return;
    }

    if (ps)
      ps.AddPoint(transform);
    else
      Debug.LogWarning(gameObject.name + ".pickupSpawnLocation.Awake(): Warning: pickupSpawner was not found. Could not add transform.");
  }
}
