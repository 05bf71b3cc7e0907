using UnityEngine;

/// <summary>
/// The hub of the player's progress, kept across scenes. It holds the run's mode flags, the
/// unlocked levels, the checkpoint and spawn point, and saves what lasts from one run to the next
/// in PlayerPrefs. The GameSettings components sit on the same GameObject.
/// </summary>
[System.Serializable]
public class GameData : MonoBehaviour
{
	[System.NonSerialized]
	protected static GameData _Instance = null;

	public GameSettings settings;

	// the kind of run being played
	public bool isHardMode = false;
	public bool ironmanValid = false;
	public bool ironmanHardValid = false;

	// set to leave the game; Update quits
	public bool quitGame = false;

	// one entry per level, E1L01 to E3L14 (the levelSelectButton/UnlockScene sceneIndex); 1 means
	// unlocked. The first level is always unlocked.
	public int[] ep1Levels = new int[14];
	public string ep1LevelsKey = "ep1Level";

	// seconds played over all sessions (gameController.CrunchGameData adds to it)
	public int gdTimeElapsedGame;
	public string gdTimeElapsedGameKey = "gdTimeElapsedGame";

	private Vector3 playerSpawn;
	private Vector3 checkpoint;
	private bool hasCheckpoint = false;
	private string checkpointScene = string.Empty;

	private string currentScene = string.Empty;
	private string lastScene = string.Empty;

	public virtual void Awake()
	{
		// A scene that holds another GameData (e.g. back at the main menu) keeps the first one.
		if (_Instance && _Instance != this)
		{
			Destroy(gameObject);
			return;
		}

		_Instance = this;
		DontDestroyOnLoad(gameObject);

		LoadGameData();

		settings = (GameSettings)GetComponent(typeof(GameSettings));
		settings.OnAwake();
	}

	public virtual void Start()
	{
		// a GameData destroyed in Awake does nothing more
		if (_Instance != this)
			return;

		settings.OnStart();
	}

	public virtual void OnLevelWasLoaded()
	{
		if (_Instance != this)
			return;

		// a checkpoint only holds while its level is replayed
		if (Application.loadedLevelName != checkpointScene)
			ClearCheckpoint();

		settings.OnLevelLoad();
	}

	public virtual void Update()
	{
		if (quitGame)
		{
			quitGame = false;
			SaveGameData();
			Application.Quit();
		}
	}

	static public GameData Get()
	{
		if (!_Instance) return null;
		return _Instance;
	}

	public virtual void LoadGameData()
	{
		for (int i = 0; i < ep1Levels.Length; i++)
			ep1Levels[i] = PlayerPrefs.GetInt(ep1LevelsKey + i);
		ep1Levels[0] = 1;

		gdTimeElapsedGame = PlayerPrefs.GetInt(gdTimeElapsedGameKey);

		// The weapons saved last time. gameController's flags are what SaveGameData writes back, so
		// a save from the menus (sceneController.LoadScene) keeps them.
		gameController.hasTeleporter = PlayerPrefsLib.GetBool("CHasTeleporter");
		gameController.hasRobot = PlayerPrefsLib.GetBool("CHasRobot");
		gameController.hasLaser = PlayerPrefsLib.GetBool("CHasLaser");
		gameController.hasScout = PlayerPrefsLib.GetBool("CHasScout");
	}

	public virtual void SaveGameData()
	{
		for (int i = 0; i < ep1Levels.Length; i++)
			PlayerPrefs.SetInt(ep1LevelsKey + i, ep1Levels[i]);

		PlayerPrefs.SetInt(gdTimeElapsedGameKey, gdTimeElapsedGame);

		// gameController.OnPlayerSpawn gives these weapons back
		PlayerPrefsLib.SetBool("CHasTeleporter", gameController.hasTeleporter);
		PlayerPrefsLib.SetBool("CHasRobot", gameController.hasRobot);
		PlayerPrefsLib.SetBool("CHasLaser", gameController.hasLaser);
		PlayerPrefsLib.SetBool("CHasScout", gameController.hasScout);
	}

	public virtual bool IsLevelLocked(int index)
	{
		return ep1Levels[index] != 1;
	}

	public virtual void UnlockLevel(int index)
	{
		ep1Levels[index] = 1;
		PlayerPrefs.SetInt(ep1LevelsKey + index, 1);
	}

	// the level the main menu's Continue loads
	public virtual void SetContinueLevel(string sceneName)
	{
		PlayerPrefs.SetString("continue", sceneName);
	}

	public virtual void SetCurrentScene(string sceneName)
	{
		// Both the gameController and a sceneController may report the same scene.
		if (sceneName == currentScene)
			return;

		lastScene = currentScene;
		currentScene = sceneName;
	}

	// the scene before the current one, e.g. the level a game-over scene retries
	public virtual string GetLastScene()
	{
		return lastScene;
	}

	public virtual void SetCheckpoint(Vector3 position)
	{
		checkpoint = position;
		hasCheckpoint = true;
		checkpointScene = Application.loadedLevelName;
	}

	public virtual void ClearCheckpoint()
	{
		hasCheckpoint = false;
		checkpointScene = string.Empty;
	}

	public virtual void SetPlayerSpawn(Vector3 position)
	{
		playerSpawn = position;
	}

	/// <summary>
	/// Puts the player at the checkpoint, or at the spawn point when there is none, and hands it
	/// to the gameController.
	/// </summary>
	public virtual void DoSpawnPlayer()
	{
		GameObject player = GameObject.FindGameObjectWithTag(gameController.Get().playerTag);

		if (hasCheckpoint) player.transform.position = checkpoint;
		else player.transform.position = playerSpawn;

		gameController.Get().OnPlayerSpawn(player);
	}
}
