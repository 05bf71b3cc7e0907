/*
 * Keeps the master and music volume settings in step across PlayerPrefs, the audio system and a
 * set of tagged on/off buttons, sliders and percent labels. GetGUI finds the GUI objects by tag.
 * Setup then loads the four stored values and pushes each one through its setter, which applies it
 * to AudioListener or the background-music singleton and refreshes the matching widgets. The
 * volume setters write their PlayerPrefs key at once, while the enabled flags are written only by
 * Save, which every toggle and slider handler calls after its setter. After a level load, the GUI
 * is looked up again and Setup waits until the end of that frame.
 */
using System.Collections;
using UnityEngine;

public class GameSettingsAudio : MonoBehaviour
{
	public bool debugBehavior;
	
	//	GUI stuff
	private GameObject musicButtonOn;
	/// <summary>
	/// Each Tag string names the Unity tag used to find the object in the private field above it,
	/// so the scene object must carry exactly that tag to be found.
	/// </summary>
	public string musicButtonOnTag = "musicButtonOn";
	private GameObject musicButtonOff;
	public string musicButtonOffTag = "musicButtonOff";
	private GameObject musicVolumeSlider;
	public string musicVolumeSliderTag = "musicVolumeSlider";
	private GameObject musicVolumeLabel;
	public string musicVolumeLabelTag = "musicVolumeLabel";
	
	// Music fields
	public float defaultMusicVolume;
	// The master (current and temp saved) value of the music volume
	public float musicVolume;
	/// <summary>
	/// PlayerPrefs key written by both SetMusicVolume and Save.
	/// </summary>
	public string musicVolumeKey = "musicVolume";
	
	/// <summary>
	/// Applied by Default through SetMusicEnabled, but not persisted until Save runs.
	/// </summary>
	public bool defaultMusicEnabled;
	// The master (current and temp saved) value of the bool isMusic
	public bool musicEnabled;
	public string musicEnabledKey = "musicEnabled";
	
	//	GUI stuff
	private GameObject masterButtonOn;
	public string masterButtonOnTag = "masterButtonOn";
	private GameObject masterButtonOff;
	public string masterButtonOffTag = "masterButtonOff";
	private GameObject masterVolumeSlider;
	public string masterVolumeSliderTag = "masterVolumeSlider";
	private GameObject masterVolumeLabel;
	public string masterVolumeLabelTag = "masterVolumeLabel";
	
	// Master volume fields
	public float defaultMasterVolume;
	// The master (current and temp saved) value of the master volume
	public float masterVolume;
	public string masterVolumeKey = "masterVolume";
	
	public bool defaultMasterEnabled;
	// The master (current and temp saved) value of the bool isMasterEnabled
	public bool masterEnabled;
	public string masterEnabledKey = "masterEnabled";
	
	/// <summary>
	/// These hooks are not Unity's Awake or Start messages, so they run only when something calls
	/// them.
	/// </summary>
	public virtual void OnAwake ()
	{
		GetGUI ();
	}
	
	public virtual void OnStart ()
	{
		Setup ();
	}
	
	//	Gets called after each level load since we're using DontDestoryOnLoad
	//	for the GameSettings GameObject
	//	we basically start over from the top
	public virtual IEnumerator OnLevelLoad ()
	{
		// As an iterator, this body runs only when started as a coroutine; the GUI lookup happens
		// at once, and Setup is deferred to the end of the frame.
		GetGUI ();
			yield return new WaitForEndOfFrame();

		Setup ();
	}
	
	//	Assigns the correct object to each field
	public virtual void GetGUI ()
	{
		// Each lookup is skipped while its field still holds a live object. Unity's bool
		// conversion treats a destroyed object as false, so references left over from a previous
		// scene are looked up again after a level load.
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : Finding all Audio GUI Objects.");	
		}

		if (!musicVolumeLabel)
		{
			musicVolumeLabel = FindGameObjectWithTag (musicVolumeLabelTag);
		}

		if (!musicButtonOn)
		{
			musicButtonOn = FindGameObjectWithTag (musicButtonOnTag);
		}
		
		if (!musicButtonOff)
		{
			musicButtonOff = FindGameObjectWithTag (musicButtonOffTag);
		}

		
		if (!musicVolumeSlider)
		{
			musicVolumeSlider = FindGameObjectWithTag (musicVolumeSliderTag);
		}
		
		
		if (!masterVolumeLabel)
		{
			masterVolumeLabel = FindGameObjectWithTag (masterVolumeLabelTag);
		}
		
		if (!masterButtonOn)
		{
			masterButtonOn = FindGameObjectWithTag (masterButtonOnTag);
		}
		
		if (!masterButtonOff)
		{
			masterButtonOff = FindGameObjectWithTag (masterButtonOffTag);
		}

		
		if (!masterVolumeSlider)
		{
			masterVolumeSlider = FindGameObjectWithTag (masterVolumeSliderTag);
		}
	}

	/// <summary>
	/// Returns one active object carrying the tag, or null if there is none, and runs the Unity
	/// lookup twice when a match exists. GameObject.FindGameObjectWithTag throws if the tag is not
	/// defined in the project's tag list.
	/// </summary>
	public virtual GameObject FindGameObjectWithTag (string tag)
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : Looking for GameObject with tag : [" + tag + "]");
		}
		
		if (GameObject.FindGameObjectWithTag (tag))
		{	
			return GameObject.FindGameObjectWithTag (tag);
		}
		else
		{
			if (debugBehavior)
			{
				Debug.LogWarning ("WARNING: GameSettings : no GameObject in scene with tag : [" + tag + "]");
			}
			return null;
		}
	}
	
	public virtual void Load ()
	{
		// PlayerPrefs.GetFloat returns 0 for a missing key, so on a first run both volumes load as
		// 0 rather than the default fields.
		masterVolume = PlayerPrefs.GetFloat (masterVolumeKey);
		masterEnabled = PlayerPrefsLib.GetBool (masterEnabledKey);
		musicVolume = PlayerPrefs.GetFloat (musicVolumeKey);
		musicEnabled = PlayerPrefsLib.GetBool (musicEnabledKey);
	}
	
	public virtual void Save ()
	{
		// The volume keys are already written by their setters, so what this adds is mainly the
		// two enabled flags.
		PlayerPrefs.SetFloat (masterVolumeKey, masterVolume);
		PlayerPrefsLib.SetBool (masterEnabledKey, masterEnabled);
		PlayerPrefs.SetFloat (musicVolumeKey, musicVolume);
		PlayerPrefsLib.SetBool (musicEnabledKey, musicEnabled);
	}
	
	public virtual void GetDefaults ()
	{
	}
	
	public virtual void Default ()
	{		
		// Each setter applies and displays its default, and the volume setters also store their
		// keys, but the enabled flags stay unsaved until Save.
		SetMusicVolume (defaultMusicVolume);
		SetMusicEnabled (defaultMusicEnabled);
		SetMasterVolume (defaultMasterVolume);
		SetMasterEnabled (defaultMasterEnabled);
	}
	
	public virtual void Apply ()
	{
	}

	public virtual void forceApply ()
	{
	}

	public virtual void Revert ()
	{				
	}

	public virtual void Setup ()
	{
		// Load runs first so that the setters below reapply the stored values, bringing the audio
		// and every found widget in line with PlayerPrefs.
		Load();

		SetMusicVolume (musicVolume);
		SetMusicEnabled (musicEnabled);
		SetMasterVolume (masterVolume);
		SetMasterEnabled (masterEnabled);
	}

	public virtual void SetMusicVolume (float f)
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : SetMusicVolume with value : [" + f + "]");
		}
		
		// The check only leaves musicVolume equal to f; the rest always runs, so passing the
		// current value still refreshes the player, slider, label and stored key.
		if (musicVolume != f)
		{
			musicVolume = f;
		}
		//	DO IT :)
		if (bgmSingleton.Get())
		{
			// Music is changed only when the singleton exists; otherwise only the GUI and
			// PlayerPrefs are updated.
			bgmSingleton.Get().SetVolume (musicVolume);
		}

		SetMusicVolumeSlider (musicVolume);
		SetMusicVolumeLabel (musicVolume);
				
		PlayerPrefs.SetFloat (musicVolumeKey, musicVolume);
	}	
	
	/// <summary>
	/// Skipped when no slider was found; the found object is expected to carry a UISlider
	/// component.
	/// </summary>
	public virtual void SetMusicVolumeSlider (float v)
	{
		if(musicVolumeSlider) 
			((UISlider)(musicVolumeSlider.GetComponent(typeof(UISlider)))).sliderValue = v;
	}
	
	public virtual void SetMusicVolumeLabel (float v)
	{		
		// Volume is shown as a whole percent: 0.456 becomes 45.6, which is written as "46%".
		float percent = v * 100;
		if(musicVolumeLabel) 
			((UILabel)(musicVolumeLabel.GetComponent(typeof(UILabel)))).text = percent.ToString("F0")+"%";
	}

	public virtual void SetMusicEnabled (bool b)
	{
		if (musicEnabled != b)
		{
			musicEnabled = b;
		}
		// Dispatches on the flag on every call, so the buttons are resynced even when b equals the
		// current value.
		if (musicEnabled)	OnMusicEnabled();
			else			OnMusicDisabled();
	}

	public virtual void OnMusicEnabled ()
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : SetMusicEnabled with value : [ TRUE ]");
		}

		if (bgmSingleton.Get()) 
		{
			bgmSingleton.Get().Unmute();
		}
		// Only one of the two buttons stays visible: the On button while music plays, the Off
		// button while it is muted.
		if (musicButtonOn)	musicButtonOn.SetActive(true);
		if ( musicButtonOff)	musicButtonOff.SetActive(false);
	}

	public virtual void OnMusicDisabled ()
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : SetMusicEnabled with value : [ FALSE ]");
		}
		
		if (bgmSingleton.Get()) 
		{
			bgmSingleton.Get().Mute();
		}
		if (musicButtonOn)	musicButtonOn.SetActive(false);
		if (musicButtonOff)	musicButtonOff.SetActive(true);
	}
	
	public virtual void SetMasterVolume (float f)
	{		
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : SetMasterVolume with value : [" + f + "]");
		}
		
		// Master volume goes to AudioListener.volume, which scales all audio globally, and then to
		// the slider, the label and the PlayerPrefs key.
		if (masterVolume != f)
		{
			masterVolume = f;
		}
		//	DO IT :)
		AudioListener.volume = masterVolume;
		SetMasterVolumeSlider (masterVolume);
		SetMasterVolumeLabel (masterVolume);
		
		PlayerPrefs.SetFloat (masterVolumeKey, masterVolume);
	}
	
	public virtual void SetMasterVolumeSlider (float v)
	{
		if(masterVolumeSlider) 
			((UISlider)(masterVolumeSlider.GetComponent(typeof(UISlider)))).sliderValue = v;
	}
	
	public virtual void SetMasterVolumeLabel (float v)
	{		
		float percent = v * 100;
		if(masterVolumeLabel) 
			((UILabel)(masterVolumeLabel.GetComponent(typeof(UILabel)))).text = percent.ToString("F0")+"%";
	}
	
	public virtual void SetMasterEnabled (bool b)
	{
		if (masterEnabled != b)
		{
			masterEnabled = b;
		}
		if (masterEnabled) 	OnMasterEnabled();
			else			OnMasterDisabled();
	}
	
	public virtual void OnMasterEnabled ()
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : SetMasterEnabled with value : [ TRUE ]");
		}

		if(typeof(AudioListener)!=null) AudioListener.pause = false;
		if (masterButtonOn)				masterButtonOn.SetActive(true);
		if (masterButtonOff)			masterButtonOff.SetActive(false);
	}
	
	public virtual void OnMasterDisabled ()
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : SetMasterEnabled with value : [ FALSE ]");
		}

		// Disabling pauses the AudioListener instead of zeroing the volume, so masterVolume is
		// kept for when audio is enabled again.
		if(typeof(AudioListener)!=null) AudioListener.pause = true;
		if (masterButtonOn)				masterButtonOn.SetActive(false);
		if (masterButtonOff)			masterButtonOff.SetActive(true);
	}
	
	/// <summary>
	/// Toggle and slider handlers apply the change first and then call Save, so all four values
	/// persist immediately.
	/// </summary>
	public virtual void ToggleMusicOn ()
	{
		SetMusicEnabled(true);
		Save ();
	}
	
	public virtual void ToggleMusicOff ()
	{
		SetMusicEnabled(false);
		Save ();
	}
	
	public virtual void ToggleMasterOn ()
	{
		SetMasterEnabled(true);
		Save ();
	}
	
	public virtual void ToggleMasterOff ()
	{
		SetMasterEnabled(false);
		Save ();
	}
	
	/// <summary>
	/// SetMusicVolume already stores the volume key; Save additionally writes the other three
	/// values.
	/// </summary>
	public virtual void OnMusicVolumeSliderChange (float val)
	{
		SetMusicVolume(val);
		Save ();
	}
	
	public virtual void OnMasterVolumeSliderChange (float val)
	{
		SetMasterVolume(val);
		Save ();
	}
}
