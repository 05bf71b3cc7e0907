/*
 * Persists and applies the frame-rate mode, vsync, quality level and screen resolution. Load reads
 * each PlayerPrefs key and applies the value as it goes, falling back to AUTO, vsync on,
 * defaultQualityLevel and the default width and height when a key is absent. Vsync and frame-rate
 * mode depend on each other: turning vsync on forces AUTO, turning it off replaces AUTO with 60,
 * and the manual fps steps are ignored while vsync is on. Several setters write their own keys
 * immediately, so those changes persist even without Save.
 */
using System.Collections;
using UnityEngine;

public class GameSettingsVideo : MonoBehaviour 
{
	public bool debugBehavior;
	
	public fpsModes fpsMode = fpsModes.AUTO;
	public string fpsModeKey = "fpsMode";
	
	public bool vsyncEnabled;
	public string vsyncEnabledKey = "vsyncEnabled";
	
	public string qualityLevelKey = "qualityLevel";
	public int defaultQualityLevel;
	private int savedQualityLevel;
	
	public string resolutionHeightKey = "resolutionHeight";
	public int defaultHeight = 768;
	private int savedResolutionHeight;
	
	public string resolutionWidthKey = "resolutionWidth";
	public int defaultWidth = 1024;
	private int savedResolutionWidth;
	
	public virtual void OnAwake ()
	{
	}
	
	public virtual void OnStart ()
	{		
	}
	
	public virtual void OnLevelLoad ()
	{
	}
	
	public virtual void Load ()
	{
		// A missing key means AUTO; SetTargetFps then writes the mode back and applies the
		// matching frame rate.
		if (PlayerPrefs.HasKey(fpsModeKey))	fpsMode =	 (fpsModes)PlayerPrefs.GetInt(fpsModeKey);
		else								fpsMode = fpsModes.AUTO;
		SetTargetFps(fpsMode);

		if (PlayerPrefs.HasKey(vsyncEnabledKey))	vsyncEnabled = PlayerPrefsLib.GetBool(vsyncEnabledKey);
		else										vsyncEnabled = true;
		// Runs as a coroutine because changing vsync may switch the fps mode, wait until the end
		// of the frame and reload the Settings scene.
		StartCoroutine( SetVsyncEnabled(vsyncEnabled) );
		
		
		if (PlayerPrefs.HasKey(qualityLevelKey))	savedQualityLevel = PlayerPrefs.GetInt(qualityLevelKey);
		else										savedQualityLevel = defaultQualityLevel;
		QualitySettings.SetQualityLevel(savedQualityLevel);
		
		
		// Both dimensions must be stored for either to be used; otherwise the pair falls back to
		// defaultWidth by defaultHeight.
		if (PlayerPrefs.HasKey(resolutionHeightKey)
			&& PlayerPrefs.HasKey(resolutionWidthKey))
		{
			savedResolutionHeight = PlayerPrefs.GetInt(resolutionHeightKey);
			savedResolutionWidth = PlayerPrefs.GetInt(resolutionWidthKey);	
		}
		else
		{
			savedResolutionHeight = defaultHeight;
			savedResolutionWidth = defaultWidth;	
		}
		
		//	we dont need to call this again if they just loaded +-)
		if (!Application.isEditor)
		{
			// The nested checks return only when both dimensions already match. With 1024x768
			// saved on a 1024x768 screen nothing happens, while on a 1920x1080 screen the game
			// switches to 1024x768 full screen.
			if (Screen.currentResolution.width == savedResolutionWidth)
			if (Screen.currentResolution.height == savedResolutionHeight)
			{
				return;	
			}
			Screen.SetResolution(savedResolutionWidth, savedResolutionHeight, true);
		}	
	}
	
	public virtual void Save ()
	{
		// Quality and resolution are read from the engine's current state, not from the saved
		// fields.
		PlayerPrefs.SetInt(fpsModeKey, (int)fpsMode);
		PlayerPrefsLib.SetBool(vsyncEnabledKey, vsyncEnabled);
		PlayerPrefs.SetInt(qualityLevelKey, (int)QualitySettings.currentLevel);
		PlayerPrefs.SetInt(resolutionHeightKey, Screen.currentResolution.height);
		PlayerPrefs.SetInt(resolutionWidthKey, Screen.currentResolution.width);
	}
	
	public virtual void GetDefaults ()
	{
	}
	
	public virtual void Default ()
	{	
		fpsMode = fpsModes.AUTO;
		SetTargetFps(fpsMode);
		
		vsyncEnabled = true;
		StartCoroutine( SetVsyncEnabled(vsyncEnabled) );
		
		QualitySettings.SetQualityLevel(defaultQualityLevel);
		
		if (!Application.isEditor)
		{
			Screen.SetResolution(defaultWidth, defaultHeight, true);
		}

		// Default writes these keys directly, while the fps mode and vsync are stored by
		// SetTargetFps and by EnableVsync or DisableVsync.
		PlayerPrefs.SetInt(qualityLevelKey, defaultQualityLevel);
		PlayerPrefs.SetInt(resolutionHeightKey, defaultHeight);
		PlayerPrefs.SetInt(resolutionWidthKey, defaultWidth);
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
	
	public virtual bool GetVsyncEnabled ()
	{
		return vsyncEnabled;
	}
	
	public virtual void ToggleVsync (bool vsync)
	{	
		StartCoroutine( SetVsyncEnabled(vsync) );
	}
	
	public virtual IEnumerator SetVsyncEnabled (bool vsync)
	{	
		if (vsync)
		{
			EnableVsync();

			// The reload happens only when the fps mode actually changes and the Settings scene is
			// the one loaded.
			if (fpsMode != fpsModes.AUTO)
			{
				SetTargetFps(fpsModes.AUTO);
				//bug: need to wait for the fps to take effect so we dont reload the level too quickly
				yield return new WaitForEndOfFrame();
				
				if (Application.loadedLevelName == "Settings")
				{
					Application.LoadLevel("Settings");	
				}
			}
		}
		else
		{
			DisableVsync();
			
			//	if the user was on auto fps, fall back to 60.
			if (fpsMode == fpsModes.AUTO)
			{
				SetTargetFps(fpsModes.SIXTY);
				//bug: need to wait for the fps to take effect so we dont reload the level too quickly
				yield return new WaitForEndOfFrame();

				if (Application.loadedLevelName == "Settings")
				{
					Application.LoadLevel("Settings");
				}
			}
		}	
	}
	
	public virtual void EnableVsync ()
	{
		if (debugBehavior)
		{
			Debug.Log ("Video: Enabling vsync.");
		}

		vsyncEnabled = true;
		PlayerPrefsLib.SetBool(vsyncEnabledKey, vsyncEnabled);
		// A vSyncCount of 2 waits for every second vertical blank, for example 30 frames per
		// second on a 60 Hz display.
		QualitySettings.vSyncCount = 2;	
	}
	
	public virtual void DisableVsync ()
	{
		if (debugBehavior)
		{
			Debug.Log ("Video: Disabling vsync.");
		}

		vsyncEnabled = false;
		PlayerPrefsLib.SetBool(vsyncEnabledKey, vsyncEnabled);
		QualitySettings.vSyncCount = 0;		
	}
	
	public virtual void IncreaseFpsMode ()
	{
		if (vsyncEnabled)
		{
			return;	
		}
		
		fpsModes newMode = fpsMode;

		// Steps 30 to 60 and 60 to 120; at 120 or AUTO the mode stays the same, yet the level is
		// still reloaded.
		switch(fpsMode)
		{
			case fpsModes.THIRTY:
				newMode = fpsModes.SIXTY;
				break;
			case fpsModes.SIXTY:
				newMode = fpsModes.ONETWENTY;
				break;
		}

		SetTargetFps(newMode);
		
		// reload level
		Application.LoadLevel(Application.loadedLevel);
		
	}
	
	public virtual void DecreaseFpsMode ()
	{
		if (vsyncEnabled)
		{
			return;	
		}
		fpsModes newMode = fpsMode;

		// Steps 120 to 60 and 60 to 30; at 30 and AUTO the mode is unchanged.
		switch(fpsMode)
		{
			case fpsModes.SIXTY:
				newMode = fpsModes.THIRTY;
				break;
			case fpsModes.ONETWENTY:
				newMode = fpsModes.SIXTY;
				break;
		}

		SetTargetFps(newMode);
		
		// reload level
		Application.LoadLevel(Application.loadedLevel);
		
	}
	
	public virtual void SetTargetFps (fpsModes mode)
	{
		// Stores the new mode, so it lasts even when Save is not called.
		PlayerPrefs.SetInt(fpsModeKey, (int)mode);
		int target = GetTargetFps(mode);
		
		fpsMode = mode;
		
		if (debugBehavior)
		{
			Debug.Log ("Video: Setting target fps to [" + target + "]");
		}

		// The frame rate is assigned only when it differs from the current target.
		if (Application.targetFrameRate != target)
		{
			Application.targetFrameRate = target;	
		}
	}
	
	public virtual fpsModes GetFpsMode ()
	{
		return fpsMode;	
	}
	
	public virtual string GetFpsModeLabel ()
	{
		// Stays null for any mode other than the four listed.
		string toReturn = null;
		
		if (fpsModes.THIRTY == fpsMode)
		{
			toReturn = "30 FPS";	
		}
		
		if (fpsModes.SIXTY == fpsMode)
		{
			toReturn =  "60 FPS";	
		}
		
		if (fpsModes.ONETWENTY == fpsMode)
		{
			toReturn =  "120 FPS";	
		}
		
		if (fpsModes.AUTO == fpsMode)
		{
			toReturn = "AUTO";
		}
		
		return toReturn;
	}
	
	public virtual int GetTargetFps (fpsModes mode)
	{
		switch(mode)
		{
			case fpsModes.THIRTY :
				return 30;
			case fpsModes.SIXTY :
				return 60;
			case fpsModes.ONETWENTY :
				return 120;
			case fpsModes.AUTO :
				// -1 lets the platform use its default frame rate, and it is also returned for any
				// unlisted mode.
				return -1;
		}
		
		return -1;
	}
}
