using System;
using UnityEngine;

[Serializable]
public class pulseTrap : baseTrap
{
	public GameObject pulseObject;
	
	public AudioClip pulseSoundClip;
	private AudioSource pulseSoundSource;
	
	public int pulseSoundPriority = 128;
	
	public override void Start()
	{
		//load the scripts prestart
		base.Start();
		
		//check for optional fields
		if(pulseObject)pulseObject.SetActive(false);//prime our pulsor
		else Debug.LogWarning(gameObject.name+".baseTrap.Start(): Warning, no pulseObject was found. Please ensure that the prefab is set up correctly.");
		
		//create a Sound source
		if(pulseSoundClip)pulseSoundSource = AddAudio(pulseSoundClip, false, false, 1.0f, pulseSoundPriority);
		else Debug.LogWarning(gameObject.name+".baseTrap.Start(): Warning, no pulseSoundClip was found. Please ensure that the prefab is set up correctly.");
	}
	
	public override void Update()
	{
		//standard trap updater
		base.Update();
	}
	
	/// <summary>
	/// Runs once per enable transition, and also when Unity enables the component.
	/// </summary>
	public override void OnEnable()
	{
		//pairty of trap methodology checking
		base.OnEnable();
		
		//Turn on object
		if(pulseObject)pulseObject.SetActive(true);
		//play audio
		if(pulseSoundSource)pulseSoundSource.Play();
	}
	
	/// <summary>
	/// Hides the pulse and cuts its sound on each reset transition, and also when Unity disables
	/// the component.
	/// </summary>
	public override void OnDisable()
	{
		//pairty of trap methodology checking
		base.OnDisable();
		
		//stop pulsing
		if(pulseObject)pulseObject.SetActive(false);
		//stop audio
		if(pulseSoundSource)pulseSoundSource.Stop();
	}
}
