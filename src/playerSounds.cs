/*
 * Creates in Awake one AudioSource per sound on this object and puts them in static fields, so
 * other scripts can play them without a reference to the component. None play on awake, all use
 * volume 1, and only roboSound and scoutSound loop. A second instance would overwrite the statics
 * with its own sources.
 */
using System;
using UnityEngine;

[Serializable]
public class playerSounds : MonoBehaviour
{
	public AudioClip footClip;
	public AudioClip jumpClip;
	public AudioClip fireClip;
	public AudioClip roboClip;
	public AudioClip landClip;
	public AudioClip scoutClip;
	[NonSerialized]
	public static AudioSource footSound;
	[NonSerialized]
	public static AudioSource jumpSound;
	[NonSerialized]
	public static AudioSource fireSound;
	[NonSerialized]
	public static AudioSource startSound;
	[NonSerialized]
	public static AudioSource roboSound;
	[NonSerialized]
	public static AudioSource landSound;
	[NonSerialized]
	public static AudioSource scoutSound;

	/// <summary>
	/// This runs in Awake, so the statics are set before the Start methods of other scripts in the
	/// scene can read them.
	/// </summary>
	public void  Awake (){
		startSound = AddAudio (fireClip, false, false, 1);
		fireSound = AddAudio (fireClip, false, false, 1);
		footSound = AddAudio (footClip, false, false, 1);
		jumpSound = AddAudio (jumpClip, false, false, 1);
		roboSound = AddAudio (roboClip, false, true, 1);
		scoutSound = AddAudio (scoutClip, false, true, 1);
		landSound = AddAudio (landClip, false, false, 1);
	}

	public void  Start (){
	}

	/// <summary>
	/// Each call adds a new component rather than reusing one, so repeated calls stack sources; a
	/// null clip still gives a source, but it plays nothing.
	/// </summary>
	public AudioSource AddAudio (AudioClip clip, bool  playAwake , bool  loop , float  vol ){
		AudioSource newAudio = ((AudioSource) gameObject.AddComponent(typeof(AudioSource)));
		newAudio.clip = clip;
		newAudio.playOnAwake = playAwake;
		newAudio.loop = loop;
		newAudio.volume = vol;
		
		return newAudio;
	}
}
