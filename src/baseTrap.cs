using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//basic timed trap. trap is either on or off
[Serializable]
public class baseTrap : MonoBehaviour
{
	public bool debugBehavior = false;

	/// <summary>
	/// Seconds since the current loop started. It goes negative during a delayed start, so no
	/// threshold is reached until it climbs back past zero.
	/// </summary>
	private float timeAccumulator = 0.0f;//this is the accumulator                     ex. 1st loop = 0, second loop = 1, third loop = 2, etc
	
	public bool trapEnabled = false;
	private bool trapEnabledStorage = false;
	
	public bool delayedStart = false;
	public float delayedStartTime = 1.0f;
	public float timeAtWarn = 0.75f;//this is the time that your played will experience before php trap fires. it is the upper range of timeAccumulator     ex. timeAtWarn = 1, second loop, timeAccumulator = 1, trap fires
	private bool warned = false;
	public float timeAtEnable = 1.25f;
	public float timeAtReset = 2.0f;//       this is the time before the loop resets itself.       ex. timeAtReset = 1, timeAccumulator when first loop is 0, trap is built, at 1 loop resets and new trap is built.
	
	public AudioClip warnSoundClip;//this occurs before trap is fired
	private AudioSource warnSoundSource;
	private GameObject warnParticle;
	public float warnParticleDestroyDelay = 1.0f;
	
	public GameObject warnParticlePrefab;
	
	public int warnSoundPriority = 128;
	
	public virtual void Start()
	{
		if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.Start(): Initializing object.");
		//important stuff
		timeAccumulator = 0.0f;
		// Delays only the first loop, because doReset later sets the accumulator back to 0. For
		// example, delayedStartTime 1 with timeAtWarn 0.75 gives the first warning at 1.75s.
		if(delayedStart)timeAccumulator -= delayedStartTime;
		
		//pre behavior stuff
		if(warnSoundClip)warnSoundSource = AddAudio(warnSoundClip, false, false, 1.0f, warnSoundPriority);
	}
	
	//Update is called once per frame
	public virtual void Update()
	{
		// The checks run from the highest threshold down, which assumes timeAtWarn < timeAtEnable
		// < timeAtReset. With the defaults (0.75, 1.25, 2.0) the loop warns at 0.75s, fires at
		// 1.25s and resets at 2.0s.
		timeAccumulator += Time.deltaTime;
		
		//time accumulator reset check
		if(timeAccumulator >= timeAtReset)
		{
			//Disable the trap
			doReset();
			//clear the accumulator
			timeAccumulator = 0.0f;
		}
		//enable check
		else if(timeAccumulator >= timeAtEnable)
		{
			// This starts a new coroutine on every frame inside the enable window. Enable's change
			// check keeps OnEnable to once per loop.
			StartCoroutine(doEnable());
		}
		//warn check
		else if(timeAccumulator >= timeAtWarn)
		{
			//doWarn triggers a coroutine and so we limit its access to one call with boolean locks
			if(!warned)doWarn();
		}
	}
	
	//defines clean up or pre-enable steps for your trap
	public virtual void doReset()
	{
		if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.doReset(): deactivate trap.");
		
		// Clearing the lock lets the next loop warn again. Without it, only the first loop would
		// ever warn.
		warned = false;
		// Disable's change check means OnDisable runs once per loop, and not at all on the first
		// reset if the trap never enabled.
		Disable();
		//implement your do* methods and place them here
	}
	
	//stops the warning and enables the trap at the end of the frame
	public virtual IEnumerator doEnable()
	{
		if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.doEnable(): activate trap.");
		
		//stop warn sound if playing
		if(warnSoundSource)warnSoundSource.Stop();
		
		//wait for the end of the frame
		yield return new WaitForEndOfFrame();
		
		//enable the trap
		Enable();
	}
	
	//defines warning notification to player that the trap will will activate soon.  Meant for the coroutine Warn
	public virtual void doWarn()
	{
		if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.doWarn(): warn activation.");
		
		//Call the coroutine
		StartCoroutine(Warn());
		//lock down the call
		warned = true;
	}
	
	//the 'almost doing' action. 
	public virtual IEnumerator Warn()
	{
		if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.Warn(): Warning player.");
		//Start the audio warning player of the upcomming trap
		if(warnSoundSource)
		{
			// Playback is stopped by doEnable, so a clip longer than the warning window is cut off
			// when the trap fires.
			warnSoundSource.Play();
		}
		
		//if there are particles for the warning, run them
		if(warnParticlePrefab)
		{
			//instantiate the object so we can read it's information
			warnParticle = (GameObject)Instantiate(warnParticlePrefab, transform.position, transform.rotation);
			
			//wait while the particle happens
			yield return new WaitForSeconds(warnParticleDestroyDelay);
			//destroy the effect
			if(warnParticle)Destroy(warnParticle);
		}
	}
	
	//put anything in here that needs to be performed to activate your trap
	public virtual void Enable()
	{
		trapEnabled = true;
		
		//if change or this is the first time in loop, enable audio and render
		if(trapEnabledStorage!=trapEnabled)
		{
			if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.Enable(): Change detected, enabling object.");
			
			trapEnabledStorage = trapEnabled;
			
			OnEnable();
		}
	}
	
	//put anything in here that needs to run when trap is activated. Think if it as hooking your actual trap behaviors
	public virtual void OnEnable()
	{
		//Overload and use as required
		if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.OnEnable(): OnEnable hook.");
	}
	
	//put anything in here that needs to be performed to de-activate your trap
	public virtual void Disable()
	{
		trapEnabled = false;
		
		//if change or this is the first time in loop, disable audio and render
		if(trapEnabledStorage!=trapEnabled)
		{
			if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.Disable(): Change detected, disabling object.");
			
			trapEnabledStorage = trapEnabled;
			
			OnDisable();
		}
	}
	
	public virtual void OnDisable()
	{
		//Overload and use as required
		if(debugBehavior)Debug.Log(gameObject.name+".baseTrap.OnDisable(): OnDisable hook.");
	}
	
	//Standardized control object called from the other controllers
	public virtual AudioSource AddAudio (AudioClip clip, bool playAwake, bool loop, float vol, int priority) 
	{
		//define a local audio object
		AudioSource audioClipComp;
		
		//start using the object
		audioClipComp = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		//set a location
		audioClipComp.clip = clip;
		//set the rest of the variables
		audioClipComp.playOnAwake = playAwake;
		audioClipComp.loop = loop;
		audioClipComp.volume = vol;
		audioClipComp.priority = priority;
		
		
		//return the source to the caller
		return audioClipComp;
	}
}
