/*
 * Holds the joystick thresholds, axis inversion and gamepad flag, each with a default and a
 * PlayerPrefs key. OnAwake and OnLevelLoad both reload the stored values before GetGUI, which only
 * logs. Default copies the default fields into the live ones, resets and calibrates cInput, and
 * then saves.
 */
using UnityEngine;

public class GameSettingsInput : MonoBehaviour 
{
	public bool debugBehavior;
	
	// Joystick fields
	public float inputJoyThresholdV;
	/// <summary>
	/// The thresholds default to 15 vertically and 10 horizontally, and only Default applies them.
	/// </summary>
	public float inputJoyThresholdVDefault = 15;
	public string inputJoyThresholdVKey = "inputJoyThresholdV";
	
	public float inputJoyThresholdH;
	public float inputJoyThresholdHDefault = 10;
	public string inputJoyThresholdHKey = "inputJoyThresholdH";
	
	public bool useGamepad;
	public bool useGamepadDefault = true;
	public string useGamepadKey = "useGamepad";

	public bool invertJoyX;
	public bool invertJoyXDefault = false;
	public string invertJoyXKey = "invertJoyX";
	
	public bool invertJoyY;
	public bool invertJoyYDefault = false;
	public string invertJoyYKey = "invertJoyY";
	
	public virtual void OnAwake ()
	{
		Load();
		
		GetGUI ();		
	}
	
	public virtual void OnStart ()
	{
	}
	
	//	Gets called after each level load since we're using DontDestoryOnLoad
	//	for the GameSettings GameObject
	//	we basically start over from the top
	public virtual void OnLevelLoad ()
	{
		Load();
		GetGUI ();
	}
	
	//	Assigns the correct object to each field
	public virtual void GetGUI ()
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : Finding all Input GUI Objects.");	
		}
	}

	public virtual void Load ()
	{
		// GetFloat yields 0 for a missing key, so the threshold defaults take effect only after
		// Default has run and saved.
		inputJoyThresholdV = PlayerPrefs.GetFloat (inputJoyThresholdVKey);
		inputJoyThresholdH = PlayerPrefs.GetFloat (inputJoyThresholdHKey);
		invertJoyX = PlayerPrefsLib.GetBool (invertJoyXKey);
		invertJoyY = PlayerPrefsLib.GetBool (invertJoyYKey);
		useGamepad = PlayerPrefsLib.GetBool (useGamepadKey);
	}
	
	public virtual void Save ()
	{
		PlayerPrefs.SetFloat (inputJoyThresholdVKey, inputJoyThresholdV);
		PlayerPrefs.SetFloat (inputJoyThresholdHKey, inputJoyThresholdH);
		PlayerPrefsLib.SetBool (invertJoyXKey, invertJoyX);
		PlayerPrefsLib.SetBool (invertJoyYKey, invertJoyY);				
		PlayerPrefsLib.SetBool (useGamepadKey, useGamepad);
	}
	
	public virtual void GetDefaults ()
	{
	}
	
	public virtual void Default ()
	{
		inputJoyThresholdV = inputJoyThresholdVDefault;
		inputJoyThresholdH = inputJoyThresholdHDefault;
		invertJoyY = invertJoyYDefault;
		invertJoyX = invertJoyXDefault;
		useGamepad = useGamepadDefault;
		
		cInput.ResetInputs();
		cInput.Calibrate();
		// Saving last makes the restored defaults persist, so the next Load returns them.
		Save();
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
}
