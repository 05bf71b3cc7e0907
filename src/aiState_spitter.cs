using UnityEngine;
using System.Collections;

[System.Serializable]
/// Attaches to aiState_spitters_GO
/// inherits from aiState_base
public class aiState_spitter : aiState_base {
    // Enum attacks:  the 2 types of attacks we can perform
    [System.Serializable]
    public enum attacks { melee, spit };
    // ===============
    // Exposed Properties
    // ===============
    // moveSpeed:  the speed at whitch we walk around, let the movement manager determine actual walking speed
    protected float moveSpeed;
    // walkAnimationName:  the name of the animation to play when walking/running
    protected string walkAnimationName;
    // attack0AnimationName:  the name of the animation to play when playing attack0 (melee)
    protected string attack0AnimationName;
    // attack1AnimationName:  the name of the animation to play when playing attack1 (spit)
    protected string attack1AnimationName;
    // idleAnimationName:  the name of the animation to play when not attacking or moving
    protected string idleAnimationName;	
    // meleeDistance:  the distance at which we will will start a melee attack
    protected float meleeDistance;
    // meleeMult:  the melee atack multiplier
    protected float meleeMult;
    // spitDistance:  the distance at which we will throw spit
    protected float spitDistance;
    // Prefab for the spit effect
    private GameObject spitEmitter;
    protected GameObject spitPrefab;
    // we need to attach the particle to some object, we will have to go up through the bone hirarchy
    // to find the correct place, it could be any joint on the upper side ( head, chest will do )
    protected string spitJointName;
    private GameObject spitJoint;
    // we want some velocity at which the spit is flung
    protected float spitVelocity;
    // meleeCooldown:  min time period between 2 melee attacks
    protected float meleeCooldown;
    // spitCooldown:  min time period between 2 spit attacks
    protected float spitCooldown;
    // ===============
    // Properties ( Variables)
    // ===============
    // timeAtMelee:  the time that we made our last melee attack
    private float timeAtMelee = 0f;
    // timeAtSpit:  the time that we made our last spit attack
    private float timeAtSpit = 0f;

    // Animator Manger bone-arch skeleton variable, this is how we get info about what the skeleton is doing
    private SmoothMoves.BoneAnimation skeleton;
    // triggerRegistered:  the User Trigger delegate is registered once, not on every activation
    private bool triggerRegistered;

    //=============
    // [Event] SpitUserTrigger( UserTriggerEvent uTE )
    //=============
    //  This user defined function handles the firing of the particle emitter
    public virtual void SpitUserTrigger(SmoothMoves.UserTriggerEvent uTE)
    {
		// if the debug behavior flag is set, log this
		if (debugBehavior) print("aiState_spitter.SpitUserTrigger(): firing");
	    // Records again the time the spit actually leaves the mouth, so the spit cooldown counts
	    // from the animation's user trigger; Attack stamps it first when the spit animation starts.
	    timeAtSpit = Time.time;
        // we need to show the particle emitter for a short amount of time( then destroy it ), we need to use a coroutine!
	    StartCoroutine(SpitTrigger());
	} // end function SpitUserTrigger	
	
    // InitializeProcess():  assigns componets before the update functions run
    // But note, the movement manager really cannot start any movement until all start-updates have been called 
    // ( because movement manager needs the ai's established )
    // However, we want all componets to be initialized before update() starts
    // This not only prevents some Monobehaviour error (which could be dealt with robustly),
    // it also clearly defines the initiaization order (which will in the end be more powerful)
	public override void InitializeProcess() 
	{
		// we have to do the normal initialization ( see aiState_base.cs), as this is a working class
		base.InitializeProcess();
		
		// if the debug behavior flag is set, log this
		if (debugBehavior) print("aiState_spitter.InitializeProcess()");

	   // if there is a property var of this type, use it, otherwise, continue with defaults
        if (GetComponent(typeof(aiState_spitterProp)))
        {
		    // The object save for this aiState
       	 	debugBehavior = ((aiState_spitterProp) GetComponent(typeof(aiState_spitterProp))).debugBehavior;
            // Every setting is copied once at initialization. Changing the property component
            // later has no effect on this state.
            moveSpeed = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).moveSpeed;
            moveLeft = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).moveLeft;
            chaseTarget = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).chaseTarget;
            walkAnimationName = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).walkAnimationName;
			attack0AnimationName = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).attack0AnimationName;
			attack1AnimationName = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).attack1AnimationName;
            idleAnimationName = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).idleAnimationName;
            meleeDistance = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).meleeDistance;
            meleeMult = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).meleeMult;
            spitDistance = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).spitDistance;
            spitPrefab = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).spitPrefab;
            spitJointName = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).spitJointName;
            spitVelocity = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).spitVelocity;
            meleeCooldown = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).meleeCooldown;
            spitCooldown = ((aiState_spitterProp)GetComponent(typeof(aiState_spitterProp))).spitCooldown;
        } // end if ( we found aiState_spitterProp property holder )
        else
        {
		  // falling back to defaults
            debugBehavior = false;
			// Without the property component there is no walk speed (0), no start direction other
			// than right, and no animation names. spitPrefab stays unset, so spitting will only
			// log an error.
			defaultAnimationName = string.Empty;
            moveSpeed = 0f;
            moveLeft = false;
			walkAnimationName = string.Empty;
			attack0AnimationName = string.Empty;
            meleeDistance = 4f;
            meleeMult = 2f;
            spitDistance = 8f;
            spitVelocity = 5f; // some arbitrary default
            // The default bone name matches the one in aiState_spitterProp.
            spitJointName = "Vomit"; // some arbitrary default, hope it's right!
            meleeCooldown = 1f;
            spitCooldown = 1f;
        } // end if .... else ( we found a property and we didn't )
		
		// startup the default animation if we have an anim
        if (GetComponent(typeof(animManager)))
        {
			// get the skeleton from the aniamtion manager and cast it as a bone animation
            skeleton =((animManager) GetComponent(typeof(animManager))).GetSkeleton() as SmoothMoves.BoneAnimation;
			
			// if we got a skeleton
            if (skeleton)
            {
                // Register to recieve User Trigger delegate events
                if (!triggerRegistered) { skeleton.RegisterUserTriggerDelegate(SpitUserTrigger); triggerRegistered = true; }
                // A name that matches no bone falls through to the log below.
                if (!string.IsNullOrEmpty(spitJointName) && skeleton.GetBoneTransform(spitJointName)) spitJoint = skeleton.GetBoneTransform(spitJointName).gameObject;
                else print("aiState_spitter.InitializeProcess():  BUG: spitJointName invalid, we could not find the spit joint");
            } // end if we have a skeleton object ready
            else
            {
                print("aiState_spitter.InitializeProcess():  BUG: no skeleton found, we will not be able to recieve user triggers!");
            } // end else, bad if ( no skeleton found )
            ((animManager) GetComponent(typeof(animManager))).playAnim(walkAnimationName);
        } // end if we found a anim manager
	    // set the spitters initial direction if they have them
		SetDirection(moveLeft);
	} // end process()
    
	// UpdateProcess():  this is the meat, here we choose, for each frame, what this guy is going to do
	// in this class, the guy is a spitter zombie
	public override void UpdateProcess()
	{
		// this calls our basic updates from aiState_base
		base.UpdateProcess();
		
		// if this aiState_classs is set to active, run this behavior
		if( isActive )
        {
			// if the debug behavior flag is set, log this
			if (debugBehavior) print("aiState_spitter.UpdateProcess()");
			
			// (optional) stop running before we asign chase targets
            ChaseTarget();

	// get our distance from our target
	float xDistance, yDistance;
	if( target) // if we have a target, do this
	{
	// Absolute x gap between self and target. For example, self at 3 and target at -2 gives 5, the
	// same as self at -2 and target at 3.
	float selfX = gameObject.transform.position.x;
	float targetX = target.transform.position.x;
	if( selfX != targetX )
	{
		if( selfX > targetX )
			xDistance = selfX-targetX;
		else
			xDistance = targetX-selfX;
	} // end inner if ( X were not the same )
	else
	{
		xDistance = 0;
	} // end inner else ( X were the same )
	float selfY = gameObject.transform.position.y;
	float targetY = target.transform.position.y;
	if( selfY != targetY )
	{
		if( selfY > targetY )
			yDistance = selfY-targetY;
		else
			yDistance = targetY-selfY;
	} // end inner if ( Y were not the same )
	else
	{
		yDistance = 0;
	} // end inner else ( Y were the same )
		
	// Snaps tiny gaps to exactly zero so float noise cannot count as a real distance. yDistance is
	// worked out and logged but never used in choosing a behaviour.
	if( xDistance <= 0.001f )
		xDistance = 0f;
	if( yDistance <= 0.001f )
		yDistance = 0f;
	
	// staple for debugging
	if(debugBehavior) {
		print("aiState_walking.Run():  a: ( " + selfX + " , " + selfY + " )");
		print("aiState_walking.Run():  b: ( " + targetX + " , " + targetY + " )");
		print("aiState_walking.Run():  d: ( " + xDistance + " , " + yDistance + " )");
	} // end if ( debug behavior )
    } // end if ( target valid )
    else
	{
		// Zero distance sends a target-less spitter into the idle branch below.
		xDistance = 0f;
		yDistance = 0f;
	} // end else ( no valid target )
		
	// we behave differently base on our distance to target, the let the target get close, have it's mind made up on the last I pulled ;)
	if( xDistance <=1 )
	{
		// we don't want to do anything, so we will not play any animations that our implimenter
		// ( which is not too many animations :) ), has overiden the animmanger, just play the default
       	if( GetComponent(typeof(animManager)) && !((animManager) GetComponent(typeof(animManager))).IsPlaying() )
		{
			((animManager) GetComponent(typeof(animManager))).playAnim(idleAnimationName);
		} // end if ( animManager )
	} // end if ( target not there )
	else
	{
		// check our distance to target ( to determine the behavior we are to perform )
		if( xDistance <= meleeDistance ) // in melee range
		{
			// A stamp of zero means no melee yet, so the first melee is never held back. While
			// cooling down inside melee range the spitter runs toward the target instead of
			// spitting, since the spit branch is only reached beyond meleeDistance.
			if( timeAtMelee <= 0f || Time.time >= (timeAtMelee + meleeCooldown) ) // do melee attack
				Attack((int)attacks.melee);
			else // still cooling down, run toward target
				Run();
		} // end if ( melee )
		else if( (xDistance <= spitDistance) && ( timeAtSpit <= 0f || Time.time >= (timeAtSpit + spitCooldown) ) )  // do spit attack
		{
			// The spit Attack stamps timeAtSpit, so it is not called again while the spit animation
			// runs to its user trigger.
			Attack((int)attacks.spit);
		} // end if ( spit )
		else // run toward target
		{
			Run();
		} // end if ... else run state
		
	} // end else ( there is an active target )
    }// end if isActive
             
    } // end function Update

    //=============
    // function Run()
    //=============
    // when running
    public virtual void Run()
    {
		// GetDirection returns true for left. The final else in each of these direction tests can
		// only run if it returned neither value.
		bool leftDir = true;
		bool rightDir = false;
		
		// if the debug behavior flag is set, log this
		if (debugBehavior) print("aiState_spitter.Run()");
		
		// we don't bother too much abuot the indiviual animation, castx like jump and run
		if (GetComponent(typeof(animManager)) && !((animManager)GetComponent(typeof(animManager))).IsPlaying())
			((animManager)GetComponent(typeof(animManager))).playAnim(walkAnimationName);
		
            // see if we can languish in the glory of this once in a lifetime " if else " structure ;)
			if (leftDir == GetDirection())
			{
				// Horizontal velocity only. The current y and z velocity are kept so gravity and
				// other vertical motion are not cancelled.
				float xVel = -1 * moveSpeed; // need the negative to move us leftwards
				gameObject.rigidbody.velocity = new Vector3(xVel, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z);
			} // end if ( direction left ) 
			else if (rightDir == GetDirection())
			{
				float xVel = 1 * moveSpeed;
				gameObject.rigidbody.velocity = new Vector3(xVel, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z);
			} // end else if ( direction right ) 
			else // we should not be here
			{
				// no jump and no run, we can't say we are longer running , but we gotta stop!
				int xVel = 0;
				gameObject.rigidbody.velocity = new Vector3(xVel, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z);
			} // end else ( the direction variable was out of bounds )
    } // end function Run

    //=============
    // function Attack()
    //=============
    //  Attack():  this is the function for attacking the target ( if there is one )
    public virtual void Attack(int attack)
    {
		bool leftDir = true;
		bool rightDir = false;
		
	    // A melee attack is a lunge at moveSpeed times meleeMult. For example, speed 1 and
	    // multiplier 2 gives 2 units per second toward the facing side.
	    if (attack == ((int)attacks.melee))
	    {
			// if the debug behavior flag is set, log this
			if (debugBehavior) print("aiState_spitter.Attack():  attacks.melee");
			
				// walk with melee multp
	            if (leftDir == GetDirection())
				{
					float xVel = -1 * moveSpeed * meleeMult; // need the negative to move us leftwards
					gameObject.rigidbody.velocity = new Vector3(xVel, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z);
				} // end if ( direction left ) 
				else if (rightDir == GetDirection())
				{
					float xVel = 1 * moveSpeed * meleeMult;
					gameObject.rigidbody.velocity = new Vector3(xVel, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z);
				} // end else if ( direction right ) 
				else // we should not be here
				{
					// no jump and no run, we can't say we are longer running , but we gotta stop!
					int xVel = 0;
					gameObject.rigidbody.velocity = new Vector3(xVel, gameObject.rigidbody.velocity.y, gameObject.rigidbody.velocity.z);
					// Returns before the animation, the sound and the cooldown stamp, so an attack
					// with no valid direction does not use up the melee cooldown.
					return;
				} // end else ( the direction variable was out of bounds )
			
            if (GetComponent(typeof(animManager))) ((animManager)GetComponent(typeof(animManager))).playAnim(attack0AnimationName);
            if (GetComponent(typeof(aiSounds))) ((aiSounds)GetComponent(typeof(aiSounds))).PlayAttack1();	
	        // The melee cooldown starts when the attack begins.
	        timeAtMelee = Time.time;
	    } // end if melee attack
	    else if (attack == ((int)attacks.spit))
	    {
			// if the debug behavior flag is set, log this
			if (debugBehavior) print("aiState_spitter.Attack():  attacks.spit");
	
            // playt the right animationa
			if (GetComponent(typeof(animManager))) ((animManager)GetComponent(typeof(animManager))).playAnim(attack1AnimationName);
            // Only the animation, the sound and the spit stamp start here. The projectile itself
            // is launched by the animation's user trigger through SpitUserTrigger.
            if (GetComponent(typeof(aiSounds))) ((aiSounds)GetComponent(typeof(aiSounds))).PlayAttack2();
            timeAtSpit = Time.time;
	    } // end if spit attack
	    else
	    {
			// if the debug behavior flag is set, log this
			if (debugBehavior) print("aiState_spitter.Attack():  attack unknown");
	    } // end if does not meet normal attack critria
	} // end function Attack

    //=============
    // function SpitTrigger()
    //=============
    //  This is the actual firing of the spit particle
    public virtual IEnumerator SpitTrigger()
    {
        bool leftDir = true;
		bool rightDir = false;
		
        // Both the prefab and the bone must exist. spitJoint is only set when a skeleton and a
        // non-empty spitJointName were found during initialization.
        if (spitPrefab && spitJoint)
        {
            // Only one spit emitter exists at a time. A trigger that fires while the last one
            // still lives is logged and dropped, with no new spit.
            if (!spitEmitter)
            {
                // instantiate the actual particle emitter ( so that we can literally " send it off ")
                spitEmitter = (GameObject) Instantiate(spitPrefab, spitJoint.transform.position, Quaternion.identity);

				// " fire the particle off in the corrrect direction "
				if (leftDir == GetDirection())
				{
					((simpleParticleEmitter)spitEmitter.GetComponent(typeof(simpleParticleEmitter))).baseVelocity.x = -1 * spitVelocity; // need the negative to move us leftwards
				} // end if ( directio left ) 
				else if (rightDir == GetDirection())
				{
					((simpleParticleEmitter)spitEmitter.GetComponent(typeof(simpleParticleEmitter))).baseVelocity.x = 1 * spitVelocity;
				} // end else if ( direction right ) 
				else // we should not be here
				{
					((simpleParticleEmitter)spitEmitter.GetComponent(typeof(simpleParticleEmitter))).baseVelocity.x = 0;
					((simpleParticleEmitter)spitEmitter.GetComponent(typeof(simpleParticleEmitter))).baseVelocity.y = 1; // fling it up, the aim is bad
				} // end else ( the direction variable was out of bounds )
				
                // Every 0.2 s, moves the emitter back onto the joint so the spit follows the mouth
                // bone while the body animates. The loop ends when the emitter object is
                // destroyed, which frees the slot for the next spit.
                while(spitEmitter) // keep the emitter on the spit joint while it lives
                {
                    if (spitEmitter.transform.position != spitJoint.transform.position) spitEmitter.transform.position = spitJoint.transform.position;
                    yield return new WaitForSeconds(.2f);
                } // end while ( emitter alive )
                // stop the loop
                yield return null;
            } // end if ( there is no existing spitEmitter ) 
            else
            {
                print ("aiState_spitter.Attack():  BUG: already had an emitter present");
                yield break;
            } // end else ( there was a spit emitter )
        } // end if ( there is a spitPrefab )
        else
        {       // bad if
            print ("aiState_spitter.Attack():  BUG: no prefab or joint found for spit");
            yield break;
        } // end else ( bad if )
    }  // end function SpitTrigger

	// function OnExitState():  in case we want to do something drastic ( like change an animation )
	public override void OnExitState()
	{
		base.OnExitState();
		
		// if the debug behavior flag is set, log this
		if (debugBehavior) print("aiState_spitter.OnExitState()");
	} // end function OnExitState
	
	// function OnEnterState():  in case we want to do something drastic ( like change an animation )
	public override void OnEnterState()
	{
		base.OnEnterState();
		
		// if the debug behavior flag is set, log this
		if (debugBehavior) print("aiState_spitter.OnEnterState()");
	} // end function OnEnterState
} // end class aiState_spitter
