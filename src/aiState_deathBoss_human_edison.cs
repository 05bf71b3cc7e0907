using UnityEngine;
using System;
using SmoothMoves;

//HANDLES INTERNAL BEHAVIOR
[Serializable]
public class aiState_deathBoss_human_edison : aiState_base {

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
	
	protected bool disposeActor;
	
	private bool deathSent;
	
	private bool deathStart;
	
	//boss specific junk
	private BoneAnimation skeleton;
	private bool crawling;
	protected float crawlSpeed;	//for crawl state
	
	public aiState_deathBoss_human_edison () {
		deathmode = damType.none;
	}
	
	/// <summary>
	/// Fired by SmoothMoves animation user triggers. The tags "startcrawl" and "stopcrawl" in the
	/// death animation decide when the body slides.
	/// </summary>
	public virtual void ProcessUserTrigger(UserTriggerEvent uTE){
		if(debugBehavior)print("aiState_deathBoss_zombie_edison.ProcessUserTrigger(): firing");
		//do some stuff
		if (uTE.tag == "startcrawl"){
			StartCrawl();
		} else if (uTE.tag == "stopcrawl"){
			StopCrawl();
		}
	}
	public virtual void StartCrawl(){
		print ("aiState_deathBoss_zombie_edison.ProcessUserTrigger(): start crawling");
		crawling = true;
	}
	public virtual void StopCrawl(){
		print ("aiState_deathBoss_zombie_edison.ProcessUserTrigger(): stop crawling");
		crawling = false;
	}
	public override void InitializeProcess() {
		if(debugBehavior)print("aiState_death.InitializeProcess()");
		
		
		//hook up to the SMBoneAnimation events, usertriggereventcallback
		if (gameObject.GetComponent(typeof(animManager))){
			// Registering this delegate is what lets the death animation drive crawling. Without a
			// skeleton, crawling never starts.
			skeleton = (gameObject.GetComponent(typeof(animManager)) as animManager).GetSkeleton() as BoneAnimation;
			if (skeleton) skeleton.RegisterUserTriggerDelegate(ProcessUserTrigger);
		}
		
		
		//store death animation name and properties
		if (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp))){
			debugBehavior = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).debugBehavior;
			deathAnimationName = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).deathAnimationName;
			corpsePrefab = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).corpsePrefab;
			fireCorpsePrefab = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).fireCorpsePrefab;
			shockCorpsePrefab = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).shockCorpsePrefab;
			zombieCorpsePrefab = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).zombieCorpsePrefab;
			disposeActor = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).disposeActor;
			crawlSpeed = (gameObject.GetComponent(typeof(aiState_deathBoss_human_edisonProp)) as aiState_deathBoss_human_edisonProp).crawlSpeed;
		}	else {
			debugBehavior = false;
			deathAnimationName = string.Empty;
			disposeActor = false;
			crawlSpeed = 1f;
		}
		
		//hookup to controller
		if (gameObject.GetComponent(typeof(aiState_baseProp)))
			controller = (gameObject.GetComponent(typeof(aiState_baseProp)) as aiState_baseProp).controller;
		
		
	}	
	
	/// <summary>
	/// Death runs on every update whether or not isActive is set. isActive only gates the debug
	/// print.
	/// </summary>
	public override void UpdateProcess() {
		
		//basic crawl instruction
		bool left = true;
		
			
		if (isActive && debugBehavior) {//THIS STATE CAN ALWAYS BE ACTIVATED. ESPECIALLY ACTIONS AND DEATH-TELEPORTS
			print("aiState_death.UpdateProcess()");
			}
	
		
		Death(); //do death stuff, like play animations
		
		//crawl instructions
		if (crawling){
			// Only x is overwritten, so gravity and vertical motion are kept. With crawlSpeed 1,
			// facing true gives +1 on x and facing false gives -1.
			Vector3 vel = gameObject.rigidbody.velocity;
			if (left == GetDirection()){
				vel.x = 1 * crawlSpeed;
			} else if (GetDirection() == false){
				vel.x = -1 * crawlSpeed;
			} else {
				vel.x = 0;
			} 
			gameObject.rigidbody.velocity = vel;
		} 
		
		
	}
	public virtual void Death() {
	
		//Animate the dying
		if (gameObject.GetComponent(typeof(animManager))){
			// On the first pass the animation and collision shutdown come before OnDying, so the
			// corpse and sound follow an actor that can no longer be hit.
			if (!deathSent){
				//do some behavior changes
				//OnDying here sends damage type information for current damages being brought to bear on the controlled actor
				StartDying();
				deathSent = true;
				OnDying();
			} else {
				
				// The level only ends once the death animation has stopped playing.
				if (!(gameObject.GetComponent(typeof(animManager)) as animManager).IsPlaying())	{
					//if the animation for dying has finished, dispose of the actor, or mark the controlled game character as dead
					FinishDying();
					
				}
				
				
				
			}
		
			
		}
	}
	/// <summary>
	/// Called once. It lowers the spawner count for spawned bosses, then spawns a single corpse
	/// matching ai_controller.deathmode at the current position.
	/// </summary>
	public virtual void OnDying() {
		
		//declarations and comparisons
			bool bySpawner = true; //need a boolean for comparisons. forgive me
		
		
		//death effects
		if (gameObject.GetComponent(typeof(ai_controller))){
				if (bySpawner == ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).createdBySpawner && gameController.Get().GetComponent(typeof(enemySpawner))){
					//reduce the count on enemySpawner
					(gameController.Get().GetComponent(typeof(enemySpawner)) as enemySpawner).entityCount-=1; 
				}
				
				
				//store the current position of the actor before bringing the dead bodies forward
				spawnPoint = gameObject.transform.position; //by default the spawn point will be the death position. This is just a safety measure in case someone forgot to set the spawn position on their actor component
			
				//when the ai controller starts to die, it sends a damage type exposing what it will do during dying
				//physical damage = dies as pieces
				if (ai_controller.deathmode == damType.physical){
					if(debugBehavior)print("aiState_death.UpdateProcess(): physical death");
					//spawn corpse if present
					if(!spawn && corpsePrefab)spawn = Instantiate(corpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					(gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath();
					
				//zombie damage = dies as pieces
				} else if (ai_controller.deathmode == damType.zombie){
					if(debugBehavior)print("aiState_death.UpdateProcess(): zombie death");
					//spawn corpse if present
					if(!spawn && zombieCorpsePrefab)spawn =  Instantiate(zombieCorpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					
					(gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath();
				
				//shock damage = die into blue goo
				} else if (ai_controller.deathmode == damType.shock){
					if(debugBehavior)print("aiState_death.UpdateProcess(): shock death");
					//spawn corpse if present
					if(!spawn && shockCorpsePrefab)spawn = Instantiate(shockCorpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					(gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath(); //since the shocked dude is on a whole new prefab, it wont have sounds unless its part of the corpse
					
				//fire damage = burn to death
				} else if (ai_controller.deathmode == damType.fire){
					if(debugBehavior)print("aiState_death.UpdateProcess(): fire death");
					//spawn corpse if present
					if(!spawn && fireCorpsePrefab)spawn = Instantiate(fireCorpsePrefab,spawnPoint,Quaternion.identity) as GameObject;
					
					(gameObject.GetComponent(typeof(aiSounds)) as aiSounds).PlayDeath();
					
				//unknown damage
				} else {
					if(debugBehavior)print("aiState_death.UpdateProcess(): unknown death");
				}
			}
		
		
	}
	
	/// <summary>
	/// Also makes the player invulnerable with no cooldown, so the dying boss cannot hurt them.
	/// This needs gameController.player to carry a healthManager.
	/// </summary>
	public virtual void StartDying(){
		
		//play the death animation 
		(gameObject.GetComponent(typeof(animManager)) as animManager).playAnim(deathAnimationName);
		
		
		//if the controller connected, turn off hit collisions and disallow teleporting to here
		if (controller){
			controller.DisableHitCollisions();
		  	controller.CanBeTeleported = false;
		}
		
		//make the player invulnerable to avoid getting touched by the exploding boss
		healthManager playerHM = (healthManager)gameController.player.GetComponent(typeof(healthManager)); //getting the target's hm
		playerHM.enableInvulnerableToDamage = true;
		playerHM.invulnerableToDamage = true;
		playerHM.invulnerableToDamageCooldown = 0;
	}
	
	/// <summary>
	/// OnGoal ends the level. The boss is then either destroyed or left in place with its
	/// controller stopped.
	/// </summary>
	public virtual void FinishDying(){
		//do any other death stuff that wasnt animation related
			if (gameController.Get()) gameController.Get().OnGoal();
		//dispose of the actor
		if (disposeActor)Destroy(this.gameObject);
		//otherwise set the running variable to false
		else if(gameObject.GetComponent(typeof(ai_controller))){
			(gameObject.GetComponent(typeof(ai_controller)) as ai_controller).running = false;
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
