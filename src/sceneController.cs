/*
 * Handles scene navigation and menus. Awake stores this instance in a static field that Get
 * returns, so other scripts can skip cinematics or load scenes through it. Most navigation goes
 * through LoadScene, which saves GameData before Application.LoadLevel. ShowStats, Trophies, Reset
 * and ConfirmResetSettings call LoadLevel directly and skip that save. The game-start methods seed
 * lives, score and counters in PlayerPrefs before loading.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class sceneController : MonoBehaviour
{

	public string		newScene				=	"Test";
	public string		newSceneHard			=	"Test";
	public string		survScene				=	"survival";
	/// <summary>
	/// If this stays empty, LoadNextScene loads nothing, because LoadScene ignores an empty name.
	/// </summary>
	public string		nextScene				=	string.Empty;
	/// <summary>
	/// Because the field is static, it keeps its value across scene loads for the rest of the
	/// session.
	/// </summary>
	[System.NonSerialized]
	public static string contScene;
	
	public bool			debugBehavior			=	false;
	
	public GameObject	stats;
	public GameObject[]	pages;
	/// <summary>
	/// Index into pages used by NextPage.
	/// </summary>
	public int			i;
	
	public UILabel		NextButton;
	public GameObject	Next;
	
	public GameObject	popupPanel;
	public GameObject	popupLabel;
	public GameObject	popupYesBtn;
	public GameObject	popupNoBtn;
	
	public GameObject	menuPanel;
	public GameObject	cheevsObject;
	
	public GameObject	graphicsettingsPanel;
	public GameObject	inputSettingsPanel;
	public GameObject	hotkeySettingsPanel;
	public GameObject	audioSettingsPanel;
	
	public bool			reverting				=	false;
	
	private bool		skipShowing				=	false;
	public GameObject	skipButton;
	public string		skipButtonName			=	"Pause";
	public string		joySkipButtonName		=	"Joy Pause";
	
	[System.NonSerialized]
	static private sceneController _instance;
	
	public int	StartingLives			=	3;
	public int	StartingLivesHard		=	1;
	public int	StartingHealthHard		=	3;
	
	
	
//	FUNCTIONS
	
	public virtual void Awake()
	{
		// Each instance that wakes overwrites the field, so the last one awakened wins.
		_instance	=	this;
	}
	
	static public sceneController Get()
	{
		// Unity's bool test treats a destroyed instance as missing, so this returns null rather
		// than the destroyed object.
		if (!_instance)
			return null;
		return _instance;
	}
	
	public virtual void Start()
	{
		if (popupPanel)
			popupPanel.SetActive( false );
		
		if (GameData.Get())
			GameData.Get().SetCurrentScene( Application.loadedLevelName );
		
		if (!Screen.showCursor)
			Screen.showCursor	=	true;
		
		if (skipButton && skipButton.activeSelf && !skipShowing)
			skipButton.SetActive( false );
	}
	
	public virtual void Update()
	{
		if (!skipButton)
			return;
		
		// The first release of either button only reveals skipButton. Each later release skips,
		// using SkipCredits in the Credits scene and SkipCinematic anywhere else.
		if (cInput.GetButtonUp(skipButtonName) || cInput.GetButtonUp(joySkipButtonName))
			if(!skipShowing)
			{
				skipShowing = true;
				skipButton.SetActive(true);
			}
			else if(Application.loadedLevelName == "Credits")
				{
					SkipCredits();
				}
				else
				{
					SkipCinematic();
				}
	}
	
	public virtual void QuitToMenu()
	{
		LoadScene( "MainMenu" );
	}
	
	public virtual void LoadSelect()
	{
		LoadScene( "LevelSelect" );
	}
	
	public virtual void SkipCinematic()
	{
		// Pauses the movie on the main camera, if one exists, before loading nextScene.
		if( Camera.main )
			((AdvancedMovieTexture)Camera.main.GetComponent(typeof(AdvancedMovieTexture))).PauseMovie();
		
		LoadNextScene();
	}
	
	public virtual void SkipCredits()
	{
		LoadNextScene();
	}
	
	public virtual void LoadNextScene()
	{
		LoadScene( nextScene );
	}
	
	public virtual void ContinueGame()
	{
		// Without a "continue" key, the static contScene from earlier in the session is used.
		// gameCount goes up even if no scene is then loaded.
		if( PlayerPrefs.HasKey("continue"))
		contScene = PlayerPrefs.GetString("continue");
		
		if (achievementSys.Get())
			achievementSys.Get().stats.gameCount++;
		
		if( contScene != null && contScene != string.Empty && contScene != null )
		           	LoadScene( contScene );
	}
	
	public virtual void StartGame()
	{
		LoadScene( "GameStart" );
	}
	
	public virtual void StartGameNormal()
	{
		// Normal mode sets only ironmanValid. StartGameHard sets only ironmanHardValid instead and
		// also stores SavedHealth.
		GameData.Get().isHardMode			=	false;
		GameData.Get().ironmanValid			=	true;
		GameData.Get().ironmanHardValid		=	false;
		PlayerPrefs.SetInt( "Player Lives", StartingLives );
		PlayerPrefs.SetInt( "Player Score", 0 );
		PlayerPrefs.SetInt( "sdPointsSinceLastLife", 0 );
		PlayerPrefs.SetInt( "sdTimeElapsedSession", 0 );
		
		if (achievementSys.Get())
			achievementSys.Get().stats.gameCount++;
		
		LoadScene( newScene );
	}
	
	public virtual void StartGameHard()
	{
		GameData.Get().isHardMode			=	true;
		GameData.Get().ironmanValid			=	false;
		GameData.Get().ironmanHardValid		=	true;
		PlayerPrefs.SetInt( "Player Lives", StartingLivesHard );
		PlayerPrefs.SetInt( "Player Score", 0 );
		PlayerPrefs.SetInt( "sdPointsSinceLastLife", 0 );
		PlayerPrefs.SetInt( "sdTimeElapsedSession", 0 );
		PlayerPrefs.SetFloat( "SavedHealth", StartingHealthHard );
		
		if (achievementSys.Get())
			achievementSys.Get().stats.gameCount++;
		
		LoadScene( newSceneHard );
	}
	
	public virtual void StartSurvival()
	{
		LoadScene( survScene );
	}
	
	public virtual void ExitGame()
	{
		// This only raises GameData.quitGame; nothing in this class quits the application.
		GameData.Get().quitGame = true;
	}
	
	public virtual void Stats()
	{
		LoadScene( "Stats" );
	}
	
	public virtual void Settings()
	{
		LoadScene( "Settings" );
	}
	
	public virtual void Credits()
	{
		LoadScene( "Credits" );
	}
	
	
	public virtual void ShowStats()
	{
		// Unlike LoadScene, this does not save, and it skips the reload if Stats is already
		// loaded.
		if( Application.loadedLevelName != "Stats" )
			Application.LoadLevel( "Stats" );
	}
	
	public virtual void Trophies()
	{
		if( Application.loadedLevelName != "Trophies" )
			Application.LoadLevel( "Trophies" );
	}
	
	public virtual void NextPage()
	{
		// With 3 pages and i = 2, it hides pages[2], i becomes 3, and pages[0] is shown. The next
		// call resets i to 0, hides pages[0] and shows pages[1].
		if (i == pages.Length)
			i = 0;
		
		pages[i++].SetActive(false);
		pages[i % pages.Length].SetActive(true);
	}
	
	public virtual void PopUpStats()
	{
		if (popupPanel)
			popupPanel.SetActive( true );
	}
	
	public virtual void PopUpStatsExit()
	{
		if (popupPanel)
			popupPanel.SetActive( false );
	}
	
	public virtual void Reset()
	{
		// Clears achievements on cheevsObject and closes the popup, then reloads Trophies if that
		// scene is open and Stats otherwise.
		if (cheevsObject && cheevsObject.GetComponent(typeof(achievementSys)))
			((achievementSys)cheevsObject.GetComponent(typeof(achievementSys))).Reset();
		
		if (popupPanel)
			popupPanel.SetActive( false );
		
		if( Application.loadedLevelName == "Trophies" )
			Application.LoadLevel( "Trophies" );
		else
			Application.LoadLevel( "Stats" );
	}
	
	public virtual void LoadScene( string name )
	{
		// GameData is saved before the scene switches. An empty name loads nothing and only logs
		// when debugBehavior is on.
		if( name != string.Empty )
		{
			if (debugBehavior)
				print( gameObject.name + ".sceneController.LoadScene( " + name + " )" );
			
			if (GameData.Get())
				GameData.Get().SaveGameData();
			
			Application.LoadLevel( name );
		}
		else
		{
			if (debugBehavior)
				print( gameObject.name + ".sceneController.LoadScene(): Error:  name is blank." );
		}
	}
	
	public virtual void GameOverRetry()
	{
		// Reloads the scene GameData recorded as last, clears both ironman flags and resets lives
		// for the mode, e.g. 1 in hard mode.
		string lastSceneName	=	string.Empty;
		
		if (GameData.Get())
			lastSceneName = GameData.Get().GetLastScene();
		
		if (lastSceneName == string.Empty)
			Debug.LogWarning( gameObject.name + ".sceneController.GameOverRetry(): GameData.lastSceneName is blank or invalid." );
		else
		{
			if (debugBehavior)
				print( gameObject.name + ".sceneController.GameOverRetry( " + lastSceneName + " )" );
			
			GameData.Get().ironmanValid			=	false;
			GameData.Get().ironmanHardValid		=	false;
			PlayerPrefs.SetInt( "Player Lives", GameData.Get().isHardMode ? StartingLivesHard : StartingLives );
			
			LoadScene( lastSceneName );
		}
	}
	
	/// <summary>
	/// confirmMsg and denyMsg become the method names that the yes and no UIButtonMessage
	/// components send, such as "ConfirmResetSettings".
	/// </summary>
	public virtual void SetPopup( string label, string confirmMsg, string denyMsg )
	{
		((UILabel)popupLabel.GetComponent(typeof(UILabel))).text							=	label;
		((UIButtonMessage)popupYesBtn.GetComponent(typeof(UIButtonMessage))).functionName	=	confirmMsg;
		((UIButtonMessage)popupNoBtn.GetComponent(typeof(UIButtonMessage))).functionName	=	denyMsg;
	}
	
	public virtual void PopupResetSettings()
	{
		Debug.Log( gameObject.name + ".sceneController.PopupResetSettings()" );
		SetPopup( "Reset to default settings?", "ConfirmResetSettings", "DenyResetSettings" );
		PopUpStats();
	}
	
	/// <summary>
	/// Restores default settings, waits for the end of the frame, then loads MainMenu without
	/// LoadScene's save.
	/// </summary>
	public virtual IEnumerator ConfirmResetSettings()
	{
		Debug.Log( gameObject.name + ".sceneController.ConfirmResetSettings()" );
		
		GameData.Get().settings.Default();
		yield return new WaitForEndOfFrame();
		
		Application.LoadLevel("MainMenu");
	}
	
	public virtual void DenyResetSettings()
	{
		Debug.Log( gameObject.name + ".sceneController.DenyResetSettings()" );
		StartCoroutine( CleanPopup() );
	}
	
	public virtual IEnumerator CleanPopup()
	{
		// The panel is hidden first, and its label and button messages are cleared only after the
		// frame ends. After that, menuPanel is shown.
		if (popupPanel)
			popupPanel.SetActive( false );
		
		yield return new WaitForEndOfFrame();
		SetPopup( string.Empty, string.Empty, string.Empty );
		
		if (menuPanel)
			menuPanel.SetActive( true );
	}
	
	/// <summary>
	/// Each Show method turns off the other three settings panels and turns on one, so all four
	/// fields must be assigned.
	/// </summary>
	public virtual void ShowSettingsAudio()
	{
		graphicsettingsPanel.SetActive(false);
		inputSettingsPanel.SetActive(false);
		hotkeySettingsPanel.SetActive(false);
		audioSettingsPanel.SetActive(true);
	}
	
	public virtual void ShowSettingsInput()
	{
		graphicsettingsPanel.SetActive(false);
		hotkeySettingsPanel.SetActive(false);
		audioSettingsPanel.SetActive(false);
		inputSettingsPanel.SetActive(true);
	}
	
	public virtual void ShowSettingsKeybinds()
	{
		graphicsettingsPanel.SetActive(false);
		inputSettingsPanel.SetActive(false);
		audioSettingsPanel.SetActive(false);
		hotkeySettingsPanel.SetActive(true);
	}
	
	public virtual void ShowSettingsVideo()
	{
		inputSettingsPanel.SetActive(false);
		hotkeySettingsPanel.SetActive(false);
		audioSettingsPanel.SetActive(false);
		graphicsettingsPanel.SetActive(true);
	}
	
	
	
}// END   sceneController   CLASS
