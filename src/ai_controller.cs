/*
 * Runs an enemy AI as a state machine with five states: idle, active, spawn, dead and zap. Each
 * state is handled by an aiState_base component that is added to the same GameObject at runtime,
 * found by looking up its type name through reflection. Awake hides the collider and skeleton, and
 * the first Update calls Initialize. Initialize creates the state components, enters startState
 * once and starts the CoroutineStart loop. Each tick, CoroutineUpdate copies the target from
 * targetCollider, switches between idle and active, works out the direction to the target, and Run
 * sends the current state's message. The static act and deathmode fields are shared by every
 * instance, and ai_hideOffCam reads act.
 */
using UnityEngine;
using System;

[System.Serializable]
public class ai_controller : MonoBehaviour{
	
	/// <summary>
	/// When false, Initialize calls Disable, which clears switched and the shared act flag and
	/// turns off the target trigger.
	/// </summary>
	public bool startActive = true; // state if ai should start at scene start
	public bool debugBehavior = false;

	// state runtime initializer
	private bool initialized;
	
	// ais can be eneded to run at a maximum of this number of times per second (a value of 1 sets ai to run only 1 time a second)
	public int coroutineUpdatesPerSecond = 1;
	/// <summary>
	/// Seconds between loop ticks, computed once in Initialize and clamped to 0.01..1. For example,
	/// 4 updates per second gives 0.25. A value of 0 gives 1.0f/0 = Infinity, which is clamped to
	/// 1.0. A negative value is clamped to 0.01. Because the delay is only computed while it is
	/// zero, a later Initialize keeps the first result.
	/// </summary>
	private float coroutineDelay;
	
	// behavior trigger
	public aiTarget_trigger targetCollider; // ai's target trigger
	public GameObject target; // ai's target
	/// <summary>
	/// Copied from targetCollider.activeTargetDistance on each tick while target updating is on,
	/// and reset to 0 by ClearTargets.
	/// </summary>
	public float targetDistance = 0; // ai's target distance
	
	// behavior states
	public states state;
	/// <summary>
	/// Entered only by the first Initialize, while prime is still false.
	/// </summary>
	public states startState = states.spawn;

	// idle states, action, spawn and death behaviors	
	public bool noAttack;
	/// <summary>
	/// Each *TypeName must be a full type name in the executing assembly for a class derived from
	/// aiState_base. Each *Msg names the method that Run reaches through SendMessage on every tick.
	/// </summary>
	public string actTypeName = "aiState_base";
	private aiState_base actState;
	private Type actType;
	private string actMsg = "Process";
	
	/// <summary>
	/// With canBeSwitched set, the loop ticks only while switched is false if switchDisables is
	/// true, and only while switched is true otherwise. Enable sets switched to true and Disable
	/// sets it to false.
	/// </summary>
	public bool canBeSwitched;
	public bool switched;
	public bool switchDisables = true;
	
	public string idleTypeName = "aiState_base";
	private aiState_base idleState;
	private Type idleType;
	private string idleMsg = "Process";
	
	public string deathTypeName = "aiState_death";
	private aiState_base deathState;
	private Type deathType;
	private string deathMsg = "Process";
	[System.NonSerialized] //hide from Inspector
	static public damType deathmode = damType.none; // for setting differing explosions on death
	
	private aiState_base zapState;
	public string zapTypeName = "aiState_zapped";
	private Type zapType;
	private string zapMsg = "Process";
	
	public string spawnTypeName = "aiState_spawn";
	private aiState_base spawnState;
	private Type spawnType;
	private string spawnMsg = "Process";

	//gobal act variable
	[System.NonSerialized] //hide from Inspector
	static public bool act;
	/// <summary>
	/// Set on entering dead so ticks stop copying the target and stop switching between idle and
	/// active. Only ClearTargets sets it back to false.
	/// </summary>
	[System.NonSerialized] //hide from Inspector
	private bool stopUpdatingTarget;
	
	//spawner/creator
	[System.NonSerialized] //hide from Inspector
	public bool createdBySpawner = false;
	
	// state prime
	private bool prime;
	
	// collision prefab access
	public EnemyCollision enemyCollision;
	public WeaponCollider[] weaponColliders;
	
	//iTeleportable
	public bool CanBeTeleported = false;
	public bool TeleportAllowed = true;
	
	//level up offsets
	public int targetHorizontal;
	/// <summary>
	/// Sign of the target's offset on each axis (-1, 0 or 1), recomputed on every tick. Both are 0
	/// when there is no target.
	/// </summary>
	public int targetVertical;
	
	//deathsource
	public GameObject deathsrc;
	
	//running flag
	public bool running;
	
	//// classes
	public virtual void Awake(){
		// The collider and skeleton renderer stay hidden until Initialize. Initialize re-enables
		// the collider only for idle or active starts, and shows the skeleton for every start.
		if(gameObject.collider) {
			gameObject.collider.enabled = false;
		}

		if(gameObject.GetComponent(typeof(animManager)) != null) {
			if(((animManager)gameObject.GetComponent(typeof(animManager))).skeleton != null) {
				((animManager)gameObject.GetComponent(typeof(animManager))).skeleton.renderer.enabled = false;
			}
			else {
				print("ai_controller.Awake(): skeleton not found on gameObject.animManager, could not hide");
			}
		}
		else {
			print("ai_controller.Awake(): animManager not found on gameObject, could not hide");
		}
	}

	//initialize
	public virtual void Initialize(){
		if(debugBehavior) {print("ai_controller.Initialize(): initializing ai");}
		
		// check if componenets are estabishied
		if (!targetCollider) {
			print("error: ai_controller.Start():  no targetCollider found. AI not created.");
			// Destroy takes effect after the current frame, so the rest of Initialize still runs
			// on this object.
			Destroy(gameObject);
		}
		
		// start inactive ais
		if(!(startActive)) {Disable();}
		
		// check coroutine delay
		if(coroutineDelay == 0) {
			// Example: 20 updates per second gives 0.05 seconds, and 200 gives 0.005, which the
			// check below raises to 0.01.
			coroutineDelay = 1.0f / coroutineUpdatesPerSecond;
		}
		// safeties for coroutine delay
		if(coroutineDelay < 0.01f) {
			coroutineDelay = 0.01f;
		}
		else if(coroutineDelay > 1.0f) {
			coroutineDelay = 1.0f;
		}
		
		// initialize death state
		if(!(string.IsNullOrEmpty(deathTypeName))){
			// Each state block follows the same pattern. If the component does not exist yet, the
			// type is resolved, added and left disabled until SetState enables it. A failure only
			// logs, and a null state is skipped by the null checks everywhere else.
			if(!deathState) {
				deathType = System.Reflection.Assembly.GetExecutingAssembly().GetType(deathTypeName);
				if(deathType != null) {
					deathState = gameObject.AddComponent(deathType) as aiState_base;
				}
				else {
					print("BUG: ai_controller.Initialize(): no death state type found");
				}
				if(!deathState) {
					print("BUG: ai_controller.Initialize(): no death state created");
				}
				else {
					deathState.Disable();
				}
			}
		}
		else {
			print("BUG: ai_controller.Initialize(): no death state name was provided");
		}
		// initialize spawn state
		if(!(string.IsNullOrEmpty(spawnTypeName))){
			if(!spawnState) {
				spawnType = System.Reflection.Assembly.GetExecutingAssembly().GetType(spawnTypeName);
				if(spawnType != null) {
					spawnState = gameObject.AddComponent(spawnType) as aiState_base;
				}
				else {
					print("BUG: ai_controller.Initialize(): no spawn state type found");
				}
				if(!spawnState) {
					print("BUG: ai_controller.Initialize(): no spawn state created");
				}
				else {
					spawnState.Disable();
				}
			}
		}
		else {
			print("BUG: ai_controller.Initialize(): no spawn state name was provided");
		}
		// initialize idle state
		if(!(string.IsNullOrEmpty(idleTypeName))){
			if(!idleState) {
				idleType = System.Reflection.Assembly.GetExecutingAssembly().GetType(idleTypeName);
				if(idleType != null) {
					idleState = gameObject.AddComponent(idleType) as aiState_base;
				}
				else {
					print("BUG: ai_controller.Initialize(): no idle state type found");
				}
				if(!idleState) {
					print("BUG: ai_controller.Initialize(): no idle state created");
				}
				else {
					idleState.Disable();
				}
			}
		}
		else {
			print("BUG: ai_controller.Initialize(): no idle state name was provided");
		}
		// initialize action state
		if(!(string.IsNullOrEmpty(actTypeName))) {
			if(!actState) {
				actType = System.Reflection.Assembly.GetExecutingAssembly().GetType(actTypeName);
				if(actType != null) {
					actState = gameObject.AddComponent(actType) as aiState_base;
				}
				else {
					print("BUG: ai_controller.Initialize(): no action state type found");
				}
				if(!actState) {
					print("BUG: ai_controller.Initialize(): no action state created");
					// Unlike the other blocks, a failed action state ends Initialize here. The zap
					// state is then not created, startState is not entered and the loop is not
					// started.
					return;
					}
				actState.Disable();
			}
		}
		else {
			print("BUG: ai_controller.Initialize(): no action state name was provided");
		}
		// initialize zapped state
		if(!(string.IsNullOrEmpty(zapTypeName))){
			if(!zapState) {
				zapType = System.Reflection.Assembly.GetExecutingAssembly().GetType(zapTypeName);
				if(zapType != null) {
					zapState = gameObject.AddComponent(zapType) as aiState_base;
				}
				else {
					print("BUG: ai_controller.Initialize(): no zap state type found");
				}
				if(!zapState) {
					print("BUG: ai_controller.Initialize(): no zap state created");
				}
				else {
					zapState.Disable();
				}
			}
		}
		else {
			print("BUG: ai_controller.Initialize(): no zap state name was provided");
		}
		
		//check for prime
		if(!prime) {
			switch(startState) {
			case states.idle:
				if(debugBehavior) {print("ai_controller.Initialize(): initializing ai as idle");}
				
				if(gameObject.collider) {
					gameObject.collider.enabled = true;
				}
				
				SetState(states.idle);
				break;
			case states.active:
				if(debugBehavior) {print("ai_controller.Initialize(): initializing ai as active");}
				
				if(gameObject.collider) {
					gameObject.collider.enabled = true;
				}
				
				SetState(states.active);
				break;
			case states.dead:
				if(debugBehavior) {print("ai_controller.Initialize(): initializing ai as dead");}
				SetState(states.dead);
				break;
			case states.spawn:
				if(debugBehavior) {print("ai_controller.Initialize(): initializing ai as spawn");}
				SetState(states.spawn);
				break;
			case states.zap:
				if(debugBehavior) {print("ai_controller.Initialize(): initializing ai as spawn");}
				SetState(states.zap);
				break;
			// An unrecognised startState leaves state unchanged, but the loop below still starts.
			default:
				if(debugBehavior) {print("ai_controller.Initialize(): initializing ai as unknown, ai will not start");}
				break;
			}
			
			if(gameObject.GetComponent(typeof(animManager)) != null) {
				if(((animManager)gameObject.GetComponent(typeof(animManager))).skeleton != null) {
					((animManager)gameObject.GetComponent(typeof(animManager))).skeleton.renderer.enabled = true;
				}
			}
			
			// set prime state so initializer doesn't run again
			prime = true;
		}
		
		// start main behavior
		StartCoroutine(CoroutineStart());
	}
	
	public virtual void Update(){
			// Initialization is deferred to the first Update. HideAI clears the flag, so it runs
			// again after the object is reactivated.
			if(!initialized) {
				if(debugBehavior) {print("ai_controller.Update(): first run detected");}
				Initialize();
				initialized = true;
			}
	}
	
	public virtual System.Collections.IEnumerator CoroutineStart() {
		
		if(debugBehavior) {print("ai_controller.CoroutineStart(): starting ai processing");}
		
		running = true;
		// Deactivating the GameObject stops this coroutine. Initialize starts a fresh one when it
		// reruns.
		while(running) {
			
			if(canBeSwitched) {
				if(switchDisables) {
					if(!switched) {
						CoroutineUpdate();
						
						if(!act) {
							// act is static, so any AI that completes a tick sets it for all
							// instances.
							act = true;
						}
					}
				}
				else {
					if(switched) {
						CoroutineUpdate();
						
						if(!act) {
							act = true;
						}
					}
				}
			}
			else {
				CoroutineUpdate();
						
				if(!act) {
					act = true;
				}
			}
			
			// Only the ticks run at coroutineDelay intervals. Update itself still runs every
			// frame.
			yield return new WaitForSeconds(coroutineDelay);
		}
		
		yield return null; //required after bug fix for yield in while loop
	}

	public virtual void CoroutineUpdate() {
		
		//run target updater
		if(!stopUpdatingTarget) {
			if(targetCollider) {
				if(target != targetCollider.activeTarget) {
					target = targetCollider.activeTarget;
				}
				
				if(targetDistance != targetCollider.activeTargetDistance) {
					targetDistance = targetCollider.activeTargetDistance;
				}
			}
			
			// With a target, the AI moves to active; without one, it moves to idle. Neither change
			// is made while in dead, zap or spawn, so a tick never leaves those states.
			if(target) {
				if(state != states.active && state != states.dead && state != states.zap && state != states.spawn) {
					SetState(states.active);
				}
			}
			else if(!target) {
				if(state != states.idle && state != states.dead && state != states.zap && state != states.spawn) {
					SetState(states.idle);
				}
			}
			else {
				print("BUG: ai_controller.CoroutineUpdate(): target is NULL");
			}
		}
		
		// update target guides
		if(target) {
			// Example: target at x=3 and this object at x=5 gives -1. Equal coordinates give 0.
			if(target.transform.position.x < gameObject.transform.position.x) {
				targetHorizontal = -1;
			}
			else if(target.transform.position.x > gameObject.transform.position.x) {
				targetHorizontal = 1;
			}
			else {
				targetHorizontal = 0;
			}
			
			if(target.transform.position.y < gameObject.transform.position.y) {
				targetVertical = -1;
			}
			else if(target.transform.position.y > gameObject.transform.position.y) {
				targetVertical = 1;
			}
			else {
				targetVertical = 0;
			}
		}
		else {
			targetVertical = 0;
			targetHorizontal = 0;
		}
		
		// continue
		Run();
	}

	/// <summary>
	/// Idle and active also play their aiSounds clips on every tick when that component exists.
	/// Each case sends its state's message only if the component was created.
	/// </summary>
	public virtual void Run() {
		// process state
		switch(state) {
		case states.idle:
			// run idle state
			if(gameObject.GetComponent(typeof(aiSounds)) != null) {
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayIdle();
			}
			
			if(idleState) {
				idleState.SendMessage(idleMsg);
			}
			break;
		case states.active:
			// run active state
			if(gameObject.GetComponent(typeof(aiSounds)) != null) {
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayActive();
			}
			
			if(actState) {
				actState.SendMessage(actMsg);
			}
			break;
		case states.spawn:
			// run spawn state
			if(spawnState) {
				spawnState.SendMessage(spawnMsg);
			}
			break;
		case states.dead:
			// run death state
			if(deathState) {
				deathState.SendMessage(deathMsg);
			}
			
			// Dying turns the ai off.
			Disable();
			break;
		case states.zap:
			// run flush state
			if(zapState) {
				zapState.SendMessage(zapMsg);
			}
			break;
		default:
			// no state passed so stay the same
			print("BUG: ai_controller.Run(): no state specified");
			break;
		}
	}
	
	/// <summary>
	/// Always runs the exit hook of the current state before entering newstate, even when both are
	/// the same, so re-setting a state runs its exit and enter hooks again.
	/// </summary>
	public virtual void SetState(states newstate) {
		// args: entering state
		
		// process state requested
		switch(state) {
		case states.idle:
			// idle exit
			if(idleState) {
				idleState.OnExitState();
			}
			break;
		case states.active:
			// active exit
			if(gameObject.GetComponent(typeof(aiSounds)) != null) {
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayTargetLost();
			}
			
			if(actState) {
				actState.OnExitState();
			}
			break;
		case states.dead:
			// death exit
			if(deathState) {
				deathState.OnExitState();
			}
			break;
		case states.spawn:
			// spawn exit
			if(spawnState) {
				spawnState.OnExitState();
			}
			break;
		case states.zap:
			// zapped exit
			if(zapState) {
				zapState.OnExitState();
			}
			break;
		default:
			// nothing passed
			print("BUG: ai_controller.SetState(): state not recognized when exit state was sent");
			break;
		}
		
		// switch to new state
		switch(newstate) {
		case states.idle:
			if(debugBehavior) {print("ai_controller.SetState(): set idle state");}
			
			state = newstate;
			
			if(idleState) {
				idleState.OnEnterState();
			}
			
			if(idleState) {
				idleState.Enable();
			}
			if(actState) {
				actState.Disable();
			}
			if(deathState) {
				deathState.Disable();
			}
			if(spawnState) {
				spawnState.Disable();
			}
			if(zapState) {
				zapState.Disable();
			}		
			break;
		case states.active:
			if(debugBehavior) {print("ai_controller.SetState(): set active state");}
			
			// play target found sound
			if(gameObject.GetComponent(typeof(aiSounds)) != null) {
				((aiSounds)gameObject.GetComponent(typeof(aiSounds))).PlayTargetFound();
			}
			
			state = newstate;
			
			// With noAttack, state becomes active but no component is entered or enabled. The
			// components keep the enabled flags they had before this call.
			if(!noAttack) {
				if(actState) {
					actState.OnEnterState();
				}
				
				if(idleState) {
					idleState.Disable();
				}
				if(actState) {
					actState.Enable();
				}
				if(deathState) {
					deathState.Disable();
				}
				if(spawnState) {
					spawnState.Disable();
				}
				if(zapState) {
					zapState.Disable();
				}
			}
			break;
		case states.dead:
			if(debugBehavior) {print("ai_controller.SetState(): set dead state");}
			
			state = newstate;
			
			if(deathState) {
				deathState.OnEnterState();
			}
			
			if(idleState) {
				idleState.Disable();
			}
			if(actState) {
				actState.Disable();
			}
			if(deathState) {
				deathState.Enable();
			}
			if(spawnState) {
				spawnState.Disable();
			}
			if(zapState) {
				zapState.Disable();
			}
			//turn off target system
			stopUpdatingTarget = true;
			break;
		case states.spawn:
			if(debugBehavior) {print("ai_controller.SetState(): set spawn state");}
			
			state = newstate;
			
			if(spawnState) {
				spawnState.OnEnterState();
			}
			
			if(idleState) {
				idleState.Disable();
			}
			if(actState) {
				actState.Disable();
			}
			if(deathState) {
				deathState.Disable();
			}
			if(spawnState) {
				spawnState.Enable();
			}
			if(zapState) {
				zapState.Disable();
			}
			break;
		case states.zap:
			if(debugBehavior) {print("ai_controller.SetState(): set zap state");}
			
			state = newstate;
			
			if(zapState) {
				zapState.OnEnterState();
			}
			
			if(idleState) {
				idleState.Disable();
			}
			if(actState) {
				actState.Disable();
			}
			if(deathState) {
				deathState.Disable();
			}
			if(spawnState) {
				spawnState.Disable();
			}
			if(zapState) {
				zapState.Enable();
			}
			break;
		default:
			//nothing passed
			print("BUG: ai_controller.SetState(): no state specified, no changes to state made");
			break;	
		}
	}
	
	/// <summary>
	/// The debug print only names idle, active and dead; spawn and zap print as unknown.
	/// </summary>
	public virtual states GetState() {
		if(debugBehavior) {
			string stateName = null;
			if(state == states.idle) {stateName = "idle";}
			else if(state == states.active) {stateName = "active";}
			else if(state == states.dead) {stateName = "dead";}
			else {stateName = "unknown";}
			
			print("ai_controller.GetState(): " + stateName);
		}
		return(state);
	}
	
	public virtual aiState_base GetSpawnState() {
		// Returns a real null when the component is missing or destroyed, rather than a destroyed
		// Unity object that only compares equal to null.
		if(!spawnState) {return null;}
		return(spawnState);
	}
	
	public virtual aiState_base GetIdleState() {
		if(!idleState) {return null;}
		return(idleState);
	}
	
	public virtual aiState_base GetActiveState() {
		if(!actState) {return null;}
		return(actState);
	}
	
	public virtual aiState_base GetDeathState() {
		if(!deathState) {return null;}
		return(deathState);
	}
	
	public virtual aiState_base GetZapState() {
		if(!zapState) {return null;}
		return(zapState);
	}
	
	/// <summary>
	/// damType.none keeps the previous static deathmode, which is shared by every AI. The source is
	/// stored in deathsrc before the dead state is entered.
	/// </summary>
	public virtual void KillAI(damType dt, GameObject src) {
		//set deathsource
		if(dt != damType.none) {deathmode = dt;}
		
		//set death source
		if(deathsrc != src) {deathsrc = src;}
		
		// kill ai
		SetState(states.dead);
	}
	
	/// <summary>
	/// act is static, so Enable and Disable change it for every AI, including the check in
	/// ai_hideOffCam.CheckOnscreen.
	/// </summary>
	public virtual void Enable() {
		switched = true;
		act = true;
		if(targetCollider) {
			targetCollider.Enable();
		}
	}
	
	public virtual void Disable() {
		switched = false;
		act = false;
		if(targetCollider) {
			targetCollider.Disable();
		}
	}
	//turns an ai back on
	public virtual void SwitchOn() {
		// Has no effect unless canBeSwitched is set. In that case, switched drives the gate in
		// CoroutineStart.
		if(canBeSwitched) {
			Enable();
		}
	}
		
	//turns an ai off
	public virtual void SwitchOff() {
		if(canBeSwitched) {
			Disable();
		}
	}
	
	/// <summary>
	/// The enemy collider is disabled rather than its object, while each weapon collider's whole
	/// GameObject is deactivated. Null entries in weaponColliders are skipped.
	/// </summary>
	public virtual void DisableHitCollisions() {
		if(enemyCollision) {
			if(enemyCollision.collider.enabled) {
				enemyCollision.collider.enabled = false;
			}
		}
		
		foreach(WeaponCollider w in weaponColliders){
			if(w) {
				if(w.gameObject.activeSelf) {
					w.gameObject.SetActive(false);
				}
			}
		}
	}

	public virtual void EnableHitCollisions() {
		if(enemyCollision) {
			if(!enemyCollision.collider.enabled) {
				enemyCollision.collider.enabled = true;
			}
		}
		
		foreach(WeaponCollider w in weaponColliders){
			if(w) {
				if(!w.gameObject.activeSelf) {
					w.gameObject.SetActive(true);
				}
			}
		}
	}
	
	//is called by level script when creating a clone
	public virtual void HideAI() {
		// Deactivating the object stops the loop. Clearing initialized makes the next Update rerun
		// Initialize, which keeps the existing state components and skips startState because prime
		// is set.
		initialized = false;
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Clears the trigger's targets, re-enables it and resumes target updating. The next tick then
	/// refills target from the trigger.
	/// </summary>
	public virtual void ClearTargets() {
		if(targetCollider) {
			targetCollider.ClearTargets();
			targetCollider.Enable();
		}
		target = null;
		targetDistance = 0;
		stopUpdatingTarget = false;
	}
}
