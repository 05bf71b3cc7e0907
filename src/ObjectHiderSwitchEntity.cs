using UnityEngine;

/// <summary>
/// Toggles/Affects a GameObject when the switch is switched.
/// </summary>
[System.Serializable]
public class ObjectHiderSwitchEntity : BaseSwitchEntity {
	
	// ensure the reference is set
	public GameObject target;

	// just ensure it's default state
	override public void Start() {
		// Forces the target visible at start, whatever its scene state.
		if(target) target.SetActive(true);
	}
	
	// default for ON Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchEnableHook() {
		if(debugBehavior) print(gameObject.name + ".ObjectHiderSwitchEntity.OnSwitchEnableHook(): Executing Enable Hook.");
		
		if(target) {
			target.SetActive(true);
		} else {
			print(gameObject.name + ".ObjectHiderSwitchEntity.OnSwitchEnableHook(): Warning: Target not found.");
		}
	}
	
	// default for OFF Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchDisableHook() {
		if(debugBehavior) print(gameObject.name + ".ObjectHiderSwitchEntity.OnSwitchDisableHook(): Executing Disable Hook.");
		
		if(target) {
			// SetActive(false) also stops the target's scripts and colliders until it is
			// reactivated.
			target.SetActive(false);
		} else {
			print(gameObject.name + ".ObjectHiderSwitchEntity.OnSwitchDisableHook(): Warning: Target not found.");
		}
	}
}
