/*
 * Counts SwitchOn calls and, once numSoFar reaches numToEnable (4 by default), swaps the visible
 * object from disabledObject to enabledObject. Start resets the count and shows the disabled
 * state. Update checks the threshold each frame until the switch is enabled.
 */
using UnityEngine;

[System.SerializableAttribute]
public class EdisonSwitch : MonoBehaviour {
  public GameObject disabledObject;
  public GameObject enabledObject;
  public bool isEnabled;
  public int numToEnable;
  public int numSoFar;
  public EdisonSwitch() => numToEnable = 4;

  public virtual void Start() {
    numSoFar = 0;
    ShowDisabled();
  }

  public virtual void Update() {
    if (!isEnabled && numSoFar >= numToEnable) ShowEnabled();
  }

  public virtual void SwitchOn() => numSoFar++;

  public virtual void ShowEnabled() {
    if (disabledObject.activeSelf) disabledObject.SetActive(false);
    if (!enabledObject.activeSelf) enabledObject.SetActive(true);
    isEnabled = true;
  }

  public virtual void ShowDisabled() {
    if (!disabledObject.activeSelf) disabledObject.SetActive(true);
    if (enabledObject.activeSelf) enabledObject.SetActive(false);
    isEnabled = false;
  }
}
