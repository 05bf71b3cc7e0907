using UnityEngine;

[System.Serializable]
public class bgmSingleton : MonoBehaviour
{	
	bool initialized=false;
	
	/// debugBehavior
	/// Write extra information to console to help with debugging.
	public bool debugBehavior=false;
	
	/// bgmTag
	/// The tag, usable with GameObject.FindWithTag(), that is assigned to the object in the Unity Editor.
	public string bgmTag="BGM";
	
	/// *** PUBLIC FUNCTIONS ***
	/// Get()
	/// Gets the BGM Singleton that persists across scenes.
	/// Returns null and logs a warning if the bgmSingleton has not been assigned.
	
	
	/// *** Implementation of a C# Singleton ***
	/// Singleton
	[System.NonSerialized]
	private static bgmSingleton _instance; // keep a static reference to the singleton  	
	public bool muted=false;
	
	#region public virtual void Awake ()
	/// Awake()
	/// Attach the script this to a gameObject in your scene that will always be loaded, 
	/// preferably an empty game object created just for this purpose, you can also leave
	/// it attached to the object if you like.
	public virtual void Awake ()
	{
		if (debugBehavior)
			Debug.Log(gameObject.name+".bgmSingleton.Awake(): Attempting construction.");
		// Any object already carrying bgmTag counts as the live player, so a second copy loaded
		// with a new scene destroys itself and the music never restarts on a level change.
		if (GameObject.FindWithTag(bgmTag))
		{
			if (debugBehavior)
				Debug.Log(gameObject.name+".bgmSingleton.Awake(): Singleton already exists. Construction cancelled.");
			Destroy (gameObject);
			return;
		}
		// The tag must be set before the next scene loads, or the duplicate check above finds
		// nothing.
		gameObject.tag=bgmTag;
		_instance = this;
		DontDestroyOnLoad (this);
	}
	#endregion public virtual void Awake ()
	
	
	#region public virtual void Start ()
	bool startCountdown=false;
	float countdownAcc=0;
	public float countdownDuration=1;
	public virtual void Start ()
	{
		if(GameData.Get())
			volumeScale=GameData.Get().settings.sound.musicVolume;
		// Only a coming track change applies the new volume here; the same clip keeps its current
		// volume.
		if(sceneBGM.Get() && audio && audio.clip!=sceneBGM.Get().bgm)
			audio.volume=volumeScale*sceneBGM.Get().volumeScale;
		SetBGM();
		if(audio)
			audio.priority=bgmPriority;
	}
	#endregion public virtual void Start ()
	
	#region public virtual void OnLevelWasLoaded ()
	public virtual void OnLevelWasLoaded ()
	{
		if(GameData.Get())
			volumeScale=GameData.Get().settings.sound.musicVolume;
		// A new track starts silent on level load; volume is left at zero until SetVolume is
		// called.
		if(sceneBGM.Get() && audio && audio.clip!=sceneBGM.Get().bgm)
			audio.volume=0;
		SetBGM();
		if(audio)
			audio.priority=bgmPriority;
	}
	#endregion public virtual void OnLevelWasLoaded ()
	
	#region	public virtual void Update ()
	public virtual void Update ()
	{	
		// Runs when the track ends or was stopped: the scene clip is restored, then playback
		// resumes once countdownAcc reaches countdownDuration. With countdownDuration 1 at 60
		// frames per second, about 60 frames pass before Play().
		if (!audio.isPlaying)
			if(!muted)
			{
				ResetBGM();
				startCountdown=true;
				if(startCountdown)
				{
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
			if(muted)
				audio.Stop();
	}
	#endregion public virtual void Update ()
	
	#region public virtual void SetBGM ()
	public virtual void SetBGM ()
	{
		// Skipping when the clip already matches keeps the same track playing without restart
		// across scenes that share it.
		if (sceneBGM.Get() && audio.clip!=sceneBGM.Get().bgm)
		{
			audio.clip=sceneBGM.Get().bgm;
			if(!muted)
				audio.Play();
		}
	}
	#endregion public virtual void SetBGM ()
	
	#region public virtual void ResetBGM ()
	public virtual void ResetBGM ()
	{
		if (sceneBGM.Get() && audio.clip!=sceneBGM.Get().bgm)
			audio.clip=sceneBGM.Get().bgm;
	}
	#endregion
	
	#region public virtual void SetVolume (float v)
	public virtual void SetVolume (float v)
	{
		if(sceneBGM.Get())
		{
			if(audio)
				audio.volume=v*sceneBGM.Get().volumeScale;
			volumeScale=v;
		}
	}
	#endregion public virtual void SetVolume (float v)
	
	public SoundVolume soundVolume;
	
	public int bgmPriority=0;
	public float volumeScale=1f;
	
	#region public virtual void Mute ()
	public virtual void Mute ()
	{
		muted=true;
	}
	#endregion public virtual void Mute ()
	
	#region public virtual void Unmute ()
	public virtual void Unmute ()
	{
		muted=false;
	}
	#endregion public virtual void Unmute ()
	
	#region public static bgmSingleton Get () Singleton
	public static bgmSingleton Get ()
	{
		if (!_instance)
		{
		 	Debug.LogWarning ("bgmSingleton.Get(): Warning:  Instance was not found or is not valid.");
			return null;
		}
		return _instance;
	}
	#endregion public static bgmSingleton Get () Singleton
}
