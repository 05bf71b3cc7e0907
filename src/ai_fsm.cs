/*
 * Moves an enemy between idle, active and dead states. Start clamps the check interval, resolves
 * the component types by name through reflection, and adds the idle and active ai_state
 * components. Update then sends FindTarget to this object once per interval and switches state
 * from the shared ai_target.hasTarget flag. Every frame, Run forwards Process to the current
 * state's component. Entering the dead state stops all of this.
 */
using UnityEngine;
using System;
using System.Reflection;

[System.Serializable]
public class ai_fsm : MonoBehaviour {
	
	
	private depr_states state;
	public depr_states startState = depr_states.idle;
	
	private float accumulator;
	public float timeBetweenTargetChecks = 1;
	
	public bool debugBehavior;
	
	/// <summary>
	/// Type names are resolved with Assembly.GetType, which needs the full type name; these classes
	/// have no namespace, so the plain class name matches.
	/// </summary>
	public string searchTypeName = "ai_targetDistance";
	private ai_target search;
	private Type searchType;
	private string searchMsg = "FindTarget";
	
	
	public string actTypeName = "ai_state";
	private ai_state actState;
	private Type actType;
	private string actMsg = "Process";
	
	
	public string idleTypeName = "ai_state";
	private ai_state idleState;
	private Type idleType;
	private string idleMsg = "Process";
	
	
	public string actAnim = "Zombie1_Walk";
	public string idleAnim = "Zombie1_Idle";
	public string deathAnim = "Zombie1_Die";
	
		
	public virtual void Start () {
		
		state = startState;
		
		
		//timeBetweenTargetChecks cannot be lower than 0.01 or greater than 1 second.
		if (timeBetweenTargetChecks <= 0.01f) { 
			// Example: a setting of 0 becomes 0.01 and 5 becomes 1; values in between are kept.
			timeBetweenTargetChecks = 0.01f;
		}
		
		else if (timeBetweenTargetChecks >= 1f) {
			timeBetweenTargetChecks = 1f;
		}
		
		
		//FIND SEARCH TYPE
		searchType = Assembly.GetExecutingAssembly().GetType(searchTypeName);
		search = gameObject.GetComponent(searchType) as ai_target;
		
		
		//FIND ACTIVE TYPE, ADD, & MARCH
		actType = Assembly.GetExecutingAssembly().GetType(actTypeName);
		// AddComponent creates fresh components, so their fields start at defaults and isActive
		// stays false until the switch below or SetState turns one on.
		actState = gameObject.AddComponent(actType) as ai_state;
		
		
		//FIND IDLE TYPE, ADD, & MARCH
		idleType = Assembly.GetExecutingAssembly().GetType(idleTypeName);
		idleState = gameObject.AddComponent(idleType) as ai_state;
		
		
		// A startState of dead turns on neither component.
		switch (state) {
			
			case depr_states.idle:
				idleState.SetActive(true);
				break;
			
			case depr_states.active:
				actState.SetActive(true);
				break;
			
		}
		
	}
	
	public virtual void Update() {
		
		bool test = true;
		
		if (this.state != depr_states.dead) {
			accumulator += Time.deltaTime;
			if (accumulator > timeBetweenTargetChecks) {
				
				// SendMessage runs FindTarget on each component of this object that has it,
				// synchronously, so the static hasTarget read next holds the result of this
				// object's own search.
				this.SendMessage(searchMsg);
				
				if (ai_target.hasTarget == test) {
					// SetState runs after every check, not only when the state changes, so the
					// cross-fade to the matching animation is requested again each interval.
					SetState(depr_states.active);
				} 
				
				else if (ai_target.hasTarget == false) {
					SetState(depr_states.idle);
				}
				
				else {
					print("BUG: ai_fsm.Update(): search.hasTarget is NULL");
				}
				
				// Resetting to 0 drops any time beyond the interval, so each gap between checks is
				// at least one frame longer than the interval.
				accumulator = 0;
				
			}
			// Run is called on every frame, not only on check frames, so the current state's
			// Process is driven at frame rate.
			Run();
		}
	}
	
	public virtual void Run() {
		switch (state) {
			case depr_states.idle:
				
				if (debugBehavior) { 
					print("ai_fsm.Run(): run idle state");
				}
				
				idleState.SendMessage(idleMsg);
				break;
			
			case depr_states.active:
				
				if (debugBehavior ) { 
					print("ai_fsm.Run(): run active state");
				}
				
				actState.SendMessage(actMsg);
				break;
			
			default:
				
				print("BUG: ai_fsm.Run(): no state specified");
				break;
		}
	}
	
	public virtual void SetState(depr_states newstate) {
		switch (newstate) {
			
			case depr_states.idle:
				
				if (debugBehavior) {
					print("ai_fsm.SetState(): set idle state");
				}
				
				state = newstate;
				idleState.SetActive(true);
				actState.SetActive(false);
				
				//Play Idle Anim
				if (GetComponent(typeof(animManager))) {
					((animManager)GetComponent(typeof(animManager))).crossAnim(idleAnim);
				}
				break;
			
			case depr_states.active:
				
				if (debugBehavior ) {
					print("ai_fsm.SetState(): set active state");
				}
				
				state = newstate;
				idleState.SetActive(false);
				actState.SetActive(true);
				
				//Play Active Anim
				if (GetComponent(typeof(animManager))) {
					((animManager)GetComponent(typeof(animManager))).crossAnim(actAnim);
				}
				break;
			
			case depr_states.dead:
				
				if (debugBehavior ) {
					print("ai_fsm.SetState(): set dead state");
				}
				
				// Dead turns off both state components and plays the death animation without a
				// cross-fade; after this Update does nothing more for this object.
				state = newstate;
				idleState.SetActive(false);
				actState.SetActive(false);
				
				//Play Death Anim
				if (GetComponent(typeof(animManager))) {
					((animManager)GetComponent(typeof(animManager))).playAnim(deathAnim);
				}
				break;
			
			default:
				print("BUG: ai_fsm.SetState(): no state specified");
				break;
		}
		
	}

	/// <summary>
	/// In the debug output the dead state is reported as unknown.
	/// </summary>
	public virtual depr_states GetState()
	{
		if (debugBehavior) {
			string sState = null;
			
			if (state == depr_states.idle) {
				sState = "idle";
			}
			
			else if (state == depr_states.active) {
				sState = "active";
			}
			
			else {
				sState = "unknown";
			}
			print("ai_fsm.GetState(): " + sState);
		}
		return state;
	}
	
	public virtual void KillAI() {
		SetState(depr_states.dead);
	}
}
