/*
 * Loops the movie texture on this object's material, with Space toggling pause. Once unpaused play
 * time reaches durationTime, the movie stops, the timer resets and a coroutine restarts playback.
 * clip and audiosrc are never read here.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AutoplayMovieMainMenu : MonoBehaviour
{
	public MovieTexture movie;
	public AudioClip	clip;
	public AudioSource	audiosrc;
	public float		elapsedTime;
	public float		durationTime		=	1.0f;
	public bool			paused;




public virtual void Start()
{
	elapsedTime=0;
	paused = false;

	movie = renderer.material.mainTexture as MovieTexture;
	movie.Stop();
	movie.Play();
}

public virtual void Update()
{
	if(Input.GetKeyUp(KeyCode.Space))
	{
		if(paused)
		{
			paused=false;
			movie.Play();
		}
		else
		{
			paused=true;
			movie.Pause();
		}
	}
	
	if(paused == false)
	{
		elapsedTime += Time.deltaTime;
	if(elapsedTime >= durationTime)
		{
		movie.Stop();
		paused = true;
		// Resetting the timer starts the count again for the next pass, which OnStop begins at the
		// end of the frame.
		elapsedTime = 0;
		StartCoroutine( OnStop() );
		}
	}
}
	
public virtual IEnumerator OnStop()
{
	yield return new WaitForEndOfFrame();
	paused = false;
	movie.Play();
}




}
