/*
 * Fades a sprite's alpha in fixed steps. Start makes it opaque and, after delayFadeInTime,
 * switches to FADEIN, which Update drives by lowering alpha one increment every fadeStepTime until
 * it reaches 0 and stops. StartFadeOut raises it back to 1 the same way after delayFadeOutTime.
 * Get returns the instance stored in Awake.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class spriteBlackwall : UnityEngine.MonoBehaviour
{

	private UISprite sprite;

	private fadeStates fadeState;
	public float delayFadeInTime;
	public float delayFadeOutTime;
	public float fadeTime;
	public int fadeSteps;
	
	private float fadeStepTime;
	private float fadeElapsed;
	private int fadeStep;

	private float fadeIncrement;
	
	[NonSerialized]
	private static spriteBlackwall instance;
	
	public spriteBlackwall()
	{
		fadeState = fadeStates.STOP;
        delayFadeInTime = 0.5f;
        fadeTime = 1f;
        fadeSteps = 10;
	}
	
	public static spriteBlackwall Get()
	{
		return instance == null ? null : instance;
	}
	
	public virtual void Awake()
	{
		instance = this;
	}
	
	public virtual void Start()
	{
		sprite = ((UISprite)(this.gameObject.GetComponent(typeof(UISprite))));
		
		// With the defaults of 1 second and 10 steps, each step lasts 0.1 seconds and moves alpha
		// by 0.1; with fadeSteps at zero both values stop being finite, so no step ever fires.
		fadeStepTime = fadeTime / fadeSteps;
		
		fadeIncrement = 1.0f / fadeSteps;
		
		fadeStep = 0;
		
		UnityEngine.Color color = sprite.color;
		color.a = 1.0f;
		sprite.color = color;
		
        StartCoroutine(StartFadeIn());
	}
	
	public virtual void Update()
	{
		// Time builds up only while a fade runs, so the wait before FADEIN does not count toward
		// the first step.
		if(fadeState != fadeStates.STOP)
			fadeElapsed += UnityEngine.Time.deltaTime;
		
		switch (fadeState){
		case fadeStates.FADEIN:
			ActFadeIn();
			break;
		case fadeStates.FADEOUT:
			ActFadeOut();
			break;
		default:
			break;
		}
	}

	public virtual void ActFadeOut()
	{
		if(fadeElapsed >= fadeStepTime)
		{
			if(fadeStep+1 >= fadeSteps)
			{
				UnityEngine.Color color = sprite.color;
				color.a = 1.0f;
				sprite.color = color;
				
				fadeStep = 0;
				StopFade();
			}
			else
			{
				UnityEngine.Color color = sprite.color;
				color.a = sprite.color.a + fadeIncrement;
				sprite.color = color;
				fadeStep++;
			}
			
			fadeElapsed = 0;
		}
	}
	
	public virtual void ActFadeIn()
	{
		if(fadeElapsed >= fadeStepTime)
		{
			// Nine steps take alpha from 1 down to about 0.1 as fadeStep reaches 9; the tenth sets
			// exactly 0, resets fadeStep and stops.
			if(fadeStep+1 >= fadeSteps)
			{
				UnityEngine.Color color = sprite.color;
				color.a = 0;
				sprite.color = color;
				
				fadeStep = 0;
				StopFade();
			}
			else
			{
				UnityEngine.Color color = sprite.color;
				color.a = sprite.color.a - fadeIncrement;
				sprite.color = color;
				fadeStep++;
			}
			
			fadeElapsed = 0;
		}
	}
	
    public virtual System.Collections.IEnumerator StartFadeIn()
    {
        yield return new UnityEngine.WaitForSeconds(delayFadeInTime);
        fadeState = fadeStates.FADEIN;
    }
    
    public virtual System.Collections.IEnumerator StartFadeOut()
    {
        yield return new UnityEngine.WaitForSeconds(delayFadeOutTime);
        fadeState = fadeStates.FADEOUT;
    }
    
    public virtual void StopFade()
    {
        fadeState = fadeStates.STOP;
    }
	
}
