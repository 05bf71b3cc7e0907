/*
 * Removes a robot platform once the player leaves the robot fire mode. Update, unless time is
 * paused, checks the player's fireProjectile and starts DestroyPlatform, which lets the container
 * drop as a trigger, marks its NewRobotPlatform dying, runs the tagged cooldown button for
 * roboCooldown seconds, then destroys the container.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class roboMode : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject player;
	
	public UnityEngine.GameObject container;
	
	public NewRobotPlatform newRobotPlatform;
	public roboPlatform roboPlatform;
	
	public uiCooldownButton roboCooldownButton;
	public string roboCooldownButtonTag;
	
	public float roboCooldown;
	
	public roboMode()
	{
		roboCooldownButtonTag = "robotPlatformButton";
		roboCooldown = 10.0f;
	}
	
	public virtual void Awake()
	{
        // Needs an object tagged roboCooldownButtonTag in the scene; with none,
        // FindGameObjectWithTag returns null and this line throws.
        roboCooldownButton = ((uiCooldownButton)(UnityEngine.GameObject.FindGameObjectWithTag(roboCooldownButtonTag).GetComponent(typeof(uiCooldownButton))));
	}
	
	public virtual void Start()
	{
		player = gameController.player;
		
		if(newRobotPlatform != null)
		{
			newRobotPlatform.gameObject.collider.enabled = true;
			newRobotPlatform.gameObject.renderer.enabled = true;
		}
	}
	
	public virtual void Update()
	{
		if(UnityEngine.Time.timeScale == 0)
			return;
		
		if(((fireProjectile)(player.GetComponent(typeof(fireProjectile)))).firemode != firemodes.robot)
			StartCoroutine(DestroyPlatform());
	}
	
	public virtual System.Collections.IEnumerator DestroyPlatform()
	{
		// Without a container, only this object is destroyed and no cooldown is shown.
		if(this.container == null)
		{
			UnityEngine.Debug.Log("DestroyPlatform: container not found.");
			UnityEngine.Object.Destroy(this.gameObject);
			yield break;
		}

		this.container.rigidbody.isKinematic = false;
		this.container.rigidbody.useGravity = true;
		this.container.collider.isTrigger = true;
		
		((NewRobotPlatform)(this.container.GetComponent(typeof(NewRobotPlatform)))).dying = true;

		StartCooldownIndicator();
		// The cooldown indicator stays on for the whole wait, 10 seconds by default, before the
		// container is destroyed at the end of a frame.
		yield return new UnityEngine.WaitForSeconds(roboCooldown);
		StopCooldownIndicator();

		yield return new UnityEngine.WaitForEndOfFrame();
		UnityEngine.Object.Destroy(this.container);
	}

	public virtual void StartCooldownIndicator(){
		if(this.roboCooldownButton != null)
		{
			// Resetting only on a fresh cooldown keeps a countdown already running from
			// restarting.
			if(this.roboCooldownButton.cooldown == false) // if not on cooldown start a new one
				ResetCooldownIndicator();
			
			this.roboCooldownButton.cooldown = true;
		} 
	}

	public virtual void StopCooldownIndicator()
	{
		if(this.roboCooldownButton != null)
		{
			if(this.roboCooldownButton.cooldown == true) // if on cooldown reset the cooldown to 0
				ResetCooldownIndicator();
            
			this.roboCooldownButton.cooldown = false;
		} 
	}

	public virtual void ResetCooldownIndicator()
    {
        // The label gets whole seconds by truncation, so a cooldown of 7.9 shows 7; both callers
        // check that the button exists first.
        int sec = (int)this.roboCooldown;
        this.roboCooldownButton.cdDuration = this.roboCooldown;
        this.roboCooldownButton.cdElapsed = 0;

        this.roboCooldownButton.SetLabelText(sec);
	}

}
