/*
 * Plays a footstep sound whenever the assigned SmoothMoves bone animation fires a user trigger.
 * Awake registers FootstepUserTrigger as the skeleton's user trigger delegate. Each trigger event
 * is then passed on, without its argument, to OnFootstepUserTrigger, which asks
 * NewPlayerSounds.Get() for the sound player.
 */
using UnityEngine;
using SmoothMoves;
///////////////////////////////////////////////////////////////////////////////
// 
public class PlayerFootsteps : MonoBehaviour {
	///////////////////////////////////////////////////////////////////////////
	// Variables:
	///////////////////////////////////////////////////////////////////////////
	public  BoneAnimation 		skeleton;
	
	///////////////////////////////////////////////////////////////////////////
	// FootstepUserTrigger()
	///////////////////////////////////////////////////////////////////////////
	public virtual void FootstepUserTrigger( UserTriggerEvent uTE ){
		
		OnFootstepUserTrigger();
		
	} // END FootstepUserTrigger
	
	///////////////////////////////////////////////////////////////////////////
	// OnFootstepUserTrigger()
	///////////////////////////////////////////////////////////////////////////
	public virtual void OnFootstepUserTrigger(){
		
		// When Get() returns nothing, this step stays silent and only a warning is logged; the
		// lookup runs again on every trigger, so later steps play once a sound object exists.
		if( !NewPlayerSounds.Get() ){ 
			
			Debug.LogWarning("PlayerFootsteps : NewPlayerSounds.Get() not found." ); 
		}
		else{ NewPlayerSounds.Get().PlayFootstep(); }
		
		
	} // END OnFootstepUserTrigger
	
	///////////////////////////////////////////////////////////////////////////
	// Awake()
	///////////////////////////////////////////////////////////////////////////
	public virtual void Awake(){
		
		// The delegate is registered only here, so a skeleton assigned after Awake never delivers
		// triggers to this component.
		if( !skeleton ){ print( "aiState_spitter.InitializeProcess():  BUG: no skeleton found, we will not be able to recieve user triggers!"); }
		else{ skeleton.RegisterUserTriggerDelegate( FootstepUserTrigger ); }	
		
	} //END Awake
	
	///////////////////////////////////////////////////////////////////////////
} // END PlayerFootsteps
