/*
 * Keeps an on/off state in switched and sends SwitchOn and SwitchOff through OnSwitchEnable or
 * OnSwitchDisable. Those set the flag and then call an overridable hook. switchDisablesEntity
 * swaps the mapping, so turning the switch on disables the entity. Start applies the current flag
 * once, so one of the two hooks runs at startup.
 */
using UnityEngine;

[System.SerializableAttribute]
public class BaseSwitchEntity : MonoBehaviour {
  public bool debugBehavior;

  public bool switchDisablesEntity;
  public bool switched;
  /// <summary>
  /// Defaults to true, so Start calls OnSwitchEnable unless the serialized value is false.
  /// </summary>
  public BaseSwitchEntity() => switched = true;

  public virtual void Start() {
    if (switched) OnSwitchEnable();
    else OnSwitchDisable();
  }

  public virtual void SwitchOn() {
    if (debugBehavior) print(gameObject.name + ".BaseSwitchEntity.SwitchOn(): Switch is ON. ");
    if (switchDisablesEntity) {
      OnSwitchDisable();
    } else {
      OnSwitchEnable();
    }
  }

  public virtual void SwitchOff() {
    if (debugBehavior) print(gameObject.name + ".BaseSwitchEntity.SwitchOff():  Switch is OFF.");
    if (switchDisablesEntity) {
      OnSwitchEnable();
    } else {
      OnSwitchDisable();
    }
  }

  public virtual void OnSwitchEnable() {
    if (debugBehavior) print(gameObject.name + ".BaseSwitchEntity.OnSwitchEnable(): Enabling.");
    switched = true;
    OnSwitchEnableHook();
  }

  public virtual void OnSwitchDisable() {
    if (debugBehavior) print(gameObject.name + ".BaseSwitchEntity.OnSwitchDisable(): Disabling.");
    switched = false;
    OnSwitchDisableHook();
  }

  public virtual void OnSwitchEnableHook() {
    if (debugBehavior) print(gameObject.name + ".BaseSwitchEntity.OnSwitchDisableHook(): Executing Enable Hook.");
  }

  public virtual void OnSwitchDisableHook() {
    if (debugBehavior) print(gameObject.name + ".BaseSwitchEntity.OnSwitchDisableHook(): Executing Disable Hook.");
  }
}
