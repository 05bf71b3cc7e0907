using UnityEngine;
using System;
using SmoothMoves;

//HANDLES INTERNAL BEHAVIOR
[Serializable]
public class aiState_death : aiState_base {

	//state parameters
	protected damType deathmode;
	
	
	//deathProperties
	protected string deathAnimationName;
	protected GameObject corpsePrefab; // physical
	protected GameObject shockCorpsePrefab; // shocked
	protected GameObject fireCorpsePrefab; // roasted
	protected GameObject zombieCorpsePrefab; // necrosis
	
	protected GameObject spawn;
	protected Vector3 spawnPoint;
	private bool deathSent;
	
	public aiState_death () {
		deathmode = damType.none;
	}
	
	/// <summary>
	/// Settings are copied once from aiState_deathProp. Without that component every corpse prefab
	/// stays null, so no corpse spawns and deathAnimationName is empty.
	/// </summary>
	public override void InitializeProcess() {
		if(debugBehavior)print("aiState_death.InitializeProcess()");
		
		//store death animation name and properties
		if (gameObject.GetComponent(typeof(aiState_deathProp))){
			debugBehavior = (gameObject.GetComponent(typeof(aiState_deathProp)) as aiState_deathProp).debugBehavior;
			deathAnimationName = (gameObject.GetComponent(typeof(aiState_deathProp)) as aiState_deathProp).deathAnimationName;
			corpsePrefab = (gameObject.GetComponent(typeof(aiState_deathProp)) as aiState_deathProp).corpsePrefab;
			fireCorpsePrefab = (gameObject.GetComponent(typeof(aiState_deathProp)) as aiState_deathProp).fireCorpsePrefab;
			shockCorpsePrefab = (gameObject.GetComponent(typeof(aiState_deathProp)) as aiState_deathProp).shockCorpsePrefab;
			zombieCorpsePrefab = (gameObject.GetComponent(typeof(aiState_deathProp)) as aiState_deathProp).zombieCorpsePrefab;
		}	else {
			debugBehavior = false;
			deathAnimationName = string.Empty;
			
		}
		
		//hookup to controller
		if (gameObject.GetComponent(typeof(aiState_baseProp)))
			controller = (gameObject.GetComponent(typeof(aiState_baseProp)) as aiState_baseProp).controller;
		
	}	
	
	/// <summary>
	/// Runs every update while active. deathSent keeps the death sound, the kill stats, DoDeathStuff
	/// and the animation call to a single pass, and the spawn check keeps it to one corpse.
	/// </summary>
	public override void UpdateProcess() {
		if (isActive) {//THIS STATE CAN ALWAYS BE ACTIVATED. ESPECIALLY ACTIONS AND DEATH-TELEPORTS
			if(debugBehavior)print("aiState_death.UpdateProcess()");
	
			if (gameObject.GetComponent(typeof(ai_controller))){
				
				// Refreshed on every pass, so the corpse appears wherever the actor stands on the
				// first pass.
				spawnPoint = gameObject.transform.position; //by default the spawn point will be the death position. This is just a safety measure in case someone forgot to set the spawn position on their actor component
			
				//when the ai controller starts to die, it sends a damage type exposing what it will do during dying
				//Animate the dying according the the damage type!
				//physical damage = dies as pieces
				if (ai_controller.deathmode == damType.physical){
					if(debugBehavior)print("aiState_death.UpdateProcess(): physical death");
					//play death animation if present
					if(corpsePrefab && !spawn)spawn = Instantiate(corpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					if (!deathSent && gameObject.GetComponent(typeof(aiSounds))) (gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath();
					if (gameObject.GetComponent(typeof(animManager))){
						if (!deathSent){
							// Stats count only kills made by the player. Physical deaths add
							// teleKills, shock deaths add roboKills, fire deaths add rayKills, and
							// zombie deaths add nothing.
							if (controller.deathsrc == gameController.player){
								if(achievementSys.Get()) achievementSys.Get().stats.teleKills++;
							}
							//do some behavior changes
							DoDeathStuff();
							//run the animation
							(gameObject.GetComponent(typeof(animManager)) as animManager).playAnim(deathAnimationName);
							deathSent = true;
						} else {
							// After the first pass the actor lingers until the death animation
							// stops, and then it is removed.
							if (!(gameObject.GetComponent(typeof(animManager)) as animManager).IsPlaying()){
								
								Destroy (this.gameObject);
							}
						}
					} else {
						//do some behavior changes
						DoDeathStuff();
						Destroy (this.gameObject);
					}
					
				//zombie damage = dies as pieces
				} else if (ai_controller.deathmode == damType.zombie){
					if(debugBehavior)print("aiState_death.UpdateProcess(): zombie death");
					//play death animation if present
					if(zombieCorpsePrefab && !spawn)spawn = Instantiate(zombieCorpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					
					if (!deathSent && gameObject.GetComponent(typeof(aiSounds))) (gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath();
					if (gameObject.GetComponent(typeof(animManager))){
						if (!deathSent){
							//do some behavior changes
							DoDeathStuff();
							//run the animation
							(gameObject.GetComponent(typeof(animManager)) as animManager).playAnim(deathAnimationName);
							deathSent = true;
						} else {
							if (!(gameObject.GetComponent(typeof(animManager)) as animManager).IsPlaying())	{
								Destroy (this.gameObject);}
						}
					} else {
						//do some behavior changes
						DoDeathStuff();
						//die
						Destroy (this.gameObject);
					}
				//shock damage = die into blue goo
				} else if (ai_controller.deathmode == damType.shock){
					if(debugBehavior)print("aiState_death.UpdateProcess(): shock death");
					//play death animation if present
					if(shockCorpsePrefab && !spawn)spawn = Instantiate(shockCorpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					if (!deathSent && gameObject.GetComponent(typeof(aiSounds))) (gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath(); //since the shocked dude is on a whole new prefab, it wont have sounds unless its part of the corpse
					if (gameObject.GetComponent(typeof(animManager))){
						if (!deathSent){
							if (controller.deathsrc == gameController.player){
								if(achievementSys.Get()) achievementSys.Get().stats.roboKills++;
							}
							//do some behavior changes
							DoDeathStuff();
							//run the animation
							(gameObject.GetComponent(typeof(animManager)) as animManager).playAnim(deathAnimationName);
							deathSent = true;
						} else {
							if (!(gameObject.GetComponent(typeof(animManager)) as animManager).IsPlaying())	{
								Destroy (this.gameObject);}
						}
					} else {
						//do some behavior changes
						DoDeathStuff();
						//die
						Destroy (this.gameObject);
					}
					
				//fire damage = burn to death
				} else if (ai_controller.deathmode == damType.fire){
					if(debugBehavior)print("aiState_death.UpdateProcess(): fire death");
					//play death animation if present
					if(fireCorpsePrefab && !spawn)spawn = Instantiate(fireCorpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					
					if (!deathSent && gameObject.GetComponent(typeof(aiSounds))) (gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath();
					if (gameObject.GetComponent(typeof(animManager))){
						if (!deathSent){
							if (controller.deathsrc == gameController.player){
								if(achievementSys.Get())achievementSys.Get().stats.rayKills++;
							}
							//do some behavior changes
							DoDeathStuff();
							//run the animation
							(gameObject.GetComponent(typeof(animManager)) as animManager).playAnim(deathAnimationName);
							deathSent = true;
						} else {
							if (!(gameObject.GetComponent(typeof(animManager)) as animManager).IsPlaying()){
								Destroy (this.gameObject);}
						}
					} else {
						//do some behavior changes
						DoDeathStuff();
						//die
						Destroy (this.gameObject);
					}
				//unknown damage = just destroy gameobject
				} else {
					// An unknown damage type spawns no corpse, plays no sound and updates no
					// stats.
					if(debugBehavior)print("aiState_death.UpdateProcess(): unknown death");
					
					DoDeathStuff();
					
					//die
					Destroy (this.gameObject);
				}
			}
		}
	}
	/// <summary>
	/// Only actors made by a spawner lower the spawner's live count, so hand-placed enemies leave
	/// it unchanged.
	/// </summary>
	public virtual void DoDeathStuff() {
		bool a = true; //need a boolean for comparisons. forgive me
		if (a == ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).createdBySpawner && gameController.Get().GetComponent(typeof(enemySpawner))){
			(gameController.Get().GetComponent(typeof(enemySpawner)) as enemySpawner).entityCount-=1; //decrease the count on enemySpawner
		}
		
		//disable collision
		if (controller){
			controller.DisableHitCollisions();
		  	controller.CanBeTeleported = false;
		}
	}
	public override void OnExitState() {
		base.OnExitState();
		if(debugBehavior)print("aiState_death.OnExitState()");
	}
	public override void OnEnterState() {
		base.OnEnterState();
		if(debugBehavior)print("aiState_death.OnEnterState()");
	}
}
