/*
 * Shows one achievement as locked or unlocked. UpdateValue fills value once through the
 * overridable DoStart. It then compares value with minValueForTrophy, and Lock or Unlock sets the
 * text, colors and sprite of whichever of sprite, nameLabel and descLabel are assigned.
 */
using UnityEngine;

[System.Serializable()]
public class TrophyBox : MonoBehaviour 
{
	public UISprite sprite;
	public UILabel nameLabel;
	public UILabel descLabel;

	public string lockedName = "Achievement 1.";
	public string lockedDesc = "Achievement locked.";
	public string lockedSpriteName = "Locked";
	public Color lockedNameColor = new Color(1,1,1,0.5f);
	public Color lockedDescColor = new Color(1,1,1,0.5f);
	public Color lockedSpriteColor = new Color(1,1,1,0.5f);

	public string unlockedName = "Achievement 1!";
	public string unlockedDesc = "Achievement unlocked.";
	public string unlockedSpriteName = "circle";
	public Color unlockedNameColor = new Color(1,1,1,1);
	public Color unlockedDescColor = new Color(1,1,1,1);
	public Color unlockedSpriteColor = new Color(1,1,1,1);

	protected bool unlocked;
	/// <summary>
	/// This is never cleared, so DoStart reads its source only once per component lifetime.
	/// </summary>
	protected bool init;
	
	public float value;
	/// <summary>
	/// A trophy counts as unlocked at or above this threshold.
	/// </summary>
	public float minValueForTrophy = 1;
	
	/// <summary>
	/// When false, the only refresh happens at Start.
	/// </summary>
	public bool update;

	#region manage update
	public virtual void Start() { UpdateValue(); }
	public virtual void LateUpdate() { if( update ) UpdateValue(); }
	#endregion

	public virtual void UpdateValue()
	{
		if(!init) { DoStart(); init = true; }

		// For example, value 0 against the default threshold of 1 locks the trophy, while value 1
		// unlocks it.
		if(value < minValueForTrophy)
			Lock();
		else
			Unlock();
	}
	
	public virtual void DoStart() { value = 0; }
	
	public virtual void Unlock()
	{
		if(sprite)
		{
			sprite.color = unlockedSpriteColor;
			// An empty or null name keeps the current sprite and changes only its color.
			if(unlockedSpriteName != string.Empty && unlockedSpriteName != null) sprite.spriteName = unlockedSpriteName;
		}

		if(nameLabel)
		{
			sGUI.setGUIText(nameLabel, unlockedName);
			nameLabel.color = unlockedNameColor;
		}

		if(descLabel)
		{
			sGUI.setGUIText(descLabel, unlockedDesc);
			descLabel.color = unlockedDescColor;
		}
	}
	
	public virtual void Lock()
	{
		if(sprite)
		{
			sprite.color = lockedSpriteColor;
			if(lockedSpriteName != string.Empty && lockedSpriteName != null) sprite.spriteName = lockedSpriteName;
		}

		if(nameLabel)
		{
			sGUI.setGUIText(nameLabel, lockedName);
			nameLabel.color = lockedNameColor;
		}

		if(descLabel)
		{
			sGUI.setGUIText(descLabel, lockedDesc);
			descLabel.color = lockedDescColor;
		}

	}
}
