/*
 * A coroutine flickers this object's Light by re-rolling its intensity and colour at a fixed rate,
 * and mirrors the changes onto an optional glowParticle. Setup runs on the first Update and reads
 * the light's current intensity; when startActive is off, it disables the flicker before the
 * coroutine starts. Enable and Disable only toggle isActive, so the coroutine keeps looping and
 * skips its updates while inactive.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class lightFlickerer : MonoBehaviour
{
	bool initialized;
	bool isActive=true;
	
	public bool startActive=true;
	
	public int coroutineUpdatesPerSecond = 1;
	float coroutineDelay;
	
	float lightIntensity;
	
	public float minLightIntensity = 0.1f;
	public float maxLightIntensity = 1;
	
	public glowParticle glow;
	
	public bool flickerIntensity=true;
	public bool flickerColor=true;
	public Color[] colors;
	int currColorIndex;
	Color currColor;
	
	void Update()
	{
		if(!initialized)
		{
			Initialize();
			initialized = true;
		}
	}
	
	public virtual void Initialize()
	{
		// if we have a light
		if(gameObject.GetComponent(typeof(Light)))
			lightIntensity = ((Light)gameObject.GetComponent(typeof(Light))).intensity;
		
		if(!startActive)
			Disable();		
		
		// calc delay
		coroutineDelay = 1f / coroutineUpdatesPerSecond;
		if(coroutineDelay < 0.01f)
			coroutineDelay = 0.01f;
		else if(coroutineDelay > 1f)
			coroutineDelay = 1f;
		
		StartCoroutine_Auto( CoroutineStart());
	}
	
	public virtual IEnumerator CoroutineStart()
	{
		while( true)
		{
			// default behavior here is to flash
			if(isActive)
				CoroutineUpdate();
			
			yield return new WaitForSeconds(coroutineDelay);			
		}
	}
	
	public virtual void CoroutineUpdate()
	{
		if(flickerIntensity)
			lightIntensity = gMath.rngF( minLightIntensity, maxLightIntensity);
		
		if(flickerColor)
		{
			// rng color
			if(0 < colors.Length)
			{
				int j = gMath.rngI( 0, colors.Length);
				// A repeat of index 0 moves up to 1 (stays 0 with one colour) and any other repeat
				// moves down by one.
				if(j == currColorIndex)
					if(currColorIndex==0)
						j = (j + 1) % colors.Length;
					else
						j--;
				
				// When colors is empty, currColorIndex stays -1, and the colour step below skips
				// any negative index.
				currColorIndex = j;
			}
			else if(-1 != currColorIndex)
				currColorIndex = -1;
		}
		
		// only update the light object necessary properties
		if(gameObject.GetComponent(typeof(Light)))
		{
			// set light intensity
			if(((Light)gameObject.GetComponent(typeof(Light))).intensity != lightIntensity)
			{
				((Light)gameObject.GetComponent(typeof(Light))).intensity = lightIntensity;
				
				if(glow)
					glow.SetAlphaByIntensity( lightIntensity);		
			}
			
			// set light color wrt rng
			if(-1 < currColorIndex)
			{
				// Comparing against the cached currColor means a repeated colour writes nothing to
				// the light or the glow.
				if(colors[currColorIndex] != currColor)
				{
					currColor = colors[currColorIndex];
					SetLightColor( currColor);
					
					if(glow)
						glow.SetGlowColor( currColor);					
				}
			}
		}
	}
	
	/// <summary>
	/// Only r, g and b are copied from c, one channel at a time and only when that channel differs,
	/// so the light's alpha is kept.
	/// </summary>
	public virtual void SetLightColor( Color c)
	{
		// r
		if(((Light)gameObject.GetComponent(typeof(Light))).color.r != c.r)
		{
			Color tempColor = ((Light)gameObject.GetComponent(typeof(Light))).color;
			tempColor.r = c.r;
			((Light)gameObject.GetComponent(typeof(Light))).color = tempColor;
		}
			
		// g
		if(((Light)gameObject.GetComponent(typeof(Light))).color.g != c.g)
		{
			Color tempColor = ((Light)gameObject.GetComponent(typeof(Light))).color;
			tempColor.g = c.g;
			((Light)gameObject.GetComponent(typeof(Light))).color = tempColor;
		}			
		
		// b
		if(((Light)gameObject.GetComponent(typeof(Light))).color.b != c.b)
		{
			Color tempColor = ((Light)gameObject.GetComponent(typeof(Light))).color;
			tempColor.b = c.b;
			((Light)gameObject.GetComponent(typeof(Light))).color = tempColor;
		}			
	}
	
	public virtual void Enable()
	{
		isActive = true;
	}
	
	public virtual void Disable()
	{
		isActive = false;
	}	
}
