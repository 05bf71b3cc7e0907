/*
 * Inspector settings for aiState_zapped: a debug flag, the zap animation name and an optional
 * effect prefab.
 */
using UnityEngine;

[System.Serializable]
public class aiState_zappedProp : MonoBehaviour {
  public bool debugBehavior;
  public string zapAnimationName;
  public GameObject zapPrefab;

  public aiState_zappedProp() {
    debugBehavior = false;
    zapAnimationName = "zapped";
  }
}
