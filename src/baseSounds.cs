/*
 * Base sound component: Start and every level load call OnReset, which runs the overridable
 * SetupSounds, and AddAudio attaches a configured AudioSource to this object.
 */
using UnityEngine;

[System.Serializable]
public class baseSounds : MonoBehaviour {

	public int priority = 128;
	
	/// <summary>
	/// The priority parameter hides the field of the same name, so callers pass the field in
	/// explicitly.
	/// </summary>
	public virtual AudioSource AddAudio(AudioClip clip, bool playAwake, bool loop, float vol,int priority) {
		AudioSource newAudio = (AudioSource)gameObject.AddComponent(typeof(AudioSource));
		newAudio.clip = clip;
		newAudio.playOnAwake = playAwake;
		newAudio.loop = loop;
		newAudio.volume = vol;
		newAudio.priority = priority;
		
		return newAudio;
	}
	
	public virtual void Start () {
		OnReset();
	}

	public virtual void OnLevelWasLoaded () {
		OnReset ();
	}

	public virtual void OnReset() {
		SetupSounds();
	}

	public virtual void SetupSounds() {

	}

	public virtual void Play(AudioSource src) {
		if (src) {
			src.Play();
		}
	}

}
