using UnityEngine;

[System.Serializable]
public class BossInvincibilityControlSwitchEntity1 : BaseSwitchEntity {
	public GameObject boss;	

	/// <summary>
	/// Runs before any flip, so the boss starts invulnerable with no cooldown until the switch
	/// turns off.
	/// </summary>
	public override void Start()
	{
		// these fields from my enumy script can now be gottens to
		((healthManager)boss.GetComponent(typeof(healthManager))).enableInvulnerableToDamage = true;
		((healthManager)boss.GetComponent(typeof(healthManager))).invulnerableToDamage = true;
		((healthManager)boss.GetComponent(typeof(healthManager))).invulnerableToDamageCooldown = 0;
	}

	// default for ON Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchEnableHook() {
		if(debugBehavior) print(gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchEnableHook(): Executing Enable Hook.");
		
		if(!boss) print (gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchEnableHook(): boss object not found.");
		// These checks only print; the lines after still dereference boss and its healthManager,
		// so a missing reference throws here.
		if(!((healthManager)boss.GetComponent(typeof(healthManager)))) print (gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchEnableHook(): boss object does not have healthManager.");
		
		// these fields from my enumy script can now be gottens to
		((healthManager)boss.GetComponent(typeof(healthManager))).enableInvulnerableToDamage = true;
		((healthManager)boss.GetComponent(typeof(healthManager))).invulnerableToDamage = true;
		((healthManager)boss.GetComponent(typeof(healthManager))).invulnerableToDamageCooldown = 0;
	}

	// default for OFF Switch
	// we use this to slowly make skull fall streams, or make a platform appear as if
	// by a magic trigger
	override public void OnSwitchDisableHook() {
		if(debugBehavior) print(gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchDisableHook(): Executing Disable Hook.");
		
		if(!boss) print (gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchEnableHook(): boss object not found.");
		// The messages say OnSwitchEnableHook even in the disable hook, so logs from both hooks
		// read the same.
		if(!((healthManager)boss.GetComponent(typeof(healthManager)))) print (gameObject.name + ".SwitchMainControlSwitchEntity.OnSwitchEnableHook(): boss object does not have healthManager.");
		
		// these fields from my enumy script can now be gottens to
		((healthManager)boss.GetComponent(typeof(healthManager))).enableInvulnerableToDamage = true;
		((healthManager)boss.GetComponent(typeof(healthManager))).invulnerableToDamage = false;
		((healthManager)boss.GetComponent(typeof(healthManager))).invulnerableToDamageCooldown = ((healthManager)boss.GetComponent(typeof(healthManager))).invulnerableToDamageCooldownDefault;
	}
}
