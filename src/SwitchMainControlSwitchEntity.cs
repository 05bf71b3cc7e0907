using UnityEngine;

/// <summary>
/// Main control switch switch.
/// 
/// This, if, say, referenced by a BIG m&m (sweethaven) switch object,
/// will be a way to switch (rofl) between the base switch and an alternate
/// for on primarily, though one could use off, possibly to violate some kind of
/// model. We use this so that it's usualy to switch the entire object without really touching the
/// larger script.
/// </summary>
[System.Serializable]
public class SwitchMainControlSwitchEntity : BaseSwitchEntity {
	/// <summary>
	/// Both objects must be assigned; the hooks use them with no null check.
	/// </summary>
	public GameObject enabledObject;
	
	// this is so the posistion stays in synch with the original, when we switch it around
	public GameObject disabledObject;

	// use enable to ensure that the object is enabled visually
	// use disableto ensure the opposite, because these are different objects that share a logic
	// layer.
	
	// default for ON Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchEnableHook() {
		if(debugBehavior) print(gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchEnableHook(): Executing Enable Hook.");

		// Hide the old object before showing the new one, so the two never show at once.
		disabledObject.SetActive(false);
		enabledObject.SetActive(true);
	}
	
	// default for OFF Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchDisableHook() {
		if(debugBehavior) print(gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchDisableHook(): Executing Disable Hook.");
		
		// Mirror of the enable hook: the disabled look returns and the enabled one hides.
		disabledObject.SetActive(true);
		enabledObject.SetActive(false);
	}
}
