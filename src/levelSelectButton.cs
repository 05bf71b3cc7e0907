using UnityEngine;

[System.Serializable]
public class levelSelectButton : MonoBehaviour
{
	public string sceneName = string.Empty;
    public int sceneIndex;
    public UIButton button;
    public UISprite buttonSprite;
    public UILabel buttonLabel;
    
    public bool deactiveSpriteChanges;
    public Color deactiveSpriteColor = new Color(0, 0, 0);
    public float deactiveSpriteAlpha = 1f;
    
    public bool deactiveLabelChanges;
    public Color deactiveLabelColor = new Color(1,1,1);
    /// <summary>
    /// Defaults to 0, so enabling deactiveLabelChanges without setting this hides the label.
    /// </summary>
    public float deactiveLabelAlpha;
    
    public bool activeSpriteChanges;
    public Color activeSpriteColor = new Color(1, 1, 1);
    public float activeSpriteAlpha = 1f;
    
    public bool activeLabelChanges;
    public Color activeLabelColor = new Color(0, 0, 0);
    public float activeLabelAlpha = 1f;
    
    bool buttonEnabled = true;
    bool initialized;
    public bool canBeDisabled = true;
    
    public sceneController sc;
    
    public virtual void Awake()
    {
        // Every button starts locked in Awake; Initialize later unlocks it from saved progress.
        DisableButtonForced();
    }
    
    /// <summary>
    /// Sets the button state from the saved level progress
    /// </summary>
    public virtual void Initialize()
    {
        if(!canBeDisabled)   EnableButtonForced();
        else
        {
            // Index 0 stays in whatever state Awake left it, disabled unless canBeDisabled is
            // false.
            if(sceneIndex == 0) return;
			
			
            // sceneIndex must be inside ep1Levels; a value of 1 means the level is unlocked,
            // anything else keeps it disabled.
            if(GameData.Get() && (GameData.Get().ep1Levels[sceneIndex] == 1))   EnableButton();
        }
    }
    
    /// <summary>
    /// Update
    /// </summary>
    public virtual void Update()
    {
        // Initialization waits for the first Update, after every Awake has run, and happens only
        // once even if GameData is not yet available.
        if(!initialized)
        {
            Initialize();
            initialized = true;
		}
	}
	
	/// <summary>
	/// Disable this button if it can be disabled
	/// </summary>
	public virtual void DisableButton()
	{
		if(!canBeDisabled) return;
		
		DisableButtonForced();
	}
	
	/// <summary>
	/// Disable the button, ignoring canBeDisabled
	/// </summary>
	public virtual void DisableButtonForced()
	{
		//Sprite and it's label
		if(buttonSprite && deactiveSpriteChanges)
		{
			buttonSprite.color = deactiveSpriteColor;
			// The colour is applied first, then its alpha is replaced, so the colour field's own
			// alpha is ignored.
			var color = buttonSprite.color;
			color.a = deactiveSpriteAlpha;
			buttonSprite.color = color;
		}
		
		if(buttonLabel && deactiveLabelChanges)
		{	
            buttonLabel.color = deactiveLabelColor;
			var color = buttonLabel.color;
			color.a = deactiveLabelAlpha;
			buttonLabel.color = color;
		}
		
		//The actual button
		if(button)	button.gameObject.collider.enabled = false;
		
		//Reset flag
		buttonEnabled = false;
	}
	
	/// <summary>
	/// Enable this button if it can be disabled
	/// </summary>
	public virtual void EnableButton()
	{
		if(!canBeDisabled) return;
		
		EnableButtonForced();
	}
	
	/// <summary>
	/// Enables the button, ignoring canBeDisabled
	/// </summary>
	public virtual void EnableButtonForced()
	{
		//Sprite and it's label
		if(buttonSprite && activeSpriteChanges)
		{
			buttonSprite.color = activeSpriteColor;
			var color = buttonSprite.color;
			color.a = activeSpriteAlpha;
			buttonSprite.color = color;
		}
		
		if(buttonLabel && activeLabelChanges)
		{	
            buttonLabel.color = activeLabelColor;
			var color = buttonLabel.color;
			color.a = activeLabelAlpha;
			buttonLabel.color = color;
		}
		
		//The actual button
		if(button)	button.gameObject.collider.enabled = true;
		
		//Reset flag
		buttonEnabled = true;
	}
	
    /// <summary>
    /// On click.
    /// </summary>
    public virtual void OnClickAction()
    {
        // Rechecks the unlock state from saved data rather than buttonEnabled, and assumes
        // GameData exists.
        if(GameData.Get().ep1Levels[sceneIndex] == 1)
        {
			// Choosing a level from this menu always starts a normal run with both ironman flags
			// cleared.
			GameData.Get().isHardMode = false;
			GameData.Get().ironmanValid = false;
			GameData.Get().ironmanHardValid = false;
            if(sceneName != string.Empty && sceneName != null  && sc)
            {
                //Update the count of "Games Played" achievement
				if(achievementSys.Get()) achievementSys.Get().stats.gameCount += 1;
                // The game count only rises when a scene is actually loaded.
                sc.LoadScene(sceneName);
            }
        }
    }
}
