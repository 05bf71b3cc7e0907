/*
 * Runs a boss's death as a state: it plays a death animation, drops a corpse that matches the kind
 * of damage that killed it, and when the animation ends replaces the boss with its next form. Each
 * active update calls Death, which needs an animManager on the object. The first call runs
 * StartDying and then OnDying; later calls wait for IsPlaying to go false and then run
 * FinishDying. The deathSent, spawn and done flags stop each step from repeating.
 */
using UnityEngine;

[System.Serializable]public class aiState_deathBoss_zombie_edison : aiState_base
{
	
	protected damType deathmode = damType.none;
	protected string deathAnimationName;
	
	protected GameObject corpsePrefab;
	protected GameObject shockCorpsePrefab;
	protected GameObject fireCorpsePrefab;
	protected GameObject zombieCorpsePrefab;
	protected GameObject nextFormPrefab;
	
	protected GameObject spawn;
	protected Vector3 spawnPoint;
	
	protected bool disposeActor = false;
	
	private bool deathSent = false;
	private bool deathStart = false;
	private bool done = false;
	
	
	public override void InitializeProcess ()
	{
		if(debugBehavior)
		{
			print("aiState_deathBoss_zombie_edison.InitializeProcess()");
		}
		
		// Settings are copied from an aiState_deathBoss_zombie_edisonProp on the same object.
		// Without one, only the debug flag, animation name and disposeActor are reset, so the
		// corpse prefabs and nextFormPrefab are not assigned here.
		if(this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp)))
		{
			debugBehavior = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).debugBehavior;
			deathAnimationName = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).deathAnimationName;
			corpsePrefab = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).corpsePrefab;
			fireCorpsePrefab = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).fireCorpsePrefab;
			shockCorpsePrefab = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).shockCorpsePrefab;
			zombieCorpsePrefab = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).zombieCorpsePrefab;
			disposeActor = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).disposeActor;
			nextFormPrefab = ((aiState_deathBoss_zombie_edisonProp)this.gameObject.GetComponent(typeof(aiState_deathBoss_zombie_edisonProp))).nextFormPrefab;
		}
		else
		{
			debugBehavior = false;
			deathAnimationName = string.Empty;
			disposeActor = false;
		}
		
		// StartDying dereferences controller, so it has to be found here before the first death
		// update.
		controller = (ai_controller)this.gameObject.GetComponent(typeof(ai_controller));
	}
	
	public override void UpdateProcess ()
	{
		if(isActive)
		{	
			Death();
		}
	}
	
	public virtual void Death ()
	{
		// Without an animManager the whole death sequence is skipped, because the end of the
		// animation is what triggers FinishDying.
		if(this.gameObject.GetComponent(typeof(animManager)))
		{
			// StartDying starts the death animation before IsPlaying is ever checked, so the
			// following frames wait for that animation instead of finishing at once.
			if(!deathSent)
			{
				StartDying();
				deathSent = true;
				OnDying(); //this spawns the corpse
			}
			else if(!((animManager)this.gameObject.GetComponent(typeof(animManager))).IsPlaying())
			{	
				FinishDying(); // this will wait until the animation is over to destroy the object
			}
		}
	}
	
	public virtual void OnDying ()
	{
		bool bySpawner = true;


		if(debugBehavior)
		{
			print("aiState_death.OnDying()");
		}
		
		// The spawner's entityCount drops only for actors flagged createdBySpawner, and only when
		// the gameController object carries an enemySpawner; deathSent limits this to one
		// decrement per death.
		if(this.gameObject.GetComponent(typeof(ai_controller)))
		{
			// decrement the counter in the spawner
			
			if(((ai_controller)gameObject.GetComponent(typeof(ai_controller))).createdBySpawner == bySpawner && gameController.Get().GetComponent(typeof(enemySpawner)))
			{
				((enemySpawner)gameController.Get().GetComponent(typeof(enemySpawner))).entityCount--;
			}
			
			spawnPoint = this.gameObject.transform.position;
			
			// The corpse choice reads the class-level ai_controller.deathmode, not this class's
			// own deathmode field. Physical, zombie, shock and fire each pick a prefab and play
			// the death sound; any other value spawns nothing and plays no sound.
			switch (ai_controller.deathmode)
			{
				
			case damType.physical:
				if(debugBehavior)
				{
					print("aiState_death.UpdateProcess(): physical death");
				}
					
				// The spawn check allows at most one corpse; a missing prefab skips the spawn but
				// the sound still plays.
				if(!spawn)
				{
					if(corpsePrefab)
					{	
						spawn = (GameObject) GameObject.Instantiate(corpsePrefab, spawnPoint, Quaternion.identity);
					}
				}
					
				((aiSounds)this.gameObject.GetComponent(typeof(aiSounds))).PlayDeath();
					
				break;
				
			case damType.zombie:
				if(debugBehavior)
				{
					print("aiState_death.UpdateProcess(): zombie death");
				}
					
				if(!spawn)
				{
					if(zombieCorpsePrefab)
					{	
						spawn = (GameObject) GameObject.Instantiate(zombieCorpsePrefab, spawnPoint, Quaternion.identity);
					}
				}
				
				((aiSounds)this.gameObject.GetComponent(typeof(aiSounds))).PlayDeath();
					
				break;
								
			case damType.shock:
				if(debugBehavior)
				{
					print("aiState_death.UpdateProcess(): shock death");
				}
					
				if(!spawn)
				{
					if(shockCorpsePrefab)
					{	
						spawn = (GameObject) GameObject.Instantiate(shockCorpsePrefab, spawnPoint, Quaternion.identity);
					}
				}	
				
				((aiSounds)this.gameObject.GetComponent(typeof(aiSounds))).PlayDeath();
				
				break;
				
			case damType.fire:
				if(debugBehavior)
				{
					print("aiState_death.UpdateProcess(): fire death");
				}
					
				if(!spawn)
				{
					if(fireCorpsePrefab)
					{	
						spawn = (GameObject) GameObject.Instantiate(fireCorpsePrefab, spawnPoint, Quaternion.identity);
					}
				}	
					
				((aiSounds)this.gameObject.GetComponent(typeof(aiSounds))).PlayDeath();
				
				break;
				
			default:
				
				if(debugBehavior)
				{
					print("aiState_death.UpdateProcess(): unknown death");
				}
					
				break;
			}
		}

	}
	
	
	public virtual void StartDying ()
	{
		if(debugBehavior)
		{
			print("aiState_death.StartDying()");
		}
		
		//turn off colliders
		
		if(!controller)
		{
			print ("controller not found");
		}
		
		((animManager)this.gameObject.GetComponent(typeof(animManager))).playAnim (deathAnimationName);
		// Hit collisions turn off as the animation starts, and teleporting is blocked for the rest
		// of the death.
		controller.DisableHitCollisions ();
		controller.CanBeTeleported = false;
	}
	
	public virtual void FinishDying ()
	{
		if(debugBehavior)
		{
			print("aiState_death.FinishDying()");
		}
		
		// With no nextFormPrefab the object is never destroyed, and this message prints on every
		// later update once the animation has stopped.
		if(!nextFormPrefab)
		{
			print ("nextFormPrefab invalid");
		}
		else
		{
			// Destroy takes effect at the end of the frame, so done stops a repeat call in the
			// meantime from spawning a second next form.
			if(!done)
			{
				GameObject spawnedEnt = (GameObject) GameObject.Instantiate(nextFormPrefab, this.gameObject.transform.position, this.gameObject.transform.rotation);
				
				gameController.Get().bossTarget = spawnedEnt; //copies target into gameController, which is persistent
				done = true;
				GameObject.Destroy(this.gameObject);
			}
			else
			{
				GameObject.Destroy(this.gameObject);
			}
		}
		
	}
	
	public override void OnExitState ()
	{
		base.OnExitState ();
		
		if(debugBehavior)
		{
			print("aiState_death.OnExitState()");
		}
	}
	
	public override void OnEnterState ()
	{
		base.OnEnterState ();
		
		if(debugBehavior)
		{
			print("aiState_death.OnEnterState()");
		}
	}

}
