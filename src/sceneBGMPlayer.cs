/*
 * Plays the scene's clip on this object's AudioSource. Awake and each level load swap in and start
 * sceneBGM's clip. Update restarts playback after a pause unless bgmSingleton is muted, and stops
 * it when muted.
 */
using UnityEngine;

[System.Serializable]
public class sceneBGMPlayer : MonoBehaviour {
	
	virtual public void Awake ()
	{
		SetBGM();
	}
	
	virtual public void OnLevelWasLoaded ()
	{
		SetBGM();
	}
	
	bool startCountdown=false;
	float countdownAcc=0;
	public float countdownDuration=1;
	virtual public void Update ()
	{
		if (!audio.isPlaying)
			if(!bgmSingleton.Get().muted)
			{
				ResetBGM();
				startCountdown=true;
				if(startCountdown)
				{
					// The accumulator keeps growing across frames while the source is silent; with
					// countdownDuration 1 at 60 fps, playback resumes after about 60 frames.
					countdownAcc+=Time.deltaTime;			
					if(countdownAcc>=countdownDuration)
					{			
						audio.Play();
						countdownAcc=0;
						startCountdown=false;
					}
				}
			}
			else
			{}
		else
			if(bgmSingleton.Get().muted)
				audio.Stop();
	}
	
	virtual public void SetBGM()
	{
		if(sceneBGM.Get() && audio.clip!=sceneBGM.Get().bgm)
		{
			audio.clip=sceneBGM.Get().bgm;
			audio.Play();
		}
	}
	
	virtual public void ResetBGM()
	{
		if(sceneBGM.Get() && audio.clip!=sceneBGM.Get().bgm)
			audio.clip=sceneBGM.Get().bgm;
	}
	
}
