/*
 * Plays the movie texture on this object's material from the start and lets Space toggle pause.
 * Once unpaused play time reaches durationTime, it stops the movie and asks the scene controller
 * to skip ahead.
 */
using UnityEngine;

[System.Serializable]
public class AutoplayMovie : MonoBehaviour
{
	public MovieTexture movie;
	public float		elapsedTime;
	public float		durationTime	=	1.0f;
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
	
	if(paused==false)
	{
		elapsedTime+=Time.deltaTime;
	// Paused time is not counted, so with durationTime 10 and a 3 s pause the skip comes after 13
	// s.
	if(elapsedTime>=durationTime)
		{
		movie.Stop();
		paused=true;
		OnStop();
		}
	}
	
}
	
public virtual void OnStop()
{
	sceneController.Get().SkipCinematic();
}




}
