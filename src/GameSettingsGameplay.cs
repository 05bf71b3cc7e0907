using UnityEngine;

/// <summary>
/// Gameplay settings have no stored values; the lifecycle methods match the other settings classes
/// so they can all be driven the same way.
/// </summary>
public class GameSettingsGameplay : MonoBehaviour 
{
	public bool debugBehavior;
	
	public virtual void OnAwake ()
	{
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
		GetGUI ();
	}
	
	//	Assigns the correct object to each field
	public virtual void GetGUI ()
	{
		if (debugBehavior)
		{
			Debug.Log ("GameSettings : Finding all Gameplay GUI Objects.");	
		}
	}
	
	public virtual void Load ()
	{
	}
	
	public virtual void Save ()
	{
	}
	
	public virtual void GetDefaults ()
	{
	}
	
	public virtual void Default ()
	{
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
