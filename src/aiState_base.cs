using UnityEngine;


[System.Serializable]
public class aiState_base : MonoBehaviour {
	//-------------------------------------------------------\\
	// AI BASE PROPERTIES

	// Turn ON to enable PRINT debugging on this instance
	protected bool debugBehavior = false;
	
	// default animation name for this state
	protected string defaultAnimationName;
	
	// has this state been activated
	public bool isActive = false;

	// has this state been initialized
	public bool initialized = false;
	
	// AI Extended Properties
	// move left on enter
	protected bool moveLeft = false;
	// chase target, if found, during update
	protected bool chaseTarget = false;
	
	// AI TARGET
	public UnityEngine.GameObject target;
	
	// cached target distance
	public float targetDistance = 0;

	public ai_controller controller;
	
	//-------------------------------------------------------\\
	// AI BASE METHODS
	
	// perform state update
	public virtual void  Process (){
		// Does nothing while inactive, so initialization is deferred until the first processed
		// frame after Enable.
		if (isActive) {
			// run initialized methods
			if (!initialized) {
				InitializeProcess();
				// Set after InitializeProcess, so a subclass override runs once per activation;
				// Disable clears it to rerun on re-enable.
				initialized = true;
			}
			
			// if this AI has an ai_controller attached, set state values here
			if (gameObject.GetComponent(typeof(ai_controller))) {
				// cast target to a basic GameObject
				if (target != ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).target && ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).target) target = ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).target;
				// cast distance from controller
				if (targetDistance != ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).targetDistance && ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).targetDistance != 0) targetDistance = ((ai_controller)gameObject.GetComponent(typeof(ai_controller))).targetDistance;
			}
		
			// perform process
			UpdateProcess();	
		}
	}
	
	// called when this state is first pushed in the stack and initialized
	public virtual void  InitializeProcess (){
		//if debugging is true, print description to the console
		if (debugBehavior) print("aiState_base.InitializeProcess()");
		
		// set local properties from attached aiState_baseProp component
		if (gameObject.GetComponent(typeof(aiState_baseProp))) {
			// Props are copied only at initialization; edits to aiState_baseProp take effect after
			// the next Disable and Enable.
			debugBehavior = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).debugBehavior;
			defaultAnimationName = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).defaultAnimationName;
			moveLeft = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).moveLeft;
			chaseTarget = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).chaseTarget;
			controller = ((aiState_baseProp)gameObject.GetComponent(typeof(aiState_baseProp))).controller;
		}
		else {
			// Without a props component the controller field keeps whatever it already held.
			debugBehavior = false;
			moveLeft = false;
			chaseTarget = false;
			defaultAnimationName = "";
		}
	
		if (gameObject.GetComponent(typeof(animManager))) ((animManager)gameObject.GetComponent(typeof(animManager))).playAnim(defaultAnimationName);
		// SetDirection always faces while the state initializes, so the animManager is turned to
		// moveLeft as copied from props.
		SetDirection(moveLeft);
	}
	
	// state update
	public virtual void  UpdateProcess (){
	}
	
	public virtual void  OnExitState (){
		//if debugging is true, print description to the console
		if (debugBehavior) print("aiState_base.OnExitState()");

        
	}
	public virtual void  OnEnterState (){
		//if debugging is true, print description to the console
		if (debugBehavior) print("aiState_base.OnEnterState()");
		

	}

	
	// Activates this state
	public virtual void  SetActive ( bool  active  ){
		// The else branches are unreachable for a bool; only TRUE or FALSE is ever printed.
		if (debugBehavior) {
			string activeText = "";

			if (active) activeText = "TRUE";
			else if (!active) activeText = "FALSE";
			else activeText = "NULL";

			print("aiState_base.SetActive():  "+ activeText);
		}
		
		if (active != isActive) isActive = active;
	}
	
	public virtual void  Enable (){
		if (debugBehavior) print("aiState_base.Enable()");
		
		SetActive(true);
	}
	
	public virtual void  Disable (){
		if (debugBehavior) print("aiState_base.Disable()");

		initialized = false;
		SetActive(false);
	}
	
	// set direction of this character
	public virtual void  SetDirection ( bool  isLeft  ){
		// Faces and rechecks the animManager when the direction changes or while the state
		// initializes (its moveLeft is copied from props first); other repeated calls do nothing.
		if (moveLeft != isLeft || !initialized) {
			moveLeft = isLeft;
			
			// if this aiState has an animManager attached, set direction Default faces right)
			if (gameObject.GetComponent(typeof(animManager))) {
				if (moveLeft) ((animManager)gameObject.GetComponent(typeof(animManager))).face(animManager.left); else ((animManager)gameObject.GetComponent(typeof(animManager))).face(animManager.right);
				((animManager)gameObject.GetComponent(typeof(animManager))).CheckFace();
			}
		}
	}
	
	// returns direction state
	public virtual bool  GetDirection (){
		return moveLeft;
	}

	// sets face directtion based upon target location
	public virtual void  ChaseTarget (){
		var isLeft  = true;	// we are moving left
		
		if (!target) return;
	
		if (chaseTarget) {
			// simulated moonwalk
			// if our enemy is on our right side and we are already facing left(we are going the wrong direction)
			if (isLeft == GetDirection()) {
				// The one-unit margin keeps a left-facing character facing left until the target
				// is more than one unit to its left, avoiding flip jitter when they overlap.
				if (gameObject.transform.position.x > target.transform.position.x + 1) {
					//reset our character pivot back to face right
					if (gameObject.transform.localScale.x == 1) {
						if (debugBehavior) print("aiState_base.ChaseTarget(): moonwalking left");
						var scale  = gameObject.transform.localScale;
						scale.x = -1;
						gameObject.transform.localScale = scale;
					}	
				}
				else  {
					// flip direction
					if (debugBehavior) print("aiState_base.ChaseTarget(): face right");
					SetDirection(false);
				}
			}
			else  {
				// No margin on this side: facing right holds only while the target is strictly to
				// the right.
				if (gameObject.transform.position.x < target.transform.position.x) {
					//reset our character pivot back to face left
					if (gameObject.transform.localScale.x == -1) {
						if (debugBehavior) print("aiState_base.ChaseTarget(): moonwalking right");
						var scale = gameObject.transform.localScale;
						scale.x = 1;
						gameObject.transform.localScale = scale;
					}	
				}
				else  {
					// flip direction
					if (debugBehavior) print("aiState_base.ChaseTarget(): face left");
					SetDirection(true);
				}
			}
		}
	}
}
