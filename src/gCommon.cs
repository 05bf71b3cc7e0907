using System;
using UnityEngine;

[Serializable]
public class gCommon : MonoBehaviour
{
	/*
	 * Animated sprite playback
	 */
	
	//polished allowed- play an animation
	public static void playAnim(GameObject obj, string anim)
	{
		//set the common variable for animations, is depended on factors
		string animString = null;
		
		//if there is an attached component (safety check)
		if((fireProjectile)obj.GetComponent(typeof(fireProjectile)))
		{
			//check the poses and append our animation state
			if(((fireProjectile)obj.GetComponent(typeof(fireProjectile))).pose==1)animString = anim+"_MT";
			else animString = anim;
			
			//throw call back to the animation controller
			((animManager)obj.GetComponent(typeof(animManager))).playAnim(animString);
		}
	}
	
	//R.T. allowed- same as cross, but clears any debt first
	public static void intrAnim(GameObject obj, string anim)
	{
		//set the common variable for animations, is depended on factors
		string animString = null;
		
		//if there is an attached component (safety check)
		if((fireProjectile)obj.GetComponent(typeof(fireProjectile)))
		{
			//check the poses and append our animation state
			if(((fireProjectile)obj.GetComponent(typeof(fireProjectile))).pose==1)animString = anim+"_MT";
			else animString = anim;
			
			//debt clear
			((animManager)obj.GetComponent(typeof(animManager))).stopAnim();
			
			//throw call back to the animation controller
			((animManager)obj.GetComponent(typeof(animManager))).playAnim(animString);
		}
	}
	
	//crosss fade
	public static void crossAnim(GameObject obj, string anim)
	{
		//set the common variable for animations, is depended on factors
		string animString = null;
		
		//if there is an attached component (safety check)
		if((fireProjectile)obj.GetComponent(typeof(fireProjectile)))
		{
			//check the poses and append our animation state
			if(((fireProjectile)obj.GetComponent(typeof(fireProjectile))).pose==1)animString = anim+"_MT";
			else animString = anim;
			
			//throw call back to the animation controller
			((animManager)obj.GetComponent(typeof(animManager))).crossAnim(animString);
		}
	}
	
	//Standardized control object called from the other controllers
	public static AudioSource AddAudio (GameObject obj, AudioClip clip, bool playAwake, bool loop, float vol, int priority) 
	{
		//define a local audio object
		AudioSource audioClipComp;
		
		//start using the object
		audioClipComp = (AudioSource)obj.AddComponent(typeof(AudioSource));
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
	
	/*
	 * normal functions
	 */
	
	//helper get for legacy- yeah this is priority AAAA
	public static GameObject FindGameObjectWithTagLogged(string tag)
	{
		// This logs on every call, so it is meant for setup lookups rather than per-frame use.
		Debug.Log("GameSettings : Looking for GameObject with tag : ["+tag+"]");
		
		//return something i found
		if(GameObject.FindGameObjectWithTag(tag))
		return GameObject.FindGameObjectWithTag(tag);
		
		//if there is a null, check the object for something
		else
		{
			Debug.LogWarning("WARNING: GameSettings : no GameObject in scene with tag : ["+tag+"]");
			return null;
		}
	}
	
	//helper get for legacy- yeah this is priority AAAA
	public static GameObject FindGameObjectWithTag(string tag)
	{
		//return something i found
		if(GameObject.FindGameObjectWithTag(tag))
		return GameObject.FindGameObjectWithTag(tag);
		
		//if there is a null, return nothing
		else
		{
			// A missing tag returns null without logging.
			return null;
		}
		
	}
}
