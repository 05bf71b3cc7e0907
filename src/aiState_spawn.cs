using UnityEngine;
using System;
using SmoothMoves;  /* By using the using statement, we are now available to interface with SmoothMoves C# functions */	


// Inherits from aiState_base
[Serializable]
public class aiState_spawn : aiState_base {
	// These will get initialized in InitializeProcess() from aiState_spawnProp attached to the zombie
	protected string			spawnAnimationName;

	/// <summary>
	/// hadGravity and oldConstraints hold the rigidbody state from before DisableCollisions.
	/// EnableCollisions writes them back.
	/// </summary>
	private bool hadGravity;
	private RigidbodyConstraints oldConstraints;
	private float storedInvulnCooldown;
	private float storedInvulnCooldownDefault;
	private bool storedInvuln, storedEnableInvuln;
	
	/// <summary>
	/// Plays the spawn sound and animation, and switches off hit collisions as soon as the state is
	/// set up.
	/// </summary>
	public override void InitializeProcess ()
	{
		if (debugBehavior)
						print ("aiState_spawn.InitializeProcess()");

		// The spawn sound plays before the prop values are read, so it does not depend on
		// debugBehavior or the animation name.
		if (gameObject.GetComponent(typeof(aiSounds)))
			((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlaySpawn();
		
		if (gameObject.GetComponent(typeof(aiState_spawnProp)))
		{
			debugBehavior = ((aiState_spawnProp)gameObject.GetComponent(typeof(aiState_spawnProp))).debugBehavior;
			spawnAnimationName = ((aiState_spawnProp)gameObject.GetComponent(typeof(aiState_spawnProp))).spawnAnimationName;
		}
		else
		{
		debugBehavior = false;
		spawnAnimationName = "";
		}
		
		if (gameObject.GetComponent(typeof(aiState_baseProp)))
			controller = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).controller;

		if (controller)
			controller.DisableHitCollisions();

		if (gameObject.GetComponent(typeof(animManager)))
			((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(spawnAnimationName);
	}
	
	/// <summary>
	/// The state stays in spawn until the anim manager stops playing. Without an animManager, it
	/// never hands over to idle.
	/// </summary>
	public override void UpdateProcess()
	{

		if (isActive == true)
		{
			// DEBUG
			if (debugBehavior)
			print ("aiState_spawn.UpdateProcess()");

			// If the animation is finished...
			if (gameObject.GetComponent(typeof( animManager )) && !(((animManager)gameObject.GetComponent(typeof( animManager ))).IsPlaying()))
			{
				//	Tell the AI controller to switch to the idle state once this spawn animation finishes
				((ai_controller)gameObject.GetComponent(typeof(ai_controller))).SetState(states.idle);

			}
		}
	}

	public override void OnExitState ()
	{
		base.OnExitState();

		if (debugBehavior)
			print ("aiState_spawn.OnExitState()");

		//	Make sure we leave the spawn state with the collider on, and what DisableCollisions took given back,
		//	at the clip's end or earlier (a switch's zap)
		if (gameObject.collider)
			gameObject.collider.enabled = true;
		EnableCollisions();
	}
	
	public override void OnEnterState ()
	{
		base.OnEnterState();
		
		if (debugBehavior)
			print ("aiState_spawn.OnEnterState()");
		
		DisableCollisions();
	}

	//	While spawning / during respawn, and to protect from re-spawn grounding collision check problems, turn off the
	//	collider -- make sure to re-enable it afterward
	// Disable collisions everywhere this might happen
	public virtual void DisableCollisions() {
		if (controller) {
			controller.DisableHitCollisions();
			controller.CanBeTeleported = false;
		}
		
		
		if (gameObject.rigidbody)
		{	
			hadGravity = gameObject.rigidbody.useGravity;
			
			// With no gravity and every axis frozen, the enemy cannot fall or be pushed while the
			// spawn animation plays.
			gameObject.rigidbody.useGravity = false;
			
			oldConstraints = gameObject.rigidbody.constraints;
			
			gameObject.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
			
		}
		
		//To prevent the enemy from dying during respawn
		if (gameObject.GetComponent(typeof(healthManager))) {
			// Both cooldowns and both flags are stored before being changed, so EnableCollisions
			// can give them back.
			storedEnableInvuln = ((healthManager)gameObject.GetComponent(typeof(healthManager))).enableInvulnerableToDamage;
			storedInvuln = ((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamage;
			storedInvulnCooldownDefault = ((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamageCooldownDefault;
			storedInvulnCooldown = ((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamageCooldown;
			((healthManager)gameObject.GetComponent(typeof(healthManager))).enableInvulnerableToDamage = true;
			((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamage = true;
			((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamageCooldown = 0;
			((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamageCooldownDefault = 0;
		}
	}
	
	// Re-enable collisions everywhere this might happen
	public virtual void EnableCollisions() {

		if (controller)
		{
			controller.EnableHitCollisions();
			// Teleporting is turned back on only when the controller allows it, so a
			// non-teleporting enemy stays that way.
			if (controller.TeleportAllowed)
				controller.CanBeTeleported = true;
		}
		
		if (gameObject.rigidbody)
		{
			gameObject.rigidbody.useGravity = hadGravity;
			gameObject.rigidbody.constraints = oldConstraints;
		}

		//To prevent the enemy from dying during respawn
		if (gameObject.GetComponent(typeof(healthManager))) {
			((healthManager)gameObject.GetComponent(typeof(healthManager))).enableInvulnerableToDamage = storedEnableInvuln;
			((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamage = storedInvuln;
			((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamageCooldown = storedInvulnCooldown;
			((healthManager)gameObject.GetComponent(typeof(healthManager))).invulnerableToDamageCooldownDefault = storedInvulnCooldownDefault;
		}
	}
}

// shortcut to addressing a component's properties a bit easier later
[Serializable]
public class aiState_spawnProp : MonoBehaviour {
	public bool debugBehavior = false;
	
	// These will get stored in the aiState_spawn class during InitializeProccess
	public string			spawnAnimationName = "Zombie1_Spawn";
}
