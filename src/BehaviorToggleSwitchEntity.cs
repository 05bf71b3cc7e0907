using UnityEngine;

/// <summary>
/// Toggles/Affects a MonoBehavior when the switch is switched.
/// </summary>
[System.Serializable]
public class BehaviorToggleSwitchEntity : BaseSwitchEntity {
	
	// ensure the reference is set
	public MonoBehaviour behavior;

	// default for ON Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchEnableHook() {
		if(debugBehavior) print(gameObject.name + ".BehaviorToggleSwitchEntity.OnSwitchEnableHook(): Executing Enable Hook.");
		
		// Unity objects compare false once destroyed, so this guard also skips a behavior whose
		// object was removed.
		if(behavior) {
			// Only the enabled flag changes; a disabled MonoBehaviour stops getting Update but
			// keeps its field values for the next enable.
			behavior.enabled = true;
		} else {
			print(gameObject.name + ".BehaviorToggleSwitchEntity.OnSwitchEnableHook(): Warning: Target behavior not found.");
		}		
	}
	
	// default for OFF Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchDisableHook() {
		if(debugBehavior) print(gameObject.name + ".BehaviorToggleSwitchEntity.OnSwitchDisableHook(): Executing Disable Hook.");
		
		if(behavior) {
			// Disabling is idempotent, so repeated off flips leave the behavior off without side
			// effects.
			behavior.enabled = false;
		} else {
			print(gameObject.name + ".BehaviorToggleSwitchEntity.OnSwitchDisableHook(): Warning: Target behavior not found.");
		}
	}
}
