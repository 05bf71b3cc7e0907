/*
 * On Awake, puts clip on the object's AudioSource and plays it from the start, stopping any
 * current playback first; without a source it only logs.
 */
using UnityEngine;

[System.Serializable]
public class backgroundSound : MonoBehaviour {

public AudioClip clip;

	public virtual void  Awake (){
	    if( audio && !audio.isPlaying ){
	        audio.clip = clip;
	        audio.Play(); 
	    }else if( audio && audio.isPlaying ){
	        audio.Stop();
	        audio.clip = clip;
	        audio.Play();
		}else
			print(gameObject.name + ".backgroundSound.Awake(): No audio source found on game object." ); 
	}
}
