/*
 * Keeps an actor idle: on each update while the state is active, it restarts defaultAnimationName
 * whenever the animManager reports that nothing is playing, which gives a looping animation with
 * no movement.
 */
using UnityEngine;

[System.Serializable]public class aiState_idle : aiState_base
{

	public override void InitializeProcess ()
	{
		base.InitializeProcess();
		
		// The controller is replaced only when an aiState_baseProp is present; otherwise the value
		// left by base initialization stays.
		if(this.gameObject.GetComponent(typeof(aiState_baseProp)))
		{
			controller = ((aiState_baseProp)this.gameObject.GetComponent(typeof(aiState_baseProp))).controller;
		}

		if(debugBehavior)
		{
			print("aiState_idle.InitializeProcess()");
		}		
	}


		
		public override void UpdateProcess ()
		{
			base.UpdateProcess();
			
			if(isActive)
			{	
				if(this.gameObject.GetComponent(typeof(animManager)))
				{
					if(! ((animManager)this.gameObject.GetComponent(typeof(animManager))).IsPlaying())
					{
						((animManager)this.gameObject.GetComponent(typeof(animManager))).playAnim (defaultAnimationName);
					}
				}
			}
		}
		
		public override void OnExitState ()
		{
			base.OnExitState ();
			
			if(debugBehavior)
			{
				print("aiState_idle.OnExitState()");
			}
		}
		
		public override void OnEnterState ()
		{
			base.OnEnterState ();
			
			if(debugBehavior)
			{
				print("aiState_idle.OnEnterState()");
			}
		}
	
}
