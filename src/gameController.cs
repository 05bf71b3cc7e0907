/*
 * Runs one level's session from a single controller. In Start it finds the HUD, pause, popup,
 * dialogue and boss UI objects by tag, then starts coroutines for the score clock, the scene title
 * and boss tracking; each LateUpdate refreshes the HUD labels and pushes the chosen weapon slot to
 * the player. Lives, score and session time are kept in fields and stored in PlayerPrefs behind
 * the "Game Started" flag. They are read back in OnPlayerSpawn and saved on reload, next scene or
 * session end. The teleporter keeps one captured entity in the limbo fields between SetLimboEntity
 * and SpawnLimboEntity, and other scripts reach the controller through the static Get and the
 * static UI and weapon fields.
 */
using System.Collections;
using System.IO;
using UnityEngine;

/// <summary>
/// Awake writes this instance into _Instance, so with two controllers in one scene Get returns
/// whichever woke last; the static fields are shared by all instances and keep their values across
/// scene loads.
/// </summary>
public class gameController : MonoBehaviour {
    
    /// <summary>
    /// Turns on the trace prints that most methods start with; every use of it only prints and none
    /// changes game logic.
    /// </summary>
    public bool		debugBehavior	= false;
    /// <summary>
    /// While true, LateUpdate ignores the pause buttons, the same as while conversationActive is
    /// set.
    /// </summary>
    public bool     dialoging		= false;
    /// <summary>
    /// Set by OnGoal. Once true, ScoreCoroutine stops adding to the level time stat and LateUpdate
    /// stops calling DisableFollowScout on the camera.
    /// </summary>
    public bool     goalHit			= false;

    /// <summary>
    /// Lives given to a fresh session by SaveSessionData's reset branch; StartingLivesHard is used
    /// instead when GameData reports hard mode.
    /// </summary>
    public int		StartingLives = 3;
    public int		StartingLivesHard = 1;
    /// <summary>
    /// Loaded from and saved to the "Player Lives" pref, changed by ModPlayerLives and KillPlayer,
    /// and written to the lives label each LateUpdate.
    /// </summary>
    private int     CurrentLives;
    /// <summary>
    /// When true, KillPlayer reloads the scene at once without taking a life or spawning a corpse;
    /// ToggleDevmode sets and clears it.
    /// </summary>
    public bool		infiniteLives	= false;

    /// <summary>
    /// Gates every developer key handled in LateUpdate (F3, F4, F10, F11, F12) as well as the
    /// instantDevmode switch.
    /// </summary>
    public bool     canDevmode      = false;
    public bool     instantDevmode  = false;
    private bool    devmodeEnabled  = false;

    public int		MaxLives = 9;
    /// <summary>
    /// The four has* flags are static, so they can be read outside this class and keep their values
    /// across scene loads, but OnPlayerSpawn rewrites them from the init* fields on each spawn.
    /// Each reset* field makes CheckResetWeapons take that weapon away again after the session
    /// prefs are loaded.
    /// </summary>
    public static bool hasTeleporter = false;
    public bool	    initTeleporter   = false;
    public bool		resetTeleporter  = false;
    public static bool hasRobot = false;
    public bool	    initRobot		 = false;
    public bool		resetRobot		 = false;
    public static bool hasLaser = false;
    public bool	    initLaser		 = false;
    public bool		resetLaser		 = false;
    public static bool hasScout = false;
    public bool	    initScout		 = false;
    public bool		resetScout		 = false;
    public bool	    initDoubleJump	 = false;
    /// <summary>
    /// Selected weapon slot: 0 none, 1 teleporter, 2 scout, 3 robot, 4 laser, as the Set* methods
    /// assign them. LateUpdate casts it straight to firemodes every frame, so these numbers have to
    /// match that enum's values.
    /// </summary>
    private int     currentWeapon;
    public GameObject   TopLeftTarget;
    public GameObject   BottomRightTarget;
    
    private int     CurrentScore;
    /// <summary>
    /// Seconds counted by ScoreCoroutine in the current scene; OnReload and LoadNextScene add it to
    /// sdTimeElapsedSession, and OnReload and CrunchGameData reset it to 0.
    /// </summary>
    public int      timeElapsed;
    /// <summary>
    /// Running total of scene times for the session, stored as the "sdTimeElapsedSession" pref and
    /// added to GameData's game total by CrunchGameData.
    /// </summary>
    public int      sdTimeElapsedSession;

    /// <summary>
    /// Set by FindPanels from playerTag and replaced by OnPlayerSpawn. Many methods, including the
    /// Set* weapon methods, DestroyPlayer and OnGoal, use it without a null check, so they expect a
    /// live player.
    /// </summary>
    public static GameObject player;
    public string   playerTag = "Player";
    
    private UILabel livesGUI;
    private bool	scoreCoroutineInitialized;
    public string   scoreValueTag = "ScoreValue";
    public string   livesValueTag = "LivesValue";
    public string   timeValueTag = "TimeValue";
    private UILabel timeGUI;
    private GameObject  timeObj;
    public string   timeSessionValueTag = "TimeSessionValue";
    private UILabel timeSessionGUI;
    private GameObject  timeSessionObj;
    
    private GameObject	scoreObj;
    private GameObject	livesObj;
    private UILabel scoreGUI;

    /// <summary>
    /// The single entity the teleporter is holding, or null. The limbo fields near it record what
    /// SetLimboEntity changed on the entity (layer, facing, scale, gravity) so SpawnLimboEntity can
    /// put it back.
    /// </summary>
    private GameObject  limboEntity = null;
    private bool        limboFacingleft;
    
    private string  sceneName = string.Empty;
    public string   nextSceneName = string.Empty;

    private bool    initialized = false;

    /// <summary>
    /// Score added on each ScoreCoroutine tick while awardPointsPerSecond is on; through
    /// ModPlayerScore it also counts toward the next extra life.
    /// </summary>
    public int      pointsPerSecond = 100;
    public bool	    awardPointsPerSecond = false;

    public bool    forceResetLives = false;

    /*
	** UI Handles
     **/
    public  string pauseTag = "Pause";
    public  string pauseInput = "Pause";
    public  string joyPauseInput = "Joy Pause";
    private GameObject pausePanel;
    public  string settingsTag = "settingsPanel";
    private GameObject settingsPanel;
    public  string audioSettingsTag = "audioSettingsPanel";
    private GameObject audioSettingsPanel;
    public  string gameSettingsTag = "gameplaySettingsPanel";
    private GameObject gameSettingsPanel;
    public  string inputSettingsTag = "inputSettingsPanel";
    private GameObject inputSettingsPanel;
    public  string keybindSettingsTag = "keybindSettingsPanel";
    private GameObject keybindSettingsPanel;
    public  string pauseButtonTag = "PauseButton";
    private GameObject pauseButton;
    public  string levelClearButtonTag = "levelClearButton";
    private GameObject levelClearButton;

    public  string gameMouseTag = "ingameMouse";
    public GameObject gameMouse;
    /// <summary>
    /// Static copy of pausePanel set by FindPanels, or null when the scene has no pause panel; the
    /// pause, settings and popup methods show and hide it.
    /// </summary>
    public static GameObject pauseMenu;       
    
    /*
	** UI Popups
     **/
    private float   limboLayer;
    public string   popupTag = "PopUp";
    private GameObject popupPanel;
    public string   popup2Tag = "PopUp2";
    private GameObject popup2Panel;
    public string   popup3Tag = "PopUp3";
    private GameObject popup3Panel;
    public string birdpopupTag = "BirdPopUp";
    private GameObject birdpopupPanel;
    public string birdNameTag = "BirdName";
    private GameObject birdNamePanel;
    
    /*
	** Limbo
     **/
    private float   limboRadius;
    /// <summary>
    /// limboRadius is set by SetLimboEntity to the teleBubble radius or this minimum of 2,
    /// whichever is larger; SpawnLimboEntity divides it by 10 to get how far the release point
    /// moves toward the player.
    /// </summary>
    private float   minLimboRadius = 2.0f;
    /// <summary>
    /// Scale to give the entity back on release: the animManager's left or right scale, or a copy
    /// of its own localScale at capture.
    /// </summary>
    private Vector3 limboScale = new Vector3(0, 0, 0);
    /// <summary>
    /// Whether the captured rigidbody had gravity on; release turns gravity back on only when this
    /// is true.
    /// </summary>
    private bool    limboUseGravity;

    private bool    limboAct = false;
    
    /*
	** Limbo Particles
     **/
    public GameObject   limboCaptureParticlePrefab = null;
    private GameObject  limboCaptureParticle = null;
    
    public GameObject   limboReturnParticlePrefab = null;
    private GameObject  limboReturnParticle = null;

    private RigidbodyConstraints limboConstraints;

    [System.NonSerialized]
    protected static gameController _Instance = null;
    [System.NonSerialized]
    public static int MaxScore = 9999999;

    private Vector3 n = new Vector3(0, 0, 0);
    [System.NonSerialized]
    public static GameObject dialogue;
    [System.NonSerialized]
    public static GameObject arrowD;
    [System.NonSerialized]
    public static GameObject arrowR;
    public GameObject circle;
    [System.NonSerialized]
    public static UILabel dialogLabel;
    [System.NonSerialized]
    public static UILabel dialogNameLabel;
    [System.NonSerialized]
    public static UILabel dialogCountLabel;
    /// <summary>
    /// The static spawn and spawnPoint hold the last corpse instance and its position;
    /// DestroyPlayer sets both only when a corpse prefab exists for the damage type.
    /// </summary>
    [System.NonSerialized]
    public static GameObject spawn;
    [System.NonSerialized]
    public static Vector3 spawnPoint;
    public GameObject corpsePrefab;
    public GameObject fireCorpsePrefab;
    public GameObject shockCorpsePrefab;
    public GameObject zombieCorpsePrefab;
    /// <summary>
    /// Static flag that stops input while set: KillPlayer sets it for the short death delay and
    /// BirdPanelAct while the naming panel is open. Start clears it because a static keeps its
    /// value from the previous scene.
    /// </summary>
    [System.NonSerialized]
    public static bool	inputStop   = false;
    private bool	init        = false;
    public GameObject   nDialogue;
    
    /** Scout Name Variables **/
    [System.NonSerialized]
    public static string scoutName = "Mr. Pigeon";
    private Vector3 gcHit = new Vector3(0, 0, 0);
    private int hasDoubleJump = 0;
    
    /// <summary>
    /// Points gained since the last extra life. ModPlayerScore adds to it, ScoreCoroutine subtracts
    /// pointsRequiredForExtraLife each time it grants a life, and it is stored as the
    /// "sdPointsSinceLastLife" pref.
    /// </summary>
    public int      pointsSinceLastLife = 0;
    /// <summary>
    /// Z depth drawText gives each text particle; Start clamps it to the range -100 to 100, and a
    /// value of 0 leaves the prefab's own z.
    /// </summary>
    public float    textParticleZPos = -100.0f;
    /// <summary>
    /// Smallest gap allowed between the player and the release point; SpawnLimboEntity skips the
    /// release when the distance is at or below it.
    /// </summary>
    private float   minLimboSpawnDist = 2.0f;
    public GameObject   textParticlePrefab = null;
    
    public bool     showDebugPanel = false;
    private string  debugPanelTag = "debugPanel";
    private GameObject  debugPanel;
    // conversation internal management
    [System.NonSerialized]
    public static bool conversationActive = false;
    public bool alreadyHasScout = false;
    /// <summary>
    /// Score needed per extra life. With the default 100, a pointsSinceLastLife of 250 grants one
    /// life on an unpaused ScoreCoroutine tick and leaves 150, and the next unpaused tick grants
    /// another and leaves 50.
    /// </summary>
    [System.NonSerialized]
    protected static int pointsRequiredForExtraLife = 100;

    /// <summary>
    /// Title written to the scene name label by FindPanels and to the scene indicator by
    /// BeginSceneIndicatorCoroutine.
    /// </summary>
    public string sceneNameDescriptive = string.Empty;
    private GameObject sceneNameUI = null;
    public string sceneNameUITag = "sceneNameTag";

    private string oldMissionObjective = string.Empty;
    private GameObject missionObjectiveUI = null;
    public string missionObjectiveUITag = "missionObjectiveTag";
    
    private GameObject missionIndicatorUI = null;
    public string missionIndicatorUITag = "missionIndicatorTag";
    /// <summary>
    /// Seconds the mission indicator stays up after NewMissionObjective shows it; the wait runs on
    /// scaled time, so it stops while the game is paused.
    /// </summary>
    public float missionIndicatorDelay = 3.0f;

    private GameObject missionIndicatorDescriptionUI = null;
    public string missionIndicatorDescriptionUITag = "missionIndicatorDescriptionTag";

    private GameObject sceneIndicatorUI = null;
    public float sceneIndicatorDelay = 1.0f;
    public string sceneIndicatorUITag = "sceneIndicatorTag";

    public string birdnameInputTag = "InputBirdName";
    private GameObject birdNameInputObject;
    private UILabel birdNameInputGUI;

    private bool    saving  = false;

    private GameObject laserButton;
    public string laserButtonTag = "laserButton";
    private GameObject teleButton;
    public string teleButtonTag = "teleButton";
    private GameObject noWeaponButton;
    public string noWeaponButtonTag = "noWeaponButton";
    private GameObject robotPlatformButton;
    public string robotPlatformButtonTag = "robotPlatformButton";
    private GameObject scoutButton;
    public string scoutButtonTag = "scoutButton";

    /** Boss interface variables **/
    private GameObject bossHealthBarUI = null;
    public string bossHealthBarTag = "bossHealthTag";
    private GameObject bossHealthPanel = null;
    public string bossHealthPanelTag = "bossHealthPanelTag";
    private GameObject bossNameUI = null;
    public string bossNameTag = "bossNameTag";
    private GameObject bossIndicatorUI = null;
    public string bossIndicatorTag = "bossIndicatorTag";
    // configuration
    public bool	    isBossLevel			= false;
    /// <summary>
    /// isBossLevel is read once, by CrunchBossInfo during Start, so changing it later neither
    /// starts nor stops the boss UI loop. This flag lets UpdateBossInfo show the off-screen arrow;
    /// when it is false the arrow stays hidden but is still rotated each tick.
    /// </summary>
    public bool     isBossIndicatorOn   = false;
    private bool    showBossInterface   = false;
    private bool    showBossIndicator   = false;
    public GameObject bossTarget;
    public string   bossName = "bossname";
    
    private bool    devPanelEnabled     = false;

    // narrative
    public GameObject   narrativePanel;
    public AudioSource  narrativeAudio;
    public UILabel      narrativeLabel;
    // background objects
    public GameObject   plxFollowPlayer = null;

    // achievements
    private GameObject achievementsPanel = null;
    public string   achievementsPanelTag = "achievementsPanel";
    private GameObject achievementsLabel = null;
    public string   achievementsLabelTag = "achievementsLabel";
    private GameObject achievementsSprite = null;
    public string   achievementsSpriteTag = "achievementsSprite";

    // finishing bar
    public float    limboSpeed = 0.2f;
    private GameObject goalPanel = null;
    public string goalPanelTag = "goalPanel";

    // weapon scrolls
    private bool weaponScroll = false;

    //hud
    public GameObject hudContainer;
    public string hudContainerTag = "hudContainer";
    //screenshot capturing
    private int screenshotCount = 0;

    public GameObject pigeonSpawnArea;
    /// <summary>
    /// These prefixes start the event names built in OnGoal, SetLimboEntity and SpawnLimboEntity,
    /// followed by the level name and, for teleports, the entity name, joined with colons.
    /// </summary>
    private static string GoalEvent = "Goal_BETA";
    private static string TeleCaptureEvent = "MTCapture_BETA";
    private static string TeleReleaseEvent = "MTRelease_BETA";

    /// <summary>
    /// Runs before Start, so Get works from other objects' Start methods in the same scene load.
    /// PlayerPrefs.GetInt returns 0 for a missing key, so a first run has screenshotCount 0. The
    /// weapon buttons are looked up here rather than with the other UI in FindPanels.
    /// </summary>
    public virtual void Awake() {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.Awake(): " );

        _Instance = this;
        scoreCoroutineInitialized = false;
        screenshotCount = PlayerPrefs.GetInt("screenshotCount");

        // locate UI objects for weapon buttons
        FindWeaponButtons();
    }
    
    /// <summary>
    /// Called from Start after FindPanels. On a normal level bossHealthPanel and bossIndicatorUI
    /// are hidden; on a boss level the arrow is hidden, the name label filled once and
    /// UpdateBossInfoCoroutine started. Those objects are used without a null check on the branch
    /// that touches them, so their tags must be in the scene.
    /// </summary>
    virtual public void CrunchBossInfo() {
        // Locate interface tags
        if ( GameObject.FindGameObjectWithTag( bossHealthBarTag ) ) bossHealthBarUI = GameObject.FindGameObjectWithTag( bossHealthBarTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no bossHealthBarUI tag in use" );
        if ( GameObject.FindGameObjectWithTag( bossHealthPanelTag ) ) bossHealthPanel = GameObject.FindGameObjectWithTag( bossHealthPanelTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no bossHealthPanel tag in use" );
        if ( GameObject.FindGameObjectWithTag( bossNameTag ) ) bossNameUI = GameObject.FindGameObjectWithTag( bossNameTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no bossNameUI tag in use" );
        if ( GameObject.FindGameObjectWithTag( bossIndicatorTag ) ) bossIndicatorUI = GameObject.FindGameObjectWithTag( bossIndicatorTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no bossIndicatorUI tag in use" );

        // Turn interface on/off based on configuration
        if ( !( isBossLevel ) ) {
            showBossInterface = false;
            bossHealthPanel.SetActive( false );
            bossIndicatorUI.SetActive( false );
        } else {
            showBossInterface = true;
            showBossIndicator = false;
            bossIndicatorUI.SetActive( false );
            ( (UILabel) bossNameUI.GetComponent(typeof( UILabel ) ) ).text = bossName;
            StartCoroutine_Auto( UpdateBossInfoCoroutine() );
        }
    }

    /// <summary>
    /// Polls the boss UI every 0.1 s for the life of the component; WaitForSeconds runs on scaled
    /// time, so the boss UI stops updating while the game is paused.
    /// </summary>
    virtual public IEnumerator UpdateBossInfoCoroutine () {
        while( true ) {
            UpdateBossInfo();
            yield return new WaitForSeconds( 0.1f );
        }
    }
    
    /// <summary>
    /// showBossIndicator records whether the boss was off screen on the previous tick. The first
    /// off-screen tick sets the flag and shows the arrow if allowed, later off-screen ticks only
    /// rotate it, and coming back on screen clears the flag and hides it, so the next departure
    /// shows it again.
    /// </summary>
    virtual public void UpdateBossInfo() {
        // update the health bar
        UpdateBossHealth();
        // Check if the boss is on screen.  If so turn on ui and turn off indicator
        // else, if not showing indicator start the indicator coroutine
        if ( CheckBossOnscreen() ) {
            showBossIndicator = false;
            bossIndicatorUI.SetActive( false );
        } else if ( showBossIndicator ) UpdateBossIndicator();
        else {
            showBossIndicator = true;
            if ( isBossIndicatorOn ) bossIndicatorUI.SetActive( true );
        }
    }

    /// <summary>
    /// Each Set call also equips its weapon and overwrites currentWeapon, so after this the robot,
    /// set last, is selected as slot 3. The double jump is granted directly and does not survive
    /// the next spawn, since InitWeapons rewrites hasDoubleJump.
    /// </summary>
    virtual public void UnlockAllWeapons() {
        Debug.Log( "GameController.UnlockAllWeapons(): All weapons enabled." );
        SetTeleporter( true );
        SetLaser( true );
        SetScout( true );
        SetRobot( true );
        hasDoubleJump = 1;
        EnableDoubleJumps();
    }
    
    /// <summary>
    /// Asks the main camera's revCamera whether bossTarget is visible. Without a revCamera the
    /// answer is always true, so the off-screen arrow never appears.
    /// </summary>
    virtual public bool CheckBossOnscreen() {
        Camera mainCam = Camera.main;
        if ( ( revCamera ) mainCam.GetComponent( typeof( revCamera ) ) ) return ( ( revCamera ) mainCam.GetComponent( typeof( revCamera ) ) ).IsOnscreen( bossTarget );
        else return true; // if there is not revCam assume we are passing it in a boss level
    }
    
    /// <summary>
    /// Keeps the arrow's x and y rotation and sets z to the angle gMath.GetAngle2D gives from the
    /// player to the boss; the rotation is only written when that z differs from the current one.
    /// </summary>
    virtual public void UpdateBossIndicator() {
        //update rotation to point to target
        float theta =gMath.GetAngle2D( player.transform.position, bossTarget.transform.position );
        if ( theta != bossIndicatorUI.transform.rotation.eulerAngles.z ) bossIndicatorUI.transform.rotation = Quaternion.Euler( bossIndicatorUI.transform.rotation.eulerAngles.x, bossIndicatorUI.transform.rotation.eulerAngles.y, theta );
    }
    
    /// <summary>
    /// Each missing piece (target, its healthManager, the bar, its UISlider) logs a warning and
    /// skips the update; since this runs every 0.1 s on a boss level, a missing piece logs about
    /// ten times a second. The slider gets GetHealthAsRatio, written only when it changed.
    /// </summary>
    virtual public void UpdateBossHealth() {
        // update healthbar UI
        if ( !( bossTarget ) ) Debug.LogWarning( "GameController.UpdateBossHealth(): Warning:  No bossTarget found." );
        else if ( !( healthManager ) bossTarget.GetComponent( typeof( healthManager ) ) ) Debug.LogWarning( "GameController.UpdateBossHealth(): Warning:  Expected component 'healthManager' but none was found." );
        else if ( !( bossHealthBarUI ) ) Debug.LogWarning( "GameController.UpdateBossHealth(): Warning:  No bossHealthBarUI found." );
        else if ( !( UISlider ) bossHealthBarUI.GetComponent( typeof( UISlider ) ) ) Debug.LogWarning( "GameController.UpdateBossHealth(): Warning:  Expected component 'UISlider' but none was found." );
        else {
            float bossHealthRatio = ( (healthManager) bossTarget.GetComponent(typeof( healthManager ) ) ).GetHealthAsRatio();
            if ( ( (UISlider) bossHealthBarUI.GetComponent(typeof( UISlider ) ) ).sliderValue != bossHealthRatio ) ( (UISlider) bossHealthBarUI.GetComponent(typeof( UISlider ) ) ).sliderValue = bossHealthRatio;
        }
    }
    
    /// <summary>
    /// Sets the scene title once, then hides the indicator after sceneIndicatorDelay seconds, 1 s
    /// by default. The loop keeps deactivating it every delay afterwards, so anything that shows it
    /// again sees it hidden within one delay. sceneIndicatorUI must have been found by FindPanels.
    /// </summary>
    virtual public IEnumerator BeginSceneIndicatorCoroutine () {
        /*update scene indicator ui component*/
        if ( ( UILabel ) sceneIndicatorUI.GetComponent( typeof( UILabel ) ) ) ( (UILabel) sceneIndicatorUI.GetComponent( typeof( UILabel ) ) ).text = sceneNameDescriptive;
        while ( true ) {
            yield return new WaitForSeconds( sceneIndicatorDelay );
            sceneIndicatorUI.SetActive( false );
        }
    }
    
    /// <summary>
    /// Restores the objective saved by NewMissionObjective in a previous scene. The key is cleared
    /// and then written again by NewMissionObjective with display off, so afterwards it holds the
    /// current text, or "none" when nothing was stored; with no objective label found,
    /// NewMissionObjective returns before saving and the key stays empty.
    /// </summary>
    virtual public void CrunchMissionObjective () {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.CrunchMissionObjective(): " );

        // if there is an old mission stored ...
        if ( PlayerPrefs.GetString( "OldMissionObjective" ) != string.Empty ) oldMissionObjective = PlayerPrefs.GetString( "OldMissionObjective" );
        else oldMissionObjective = "none";

        // clear stored mission ...
        PlayerPrefs.SetString( "OldMissionObjective", string.Empty );

        // update mission objective ...
        NewMissionObjective( oldMissionObjective, false );
    }

    /// <summary>
    /// Overwrites the static weapon flags from the inspector fields on each spawn, so within
    /// OnPlayerSpawn a weapon owned in an earlier scene comes back only through the CHas* prefs
    /// checked later.
    /// </summary>
    virtual public void InitWeapons () {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.InitWeapons(): " );
        // sets weapons according to inspector
        hasTeleporter = initTeleporter;
        hasRobot = initRobot;
        hasLaser = initLaser;
        hasScout = initScout;
        if ( initDoubleJump ) hasDoubleJump = 1;
        else hasDoubleJump = 0;
    }
    
    /// <summary>
    /// Runs after InitWeapons and LoadGamePrefs and clears each flag whose reset* field is set; the
    /// CHas* pref checks that follow in OnPlayerSpawn can still turn a cleared weapon back on.
    /// </summary>
    virtual public void CheckResetWeapons () {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.CheckResetWeapons(): " );
        // only works (resets) level specific weapons
        if ( resetTeleporter && hasTeleporter ) hasTeleporter = false;
        if ( resetRobot && hasRobot ) hasRobot = false;
        if ( resetLaser && hasLaser ) hasLaser = false;
        if ( resetScout && hasScout ) hasScout = false;
    }

    /// <summary>
    /// Caches the scene UI objects the controller uses, by tag, and must run before the other Start
    /// steps that read them. FindGameObjectWithTag returns null when no object has the tag, and the
    /// three dialog label lookups call GetComponent on the result directly, so the dialogLabel,
    /// dialogLabel2 and dialogLabelCount tags must each be on an object.
    /// </summary>
    virtual public void FindPanels () {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.FindPanels(): " );
        // setup sound
        if ( GameData.Get() ) GameData.Get().settings.sound.GetGUI();

        // locate UI objects for debug info
        debugPanel = GameObject.FindGameObjectWithTag( debugPanelTag );

        // locate UI objects for narrative
        nDialogue = GameObject.FindGameObjectWithTag( "Narrative" );
        dialogLabel = (UILabel) GameObject.FindGameObjectWithTag( "dialogLabel" ).GetComponent( typeof( UILabel ) );
        dialogNameLabel = (UILabel) GameObject.FindGameObjectWithTag( "dialogLabel2" ).GetComponent( typeof( UILabel ) );
        dialogCountLabel = (UILabel) GameObject.FindGameObjectWithTag( "dialogLabelCount" ).GetComponent( typeof( UILabel ) );

        // locate UI objects for dialogue
        dialogue = GameObject.FindGameObjectWithTag( "Dialogue" );
        arrowD = GameObject.FindGameObjectWithTag( "arrowD" );
        arrowR = GameObject.FindGameObjectWithTag( "arrowR" );

        // locate UI objects for popups

        popupPanel = GameObject.FindGameObjectWithTag( popupTag );
        popup2Panel = GameObject.FindGameObjectWithTag( popup2Tag );
        popup3Panel = GameObject.FindGameObjectWithTag( popup3Tag );
        birdpopupPanel = GameObject.FindGameObjectWithTag( birdpopupTag );
        birdNamePanel = GameObject.FindGameObjectWithTag( birdNameTag );
        goalPanel = GameObject.FindGameObjectWithTag( goalPanelTag );

        // set player, hud
        player = GameObject.FindGameObjectWithTag( playerTag );
        hudContainer = GameObject.FindGameObjectWithTag( hudContainerTag );

        // locate UI object for the bird naming input box
        if ( GameObject.FindGameObjectWithTag( birdnameInputTag ) ) {
            birdNameInputObject = GameObject.FindGameObjectWithTag( birdnameInputTag );
            if ( birdNameInputObject ) {
                if ( birdNameInputObject.GetComponent(typeof( UILabel ) ) ) birdNameInputGUI = (UILabel) birdNameInputObject.GetComponent(typeof( UILabel ) );
                else print( "gameController.Awake(): Warning:  no label found on bird name input ui object" );
            } else print( "gameController.Awake(): Warning:  no bird name input ui object found" );
        } else print( "gameController.Awake(): Warning:  no bird name input ui object found" );

        // locate UI objects for scene and mission info
        if ( GameObject.FindGameObjectWithTag( missionObjectiveUITag ) ) missionObjectiveUI = GameObject.FindGameObjectWithTag( missionObjectiveUITag );
        else print( "gameController.Awake(): Warning:  no mission objective ui object found" );
        if ( GameObject.FindGameObjectWithTag( sceneNameUITag ) ) sceneNameUI = GameObject.FindGameObjectWithTag( sceneNameUITag );
        else print( "gameController.Awake(): Warning:  no scene name ui object found" );
        if ( GameObject.FindGameObjectWithTag( missionIndicatorUITag ) ) missionIndicatorUI = GameObject.FindGameObjectWithTag( missionIndicatorUITag );
        else print( "gameController.Awake(): Warning:  no mission indicator ui object found" );
        if ( GameObject.FindGameObjectWithTag( sceneIndicatorUITag ) ) sceneIndicatorUI = GameObject.FindGameObjectWithTag( sceneIndicatorUITag );
        else print( "gameController.Awake(): Warning:  no scene indicator ui object found" );
        if ( GameObject.FindGameObjectWithTag( missionIndicatorDescriptionUITag ) ) missionIndicatorDescriptionUI = GameObject.FindGameObjectWithTag( missionIndicatorDescriptionUITag );
        else print( "gameController.Awake(): Warning:  no mission indicator description ui object found" );

        // check and setup scene name info
        if ( sceneNameUI ) {
            if ( ( UILabel ) sceneNameUI.GetComponent( typeof( UILabel ) ) ) ( (UILabel) sceneNameUI.GetComponent( typeof( UILabel ) ) ).text = sceneNameDescriptive;
            else print( "gameController.Awake(): Warning:  no label found on scene name ui" );
        } else print( "gameController.Awake(): Warning:  no object stored as scene name ui" );

        // locate UI objects for game info (Lives, Score, Time)
        if ( GameObject.FindGameObjectWithTag( livesValueTag ) ) {
            livesObj = GameObject.FindGameObjectWithTag( livesValueTag );
            if ( livesObj ) {
                if ( livesObj.GetComponent(typeof( UILabel ) ) ) livesGUI = (UILabel) livesObj.GetComponent(typeof( UILabel ) );
                else print( "gameController.Awake(): Warning:  no label found on lives ui object" );
            } else print( "gameController.Awake(): Warning:  no lives ui object found" );
        } else print( "gameController.Awake(): Warning:  no lives ui object tag in use" );
        if ( GameObject.FindGameObjectWithTag( timeValueTag ) ) {
            timeObj = GameObject.FindGameObjectWithTag( timeValueTag );
            if ( timeObj ) {
                if ( timeObj.GetComponent(typeof( UILabel ) ) ) timeGUI = (UILabel) timeObj.GetComponent(typeof( UILabel ) );
                else print( "gameController.Awake(): Warning:  no label found on time ui object" );
            } else print( "gameController.Awake(): Warning:  no time ui object found" );
        } else print( "gameController.Awake(): Warning:  no time ui object tag in use" );
        if ( GameObject.FindGameObjectWithTag( scoreValueTag ) ) {
            scoreObj = GameObject.FindGameObjectWithTag( scoreValueTag );
            if ( scoreObj ) {
                if ( scoreObj.GetComponent(typeof( UILabel ) ) ) scoreGUI = (UILabel) scoreObj.GetComponent(typeof( UILabel ) );
                else print( "gameController.Awake(): Warning:  no label found on score ui object" );
            } else print( "gameController.Awake(): Warning:  no score ui object found" );
        } else print( "gameController.Awake(): Warning:  no score ui object tag in use" );
        if ( GameObject.FindGameObjectWithTag( timeSessionValueTag ) ) {
            timeSessionObj = GameObject.FindGameObjectWithTag( timeSessionValueTag );
            if ( timeSessionObj ) {
                if ( timeSessionObj.GetComponent(typeof( UILabel ) ) ) timeSessionGUI = (UILabel) timeSessionObj.GetComponent(typeof( UILabel ) );
                else print( "gameController.Awake(): Warning:  no label found on score ui object" );
            } else print( "gameController.Awake(): Warning:  no score ui object found" );
        } else print( "gameController.Awake(): Warning:  no score ui object tag in use" );

        /* UI:  Narrative UI */
        if ( GameObject.FindGameObjectWithTag( "NarrativeLabel" ) ) 
            if ( ( (UILabel) GameObject.FindGameObjectWithTag( "NarrativeLabel" ).GetComponent( typeof( UILabel ) ) ) ) narrativeLabel = (UILabel) GameObject.FindGameObjectWithTag( "NarrativeLabel" ).GetComponent( typeof( UILabel ) );
            else Debug.LogWarning( "gameController.Awake(): Warning:  narrativeLabel tag in use, but object does not have a UILabel component." );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no narrativeLabel tag in use" );

        // Only assigned when the tag exists, so without it narrativePanel keeps its inspector
        // value.
        if ( GameObject.FindGameObjectWithTag( "Narrative" ) ) narrativePanel = GameObject.FindGameObjectWithTag( "Narrative" );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no narrativePanel tag in use" );
        // The audio source, like the narrative label above it, is taken only when the tagged
        // object carries the component; otherwise the inspector value stays.
        if ( GameObject.FindGameObjectWithTag( "dialogAudio" ) ) 
            if ( ( AudioSource ) GameObject.FindGameObjectWithTag( "dialogAudio" ).GetComponent( typeof( AudioSource ) ) ) narrativeAudio = (AudioSource) GameObject.FindGameObjectWithTag( "dialogAudio" ).GetComponent( typeof( AudioSource ) );
            else Debug.LogWarning( "gameController.Awake(): Warning:  narrativeAudio tag in use, but object does not have a AudioSource component." );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no narrativeAudio tag in use" );

        // These panels may be missing: the settings methods check each for null before using it,
        // and a missing pauseButton or levelClearButton only leaves nothing selected in UICamera.
        pausePanel = GameObject.FindGameObjectWithTag( pauseTag );
        settingsPanel = GameObject.FindGameObjectWithTag( settingsTag );
        audioSettingsPanel = GameObject.FindGameObjectWithTag( audioSettingsTag );
        gameSettingsPanel = GameObject.FindGameObjectWithTag( gameSettingsTag );
        inputSettingsPanel = GameObject.FindGameObjectWithTag( inputSettingsTag );
        keybindSettingsPanel = GameObject.FindGameObjectWithTag( keybindSettingsTag );
        pauseButton = GameObject.FindGameObjectWithTag( pauseButtonTag );
        levelClearButton = GameObject.FindGameObjectWithTag( levelClearButtonTag );
        gameMouse = GameObject.FindGameObjectWithTag( gameMouseTag );
        
        // AchievementPopup copes with missing achievement objects, but HidePanels calls SetActive
        // on achievementsPanel directly.
        achievementsPanel = GameObject.FindGameObjectWithTag( achievementsPanelTag );
        achievementsLabel = GameObject.FindGameObjectWithTag( achievementsLabelTag );
        achievementsSprite = GameObject.FindGameObjectWithTag( achievementsSpriteTag );

        /* NON-ESSENTIAL */
        if ( pausePanel ) {
            pauseMenu = pausePanel;
            // pauseMenu is the pause panel. Popups and settings toggle it, and the popups do not
            // check it for null.
            pausePanel.SetActive( false );
        } else pauseMenu = null;
    }
    
    /// <summary>
    /// Called from Awake, so unlike FindPanels it runs before any Start; it only stores the five
    /// button objects and warns for each missing tag.
    /// </summary>
    virtual public void FindWeaponButtons () {
        if ( GameObject.FindGameObjectWithTag( laserButtonTag ) ) laserButton = GameObject.FindGameObjectWithTag( laserButtonTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no laserButton tag in use" );
        if ( GameObject.FindGameObjectWithTag( scoutButtonTag ) ) scoutButton = GameObject.FindGameObjectWithTag( scoutButtonTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no scoutButton tag in use" );
        if ( GameObject.FindGameObjectWithTag( robotPlatformButtonTag ) ) robotPlatformButton = GameObject.FindGameObjectWithTag( robotPlatformButtonTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no robotPlatformButton tag in use" );
        if ( GameObject.FindGameObjectWithTag( noWeaponButtonTag ) ) noWeaponButton = GameObject.FindGameObjectWithTag( noWeaponButtonTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no noWeaponButton tag in use" );
        if ( GameObject.FindGameObjectWithTag( teleButtonTag ) ) teleButton = GameObject.FindGameObjectWithTag( teleButtonTag );
        else Debug.LogWarning( "gameController.Awake(): Warning:  no teleButton tag in use" );
    }

    /// <summary>
    /// Runs from Start right after FindPanels. nDialogue, dialogue, both arrows, achievementsPanel
    /// and goalPanel are deactivated without a null check, so their tags must be in the scene; the
    /// popup, indicator and settings panels are skipped when absent.
    /// </summary>
    virtual public void HidePanels () {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.HidePanels(): " );
        // clear narrative messages
        nDialogue.SetActive( false );
        
        // mask the dialog panel
        dialogue.SetActive( false );
        arrowD.SetActive( false );
        arrowR.SetActive( false );
        
        achievementsPanel.SetActive( false );
        goalPanel.SetActive( false );

        // mask the popup panel
        if ( popupPanel ) popupPanel.SetActive( false );
        if ( popup2Panel ) popup2Panel.SetActive( false );   	
        if ( popup3Panel ) popup3Panel.SetActive( false );
        if ( birdpopupPanel ) birdpopupPanel.SetActive( false );
        if ( birdNamePanel ) birdNamePanel.SetActive( false );
        
        if ( missionIndicatorUI ) missionIndicatorUI.SetActive( false );
        if ( missionIndicatorDescriptionUI ) missionIndicatorDescriptionUI.SetActive( false );

        // mask all the settings panels
        if ( inputSettingsPanel ) inputSettingsPanel.SetActive( false );
        if ( audioSettingsPanel ) audioSettingsPanel.SetActive( false );
        if ( gameSettingsPanel ) gameSettingsPanel.SetActive( false );
        if ( keybindSettingsPanel ) keybindSettingsPanel.SetActive( false );
        if ( settingsPanel ) settingsPanel.SetActive( false );
    }
    
    /// <summary>
    /// Applies the inspector's showDebugPanel at scene start; later, F12 in developer mode toggles
    /// it through ToggleDevPanel. A missing panel does nothing.
    /// </summary>
    virtual public void CrunchDebugPanel () {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.CrunchDebugPanel(): " );
        // locate media objects that are dependent on UI or other in-game media
        if ( !( debugPanel ) ) return;
        debugPanel.gameObject.SetActive( showDebugPanel );
    }

    /// <summary>
    /// Returns the controller stored in Awake. The test uses Unity's object check, so a destroyed
    /// controller counts as missing and null is returned with a printed message.
    /// </summary>
    static public gameController Get () {
        if ( _Instance ) return _Instance;

        print("gameController.Get(): error:  gameController isn't valid");
        return null;
    }

    /// <summary>
    /// Unity runs this Start as a coroutine. FindPanels has to come before the Crunch steps and
    /// HidePanels, which use the references it fills, and sceneName has to be read here because
    /// ReloadScene and ResetLevel load it and ReloadScene does nothing while it is empty.
    /// </summary>
    virtual public IEnumerator Start () {
        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.Start(): " );

        // setup sound FIRST
        if ( GameData.Get() ) GameData.Get().settings.sound.Setup();

        FindPanels();
        CrunchMissionObjective();
        CrunchDebugPanel();
        CrunchBossInfo();

        // timeScale, input and the conversation are reset here because the previous scene may have
        // loaded while paused, with input stopped or mid-conversation.
        Time.timeScale = 1; // unpause the game
        inputStop = false;
        conversationActive = false;
        HidePanels();

        sceneName = Application.loadedLevelName;
        if ( GameData.Get() ) GameData.Get().SetCurrentScene( sceneName );

        StartCoroutine_Auto( BeginSceneIndicatorCoroutine() );

        // Drops any teleport entity reference, then clamps the text particle depth: 250 becomes
        // 100 and -300 becomes -100, values in between are kept.
        limboEntity = null;
        
        // clamp the text particle depth
        if ( textParticleZPos <= -100.0f ) textParticleZPos = -100.0f;
        else if ( textParticleZPos >= 100.0f ) textParticleZPos = 100.0f;

        yield return new WaitForEndOfFrame();
    } // Start()

    /// <summary>
    /// Receives the newly spawned player, which must carry fireProjectile since the Set* methods
    /// and the final firemode reset use it unchecked. The steps reset ownership from the inspector,
    /// load or start the session prefs, drop level-specific weapons, re-equip owned ones and the
    /// CHas* prefs, restore the double jump, then select no weapon and face right.
    /// </summary>
    virtual public void OnPlayerSpawn ( GameObject p ) {
        // set new player
        player = p;

        // Init weapons
        InitWeapons();

        // Set any pref weapons
        LoadGamePrefs();
        CheckResetWeapons();
        
        // Each Set call also equips that weapon and changes currentWeapon, so the last enabled one
        // wins for now. The block below then returns to no weapon.
        if ( hasTeleporter ) SetTeleporter( hasTeleporter );
        if ( hasLaser ) SetLaser( hasLaser );
        if ( hasScout ) SetScout( hasScout );
        if ( hasRobot ) SetRobot( hasRobot );
        if ( PlayerPrefsLib.GetBool( "CHasTeleporter" ) ) SetTeleporter( true );
        if ( PlayerPrefsLib.GetBool( "CHasRobot" ) ) SetRobot( true );
        if ( PlayerPrefsLib.GetBool( "CHasLaser" ) ) SetLaser( true );
        if ( PlayerPrefsLib.GetBool( "CHasScout" ) ) SetScout( true );
        // hasDoubleJump was just rewritten by InitWeapons, so at spawn the double jump comes back
        // only through initDoubleJump, not from a pickup in an earlier scene.
        if ( hasDoubleJump == 1 ) EnableDoubleJumps();
        if ( currentWeapon != 0 ) {
            currentWeapon = 0;
            ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.none );
        }

        // set proper animation for the player
        PlayerAnimationManager pam = ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).pam;
        pam.currentDirection = PlayerAnimationManager.direction.right;
        pam.CharacterAnimationEvent( CharacterState.normal, CharacterState.none );
    }

    /// <summary>
    /// The score coroutine starts on the first Update rather than in Start; the flag, cleared in
    /// Awake, keeps a second copy from starting.
    /// </summary>
    virtual public void Update () {
        // this begins incrementing the time during the game ...
        if ( ! ( scoreCoroutineInitialized ) ) {
            StartCoroutine_Auto( ScoreCoroutine() );
            scoreCoroutineInitialized = true;
        }
        // keys and button handling for weapon system
        InputUpdate();
    } // Update()

    /// <summary>
    /// Ticks once per second of scaled time, since WaitForSeconds does not advance while timeScale
    /// is 0. With awardPointsPerSecond and pointsPerSecond 100, each tick adds 100 to the score and
    /// to pointsSinceLastLife, so with the default threshold of 100 one life is granted every tick.
    /// </summary>
    virtual public IEnumerator ScoreCoroutine () {
        while ( true ) {
            timeElapsed++;
            if ( ! ( IsGamePaused() ) ) {
                if ( awardPointsPerSecond ) ModPlayerScore( pointsPerSecond );
                // The level time stat stops once goalHit is set, so OnGoal's best-time comparison
                // uses the time up to the goal; the high score follows CurrentScore whenever it is
                // higher.
                if ( ! ( goalHit ) ) if ( achievementSys.Get() ) achievementSys.Get().stats.levelTime++;
                if ( achievementSys.Get() ) if ( CurrentScore > achievementSys.Get().stats.hiScore ) achievementSys.Get().stats.hiScore = CurrentScore;
                // At most one life is granted per tick; a larger surplus is paid out over later
                // ticks.
                if ( pointsSinceLastLife >= pointsRequiredForExtraLife ) {
                    ModPlayerLives( 1 );
                    if ( achievementSys.Get() ) achievementSys.Get().stats.livesFromScore++;
                    pointsSinceLastLife -= pointsRequiredForExtraLife;
                }
            }
            yield return new WaitForSeconds( 1.0f );
        } //while(true)
    } // ScoreCoroutine()
    
    /// <summary>
    /// Reads both the mouse and the joystick scroll axis. Scrolling up steps the slot 0, 1, 2, 3, 4
    /// and back to 0; scrolling down steps 0 to 4, then 3, 2, 1, 0. weaponScroll latches after one
    /// step and is released only when both axes read exactly 0, so one wheel movement changes the
    /// slot once however many frames it lasts.
    /// </summary>
    virtual public void InputUpdate () {
        // scroll wheel weapon rotation, latched until the wheel returns to neutral
        if ( cInput.GetAxis( "Mouse Scroll Wheel" ) != 0 || cInput.GetAxis( "Joy Mouse Scroll Wheel" ) != 0 ) {
            if ( cInput.GetAxis( "Mouse Scroll Wheel" ) > 0 || cInput.GetAxis( "Joy Mouse Scroll Wheel" ) > 0 ) {
                if ( ! ( weaponScroll ) ) {
                    switch ( currentWeapon ) {
                        case 0: currentWeapon = 1; break;
                        case 1: currentWeapon = 2; break;
                        case 2: currentWeapon = 3; break;
                        case 3: currentWeapon = 4; break;
                        // The default case also sends any value outside 0 to 4 back to 0.
                        case 4: default: currentWeapon = 0; break;
                    }
                    weaponScroll = true;
                }
            }
            // When both directions read at once, the up branch sets the latch first and this
            // branch changes nothing.
            if ( cInput.GetAxis( "Mouse Scroll Wheel" ) < 0 || cInput.GetAxis( "Joy Mouse Scroll Wheel" ) < 0 ) {
                if ( ! ( weaponScroll ) ) {
                    switch ( currentWeapon ) {
                        case 1: currentWeapon = 0; break;
                        case 2: currentWeapon = 1; break;
                        case 3: currentWeapon = 2; break;
                        case 4: currentWeapon = 3; break;
                        case 0: default: currentWeapon = 4; break;
                    }
                    weaponScroll = true;
                }
            }
        } else weaponScroll = false;
    } // InputUpdate()

    /// <summary>
    /// Runs after Update, so it sees the slot InputUpdate chose this frame. It handles pause,
    /// developer keys and number-key selection, refreshes the HUD labels, and ends by pushing
    /// currentWeapon to the player's fireProjectile.
    /// </summary>
    virtual public void LateUpdate () {
        // check for ESC input , but only if conversationDlg is valid ...
        if ( typeof( conversationDlg ) != null ) {
            // Either the keyboard or the joystick pause button toggles between Pause and Resume,
            // chosen by whether timeScale is 0.
            if ( cInput.GetButtonDown( pauseInput ) || cInput.GetButtonDown( joyPauseInput ) ) {
                // Presses are ignored during a conversation or dialog.
                if ( ! ( conversationActive ) && ! ( dialoging ) ) {
                    if ( ! ( IsGamePaused() ) ) Pause();
                    else Resume();
                }
            }
        }

        if ( canDevmode ) {
            // force enable dev mode
            if ( instantDevmode && !devmodeEnabled ) {
                Debug.Log( "GameController.Update(): Initialized in Developer Mode." );
                devmodeEnabled = true;
                ToggleDevmode( true );
            }
            // unlock all weapons, DEV ONLY
            if ( Input.GetKeyUp( KeyCode.F10 ) ) UnlockAllWeapons();

            // DEV ONLY:  capture screenshot
            if ( Input.GetKeyUp( KeyCode.F3 ) ) CaptureScreenshot();

            // DEV ONLY:  toggle HUD
            if ( Input.GetKeyUp( KeyCode.F4 ) ) {
                // F4 flips the HUD container and stores the new state in the isHudVisible pref;
                // hudContainer must have been found.
                hudContainer.SetActive( !( hudContainer.activeSelf ) );
                PlayerPrefsLib.SetBool("isHudVisible", hudContainer.activeSelf);
            }

            // DEV ONLY:  toggle dev mode
            if ( Input.GetKeyUp( KeyCode.F11 ) ) {
                devmodeEnabled = !( devmodeEnabled );
                if ( devmodeEnabled ) ToggleDevmode( true );
                else ToggleDevmode( false );
            }

            // DEV ONLY:  toggle debug panel
            if ( Input.GetKeyUp( KeyCode.F12 ) ) {
                devPanelEnabled = !( devPanelEnabled );
                if ( devPanelEnabled ) ToggleDevPanel( true );
                else ToggleDevPanel( false );
            }
        }

        // firemode handling
        // keyboard handling for clicking weapons
        if ( cInput.GetButtonUp( "Firemode 1" ) ) if ( currentWeapon != 0 ) currentWeapon = 0;
        // Firemode 2 to 5 select slots 1 to 4 on key release, and pressing the key of the slot
        // already chosen drops back to 0; Firemode 1 only ever selects 0.
        if ( cInput.GetButtonUp( "Firemode 2" ) ) { if ( currentWeapon != 1 ) currentWeapon = 1; else currentWeapon = 0; }
        if ( cInput.GetButtonUp( "Firemode 3" ) ) { if ( currentWeapon != 2 ) currentWeapon = 2; else currentWeapon = 0; }
        if ( cInput.GetButtonUp( "Firemode 4" ) ) { if ( currentWeapon != 3 ) currentWeapon = 3; else currentWeapon = 0; }
        if ( cInput.GetButtonUp( "Firemode 5" ) ) { if ( currentWeapon != 4 ) currentWeapon = 4; else currentWeapon = 0; }

        // Labels are rewritten every frame, whether or not the value changed.
        if ( livesGUI ) livesGUI.text = CurrentLives.ToString();
        if ( scoreGUI ) scoreGUI.text = CurrentScore.ToString();
        if ( timeGUI ) timeGUI.text = timeElapsed.ToString();
        if ( timeSessionGUI ) timeSessionGUI.text = sdTimeElapsedSession.ToString();

        // Both blocks need a player with fireProjectile. The last step of this method hands
        // (firemodes)currentWeapon to that component every frame, so a firemode set elsewhere
        // without updating currentWeapon is replaced by the end of the frame.
        if ( player && ( fireProjectile ) player.GetComponent( typeof( fireProjectile ) ) ) {
            // Leaving scout mode stops the camera from following the scout, which frees input.
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).firemode != firemodes.scout && !goalHit ) {
                if ( ( revCamera ) Camera.main.GetComponent( typeof( revCamera ) ) ) ( (revCamera) Camera.main.GetComponent( typeof( revCamera ) ) ).DisableFollowScout();
            }
        }

        // set active feature on weapon
        if ( player && ( fireProjectile ) player.GetComponent( typeof( fireProjectile ) ) ) ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( (firemodes) currentWeapon );
    } // LateUpdate()

    /// <summary>
    /// Writes screenshotN.png files under Application.persistentDataPath. If screenshot1.png is
    /// missing, numbering restarts at 1; otherwise it counts up from the stored screenshotCount
    /// until a free name turns up. Example: stored count 3 with files 1 to 5 present tries 4, 5 and
    /// 6 and captures to screenshot6.png, saving the count at each try.
    /// </summary>
    virtual public void CaptureScreenshot () {
        string ss = null;
        if ( !( File.Exists( Application.persistentDataPath + "/screenshot1.png" ) ) ) {
            ss = Application.persistentDataPath + "/screenshot1.png";
            screenshotCount = 1;
            PlayerPrefs.SetInt( "screenshotCount", 1 );
            Application.CaptureScreenshot( Application.persistentDataPath + "/screenshot1.png" );
        } else {
            do {
                screenshotCount++;
                PlayerPrefs.SetInt( "screenshotCount", screenshotCount );
                ss = Application.persistentDataPath + "/screenshot" + screenshotCount + ".png";
            } while ( File.Exists( ss ) );
            Application.CaptureScreenshot( ss );
        }
    }

    /// <summary>
    /// Developer mode here means infinite lives plus godmode on the player's healthManager; a
    /// present player must carry that component.
    /// </summary>
    virtual public void ToggleDevmode ( bool b ) {
        if ( b ) {
            Debug.Log( "GameController.Update(): Developer Mode Enabled." );
            infiniteLives = true;
            if ( player ) ( (healthManager) player.GetComponent( typeof( healthManager ) ) ).godmode = true;
        } else {
            Debug.Log( "GameController.Update(): Developer Mode Disabled." );
            infiniteLives = false;
            if ( player ) ( (healthManager) player.GetComponent( typeof( healthManager ) ) ).godmode = false;
        }
    }
    
    /// <summary>
    /// Only the debug panel's visibility changes here; infinite lives and godmode are left as they
    /// are.
    /// </summary>
    virtual public void ToggleDevPanel ( bool b ) {
        if ( b ) {
            Debug.Log( "GameController.ToggleDevPanel(): Developer Mode Enabled." );
            if ( debugPanel ) debugPanel.gameObject.SetActive( true );
        } else {
            Debug.Log( "GameController.ToggleDevPanel(): Developer Mode Disabled." );
            if ( debugPanel ) debugPanel.gameObject.SetActive( false );
        }
    }


    /// <summary>
    /// Maps a UI button by its GameObject name to a slot, going back to 0 when that slot is already
    /// selected; None_Button always selects 0 and any other name does nothing. Example:
    /// Laser_Button with currentWeapon 4 sets 0, with any other value sets 4.
    /// </summary>
    virtual public void BtnFiremode ( GameObject btn ) {
        string bn = btn.name;
        if ( debugBehavior ) print( gameObject.name + ".gameController.BtnFiremode(): button [" + bn + "] was pushed." );
        if ( "Scout_Button" == bn ) {
            if ( currentWeapon != 2 ) currentWeapon = 2;
            else currentWeapon = 0;
        } else if ( "Teleport_Button" == bn ) {
            if ( currentWeapon != 1 ) currentWeapon = 1;
            else currentWeapon = 0;
        } else if ( "Robot_Button" == bn ) {
            if ( currentWeapon != 3 ) currentWeapon = 3;
            else currentWeapon = 0;
        } else if ( "Laser_Button" == bn ) {
            if ( currentWeapon != 4 ) currentWeapon = 4;
            else currentWeapon = 0;
        } else if ( "None_Button" == bn ) {
            if ( currentWeapon != 0 ) currentWeapon = 0;
        }
    }

    /// <summary>
    /// A timeScale of 0 is what IsGamePaused tests, and it also stalls every WaitForSeconds
    /// coroutine here, such as the score clock, the boss UI and the indicator timers.
    /// </summary>
    virtual public void Pause () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.Pause():" );

        Time.timeScale = 0; // pause the game
        OnPause();
    }

    /// <summary>
    /// Hides the mission indicator before showing the pause menu; HideMissionIndicator uses both
    /// indicator objects without a null check.
    /// </summary>
    virtual public void OnPause () {
        HideMissionIndicator();

        // show pause panel
        if ( pauseMenu) if ( !( pauseMenu.activeSelf ) ) pauseMenu.SetActive( true );

        // need to reset UI cam selected object to start button
        if ( UICamera.selectedObject != pauseButton ) UICamera.selectedObject = pauseButton;
    }

    /// <summary>
    /// Unpauses first; OnResume then closes the settings and hides the pause menu.
    /// </summary>
    virtual public void Resume () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.Resume():" );

        // unpause the game ...
        Time.timeScale = 1;
        OnResume();
    }

    /// <summary>
    /// The order matters: CloseSettings ends by showing the pause menu, so the menu can only be
    /// hidden after it returns. CloseSettings also saves the session data on every resume.
    /// </summary>
    virtual public void OnResume () {
        // make sure the settings panels dont stay open on resume
        CloseSettings();

        // hide pause panel
        if ( pauseMenu ) if ( pauseMenu.activeSelf ) pauseMenu.SetActive( false );
    }

    /// <summary>
    /// Opens the settings panel on the audio tab: it hides the pause menu, shows the outer panel,
    /// and AudioSettings then hides the other tabs.
    /// </summary>
    virtual public void Settings () {
        if ( pauseMenu ) if ( pauseMenu.activeSelf ) pauseMenu.SetActive( false );
        if ( settingsPanel ) if ( !( settingsPanel.activeSelf ) ) settingsPanel.SetActive( true );
        if ( audioSettingsPanel ) audioSettingsPanel.SetActive( true );
        AudioSettings();
    }

    /// <summary>
    /// Each of the four tab methods shows one sub-panel and hides the pause menu and the other
    /// three, so after any of them runs at most one tab is visible.
    /// </summary>
    virtual public void AudioSettings () {
        if ( pauseMenu ) if ( pauseMenu.activeSelf ) pauseMenu.SetActive( false );

        if ( audioSettingsPanel ) if ( !( audioSettingsPanel.activeSelf ) ) audioSettingsPanel.SetActive( true );

        if ( inputSettingsPanel ) if ( inputSettingsPanel.activeSelf ) inputSettingsPanel.SetActive( false );
        if ( gameSettingsPanel ) if ( gameSettingsPanel.activeSelf ) gameSettingsPanel.SetActive( false );
        if ( keybindSettingsPanel ) if ( keybindSettingsPanel.activeSelf ) keybindSettingsPanel.SetActive( false );
    }

    virtual public void InputSettings () {
        if ( pauseMenu ) if ( pauseMenu.activeSelf ) pauseMenu.SetActive( false );

        if ( inputSettingsPanel ) if ( !( inputSettingsPanel.activeSelf ) ) inputSettingsPanel.SetActive( true );

        if ( audioSettingsPanel ) if ( audioSettingsPanel.activeSelf ) audioSettingsPanel.SetActive( false );
        if ( gameSettingsPanel ) if ( gameSettingsPanel.activeSelf ) gameSettingsPanel.SetActive( false );
        if ( keybindSettingsPanel ) if ( keybindSettingsPanel.activeSelf ) keybindSettingsPanel.SetActive( false );
    }

    virtual public void GameSettings () {
        if ( pauseMenu ) if ( pauseMenu.activeSelf ) pauseMenu.SetActive( false );

        if ( gameSettingsPanel ) if ( !( gameSettingsPanel.activeSelf ) ) gameSettingsPanel.SetActive( true );

        if ( audioSettingsPanel ) if ( audioSettingsPanel.activeSelf ) audioSettingsPanel.SetActive( false );
        if ( inputSettingsPanel ) if ( inputSettingsPanel.activeSelf ) inputSettingsPanel.SetActive( false );
        if ( keybindSettingsPanel ) if ( keybindSettingsPanel.activeSelf ) keybindSettingsPanel.SetActive( false );
    }

    virtual public void KeybindSettings () {
        if ( pauseMenu ) if ( pauseMenu.activeSelf ) pauseMenu.SetActive( false );

        if ( keybindSettingsPanel ) if ( !( keybindSettingsPanel.activeSelf ) ) keybindSettingsPanel.SetActive( true );

        if ( gameSettingsPanel ) if ( gameSettingsPanel.activeSelf ) gameSettingsPanel.SetActive( false );
        if ( audioSettingsPanel ) if ( audioSettingsPanel.activeSelf ) audioSettingsPanel.SetActive( false );
        if ( inputSettingsPanel ) if ( inputSettingsPanel.activeSelf ) inputSettingsPanel.SetActive( false );
    }

    /// <summary>
    /// Saves the session first, through SaveSessionData rather than the full SaveGamePrefs. Only
    /// the gameplay tab and the outer settings panel are hidden here, and the pause menu is shown
    /// again at the end.
    /// </summary>
    virtual public void CloseSettings () {
        SaveSessionData();

        // This line only acts if the panel is already inactive, so it changes nothing. The panel
        // is then shown by the last line of this method.
        if ( pauseMenu ) if ( !( pauseMenu.activeSelf ) ) pauseMenu.SetActive( false );

        if ( gameSettingsPanel ) if ( gameSettingsPanel.activeSelf ) gameSettingsPanel.SetActive( false );

        if ( settingsPanel ) if ( settingsPanel.activeSelf ) settingsPanel.SetActive( false );

        if ( pauseMenu ) if ( !( pauseMenu.activeSelf ) ) pauseMenu.SetActive( true );
    }

    /// <summary>
    /// Paused means timeScale is exactly 0, so the pause set by BirdPanelAct counts as paused too.
    /// </summary>
    virtual public bool IsGamePaused () {
        return Time.timeScale == 0;
    } // IsGamePaused()

    /// <summary>
    /// Coroutine run when the player dies; in hard mode the player's health is first reset to
    /// StartingHealth. With infinite lives the scene just reloads. Otherwise, with 1 life left, 1 -
    /// 1 = 0 so lives become 0 and DestroyPlayer(dt, true) leads to game over; with 3 lives, 3 - 1
    /// = 2, one life is taken and DestroyPlayer(dt, false) leads to a reload. GameData must exist.
    /// </summary>
    virtual public IEnumerator KillPlayer ( damType dt ) {
        if ( player ) {
            healthManager phm = (healthManager) player.GetComponent( typeof( healthManager ) );
            if ( phm.IsPlayer && GameData.Get().isHardMode ) {
                phm.SetHealth( phm.StartingHealth );
            }

            if ( CurrentLives - 1 <= 0 ) {
                if ( debugBehavior ) print( gameObject.name + ".gameController.KillPlayer(): Game Over" );
                if ( infiniteLives ) {
                    StartCoroutine_Auto( ReloadScene() );
                } else {
                    CurrentLives = 0;
                    if ( achievementSys.Get() ) {
                        achievementSys.Get().stats.timesDied++;
                        if ( achievementSys.Get() ) achievementSys.Get().stats.levelDeaths++;
                    }
                    // Input and the character controller stay off for 0.1 s of scaled time with
                    // the animation object hidden, then all are restored just before DestroyPlayer
                    // deactivates the player.
                    inputStop = true;
                    ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).enabled = false;
                    ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).pam.gameObject.SetActive( false );
                    yield return new WaitForSeconds( 0.1f );
                    inputStop = false;
                    ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).enabled = true;
                    ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).pam.gameObject.SetActive( true );
                    DestroyPlayer( dt, true );
                }
            } else {
                if ( infiniteLives ) {
                    StartCoroutine_Auto( ReloadScene() );
                } else {
                    if ( debugBehavior ) print( gameObject.name + ".gameController.KillPlayer()" );
                    ModPlayerLives( -1 );
                    if ( achievementSys.Get() ) achievementSys.Get().stats.timesDied++;
                    if ( achievementSys.Get() ) achievementSys.Get().stats.levelDeaths++;
                    inputStop = true;
                    ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).enabled = false;
                    ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).pam.gameObject.SetActive( false );
                    yield return new WaitForSeconds( 0.1f );
                    inputStop = false;
                    ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).enabled = true;
                    ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).pam.gameObject.SetActive( true );
                    DestroyPlayer( dt, false );
                }
            }
        } else print( gameObject.name + ".gameController.KillPlayer(): error:  no player!" + sceneName );
    } // KillPlayer()

    /// <summary>
    /// The wait before the next scene totals 3 s of scaled time: 1.75 s, then the fade starts, then
    /// 1.25 s. Game over goes to GameOverH in hard mode and GameOver otherwise; any other death
    /// reloads the same scene.
    /// </summary>
    virtual public IEnumerator OnPlayerDeath ( bool isGameover ) {
        yield return new WaitForSeconds( 1.75f );
        if ( spriteBlackwall.Get() ) StartCoroutine_Auto( spriteBlackwall.Get().StartFadeOut() );
        yield return new WaitForSeconds( 1.25f );
        if ( isGameover ) {
            if ( debugBehavior ) print( gameObject.name + ".gameController.OnPlayerDeath(): game over" );
            if ( GameData.Get().isHardMode ) StartCoroutine_Auto( GameOverH() );
            else StartCoroutine_Auto( GameOver() );
        } else {
            if ( debugBehavior ) print( gameObject.name + ".gameController.OnPlayerDeath(): reloading" );
            StartCoroutine_Auto( ReloadScene() );
        }
    }

    /// <summary>
    /// The audio listener and the parallax follower are reparented under this controller, so
    /// deactivating the player at the end does not take them with it. The corpse prefab chosen by
    /// damage type is spawned at the player's position; a missing prefab or another type spawns
    /// none. The death coroutine runs on this controller, so it keeps going after the player is
    /// deactivated.
    /// </summary>
    virtual public void DestroyPlayer ( damType dt, bool isGameover ) {
        ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).listener.transform.parent = gameObject.transform;
        if ( plxFollowPlayer ) {
            plxFollowPlayer.transform.parent = gameObject.transform;
            ( (plxFollowObject) plxFollowPlayer.GetComponent( typeof( plxFollowObject ) ) ).enabled = false;
        }        
        switch ( dt ) {
            case damType.physical:
                if ( debugBehavior ) print( gameObject.name + ".gameController.DestroyPlayer(): physical death" );
                if ( corpsePrefab ) {
                    spawnPoint = player.transform.position;
                    spawn = (GameObject) Instantiate( corpsePrefab, spawnPoint, Quaternion.identity );
                }
                break;
            case damType.zombie:
                if ( debugBehavior ) print( gameObject.name + ".gameController.DestroyPlayer(): zombie death" );
                if ( zombieCorpsePrefab ) {
                    spawnPoint = player.transform.position;
                    spawn = (GameObject) Instantiate( zombieCorpsePrefab, spawnPoint, Quaternion.identity );
                }
                break;
            case damType.fire:
                if ( debugBehavior ) print( gameObject.name + ".gameController.DestroyPlayer(): fire death" );
                if ( fireCorpsePrefab ) {
                    spawnPoint = player.transform.position;
                    spawn = (GameObject) Instantiate( fireCorpsePrefab, spawnPoint, Quaternion.identity );
                }
                break;
            case damType.shock:
                if ( debugBehavior ) print( gameObject.name + ".gameController.DestroyPlayer(): shock death" );
                if ( shockCorpsePrefab ) {
                    spawnPoint = player.transform.position;
                    spawn = (GameObject) Instantiate( shockCorpsePrefab, spawnPoint, Quaternion.identity );
                }
                break;
            default:
                if ( debugBehavior ) print( gameObject.name + ".gameController.DestroyPlayer(): unknown death" );
                break;
        }

        StartCoroutine_Auto( OnPlayerDeath( isGameover ) );
        if ( player.transform.parent != null ) player.transform.parent = null;
        player.SetActive( false );
    }

    /// <summary>
    /// Does nothing while sceneName is empty, as it is until Start has run. OnReload saves before
    /// the 0.1 s wait, then the current scene is loaded again.
    /// </summary>
    virtual public IEnumerator ReloadScene () {
        if ( string.Empty != sceneName ) {
            if ( debugBehavior ) print( gameObject.name + ".gameController.ReloadScene():  " + sceneName );
            OnReload();
            yield return new WaitForSeconds( 0.1f );
            Application.LoadLevel( sceneName );
        }
    }

    /// <summary>
    /// Example: a session total of 120 and a scene time of 45 become 165 and 0, and SaveGamePrefs
    /// then writes them.
    /// </summary>
    virtual public void OnReload() {
        if ( debugBehavior ) print( gameObject.name + ".gameController.OnReload():" );
        sdTimeElapsedSession += timeElapsed;
        timeElapsed = 0;
        SaveGamePrefs();
    }

    /// <summary>
    /// Ends the session, waits 1 s of scaled time and loads the GameOverH scene; GameOver does the
    /// same with the GameOver scene.
    /// </summary>
    virtual public IEnumerator GameOverH() {
        if ( debugBehavior ) print( gameObject.name + ".gameController.GameOver():" );
        OnEndSession();
        yield return new WaitForSeconds( 1.0f );
        LoadScene( "GameOverH" );
    }

    virtual public IEnumerator GameOver() {
        if ( debugBehavior ) print( gameObject.name + ".gameController.GameOver():" );
        OnEndSession();
        yield return new WaitForSeconds( 1.0f );
        LoadScene( "GameOver" );
    }

    /// <summary>
    /// Goes to MainMenu straight away and counts the session as a loss through OnEndSession.
    /// </summary>
    virtual public void ExitGame() {
        if ( debugBehavior ) print( gameObject.name + ".gameController.ExitGame():" );
        OnEndSession();
        LoadScene( "MainMenu" );
    }

    /// <summary>
    /// CrunchGameData adds the session time to GameData, then the "Game Started" key is deleted, so
    /// SaveGamePrefs takes SaveSessionData's reset branch: score, lives, time and points are reset
    /// in memory, the key is set again and the fresh values are written. The loss count is raised
    /// before achievementSys's own save runs inside SaveGamePrefs.
    /// </summary>
    virtual public void OnEndSession() {
        if ( debugBehavior ) print( gameObject.name + ".gameController.OnEndSession():" );
        CrunchGameData();
        ClearPrefs( "Game Started" );
        achievementSys.Get().stats.gameLoss++;
        SaveGamePrefs();
        if ( achievementSys.Get() ) achievementSys.Get().ClearLevelValues();
    }

    /// <summary>
    /// Same as OnEndSession, but it does not count a loss or clear the achievement level values.
    /// </summary>
    virtual public void OnEndSessionWin() {
        if ( debugBehavior ) print( gameObject.name + ".gameController.OnEndSessionWin():" );
        CrunchGameData();
        ClearPrefs( "Game Started" );
        SaveGamePrefs();
    }

    /// <summary>
    /// Example: a game total of 1000 and a session of 300 give a total of 1300, and both the
    /// session and scene clocks return to 0. Without GameData the session time is reset without
    /// being added anywhere.
    /// </summary>
    virtual public void CrunchGameData() {
        if ( debugBehavior ) print( gameObject.name + ".gameController.CrunchGameData():" );
        if ( GameData.Get() ) GameData.Get().gdTimeElapsedGame += sdTimeElapsedSession;
        sdTimeElapsedSession = 0;
        timeElapsed = 0;
    }

    /// <summary>
    /// An empty name loads nothing and only prints in debug mode.
    /// </summary>
    virtual public void LoadScene ( string name ) {
        if ( string.Empty != name ) {
            if ( debugBehavior ) print( gameObject.name + ".gameController.LoadScene( " + name + " )" );
            Application.LoadLevel( name );
        } else if ( debugBehavior ) print( gameObject.name + ".gameController.LoadScene(): Error:  name is blank." );
    }

    /// <summary>
    /// Shows the first popup in place of the pause menu, and PopUpExit swaps them back; nothing
    /// happens when popupPanel was not found.
    /// </summary>
    virtual public void PopUp () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.PopUp():" );
        if ( popupPanel ) {
            pauseMenu.SetActive(false);
            popupPanel.SetActive( true );
        }
    }

    /// <summary>
    /// Shows popup2 in place of the pause menu; PopUp2Exit swaps them back.
    /// </summary>
    virtual public void ConfirmResetLevel () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.ConfirmReset():" );
        if ( popup2Panel ) {
            pauseMenu.SetActive(false);
            popup2Panel.SetActive( true );
        }
    }

    /// <summary>
    /// Loads the current scene directly, without OnReload, so this scene's time is not added to the
    /// session and nothing is saved first; timeScale stays as it is until the new scene's Start
    /// sets it to 1.
    /// </summary>
    virtual public void ResetLevel () {
        LoadScene( sceneName );
    }

    /// <summary>
    /// Only sets quitGame on GameData; nothing else happens here.
    /// </summary>
    virtual public void ExitToDesktop () {
        GameData.Get().quitGame = true;
    }

    virtual public void PopUp3 () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.PopUp3():" );
        if ( popup3Panel ) {
            pauseMenu.SetActive(false);
            popup3Panel.SetActive( true );
        }
    }

    virtual public void PopUp3Exit () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.PopUp3Exit():" );
        if ( popup3Panel ) {
            pauseMenu.SetActive(true);
            popup3Panel.SetActive( false );
        }
    }

    /// <summary>
    /// birdNamePanel is used without a null check, so its tag must be in the scene when this is
    /// called.
    /// </summary>
    virtual public void BirdPanelAct () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.BirdPanelAct():" );
        birdNamePanel.SetActive( true );
        inputStop = true;
        // This pauses, and BirdPopUpYes undoes it.
        Time.timeScale = 0;
    }

    virtual public void BirdPopUp () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.BirdPopUp():" );
        if ( birdpopupPanel ) birdpopupPanel.SetActive( true );
    }

    virtual public void birdNameSave () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.birdNameSave():" );
        if ( birdpopupPanel ) birdpopupPanel.SetActive( false );
    }

    /// <summary>
    /// Grants the double jump now; InitWeapons resets hasDoubleJump on the next spawn.
    /// </summary>
    virtual public void RocketBootsAcquire () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.RocketBootsAcquire():" );
        hasDoubleJump = 1;
        EnableDoubleJumps();
    }

    /// <summary>
    /// A Jump component takes priority; without one, the RaycastCharacterController's
    /// jump.canDoubleJump is set. The remaining cases only print.
    /// </summary>
    virtual public void EnableDoubleJumps () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.EnableDoubleJumps():" );
        if ( player ) {
            if ( ( Jump ) player.GetComponent( typeof( Jump ) ) ) ( (Jump) player.GetComponent( typeof( Jump ) ) ).EnableDoubleJumps();
            else if ( ( RaycastCharacterController ) player.GetComponent( typeof( RaycastCharacterController ) ) ) {
                if ( !( ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).jump.canDoubleJump ) ) ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).jump.canDoubleJump = true;
                else print( "gameController : EnableDoubleJumps : Player can  already double jump." );
            } else print( "gameController : EnableDoubleJumps : no jump component found on Player." );
        } else print( "gameController : EnableDoubleJumps : Player not found." );
    }

    /// <summary>
    /// Only the RaycastCharacterController path is handled; a Jump component on the player is not
    /// consulted here.
    /// </summary>
    virtual public void DisableDoubleJumps () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.DisableDoubleJumps():" );
        if ( player ) {
            if ( ( RaycastCharacterController ) player.GetComponent( typeof( RaycastCharacterController ) ) ) {
                if ( ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).jump.canDoubleJump ) ( (RaycastCharacterController) player.GetComponent( typeof( RaycastCharacterController ) ) ).jump.canDoubleJump = false;
                else print( "gameController : DisableDoubleJumps : Player already cannot double jump." );
            } else print( "gameController : DisableDoubleJumps : no jump component found on Player." );
        } else print( "gameController : DisableDoubleJumps : Player not found." );
    }

    /// <summary>
    /// Copies the typed name into the static scoutName, closes both bird panels, frees input,
    /// grants and equips the scout as slot 2, and sets timeScale back to 1. birdNameInputGUI,
    /// birdNamePanel and birdpopupPanel are all used without a null check.
    /// </summary>
    virtual public void BirdPopUpYes () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.BirdPopUpYes():" );
        scoutName = birdNameInputGUI.text;
        birdNamePanel.SetActive( false );
        birdpopupPanel.SetActive( false );
        inputStop = false;
        SetScout( true );
        Time.timeScale = 1;
    }

    virtual public void PopUpExit () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.PopUpExit():" );
        if ( popupPanel ) {
            pauseMenu.SetActive(true);
            popupPanel.SetActive( false );
        }
    }

    virtual public void PopUp2Exit () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.PopUp2Exit():" );
        if ( popup2Panel ) {
            pauseMenu.SetActive(true);
            popup2Panel.SetActive( false );
        }
    }

    /// <summary>
    /// Hides the goal panel, clears the per-level achievement values, waits for the end of the
    /// frame, adds this scene's time to the session, saves, and loads nextSceneName. With an empty
    /// nextSceneName the save still happens but no scene loads.
    /// </summary>
    virtual public IEnumerator LoadNextScene () {
        goalPanel.SetActive( false );
        achievementSys.Get().ClearLevelValues();

        yield return new WaitForEndOfFrame();

        sdTimeElapsedSession += timeElapsed;
        SaveGamePrefs();

        if ( string.Empty != nextSceneName ) {
            if ( debugBehavior ) print( gameObject.name + ".gameController.LoadNextScene():  " + nextSceneName );
            Application.LoadLevel( nextSceneName );
        } else if ( debugBehavior ) print( gameObject.name + ".gameController.LoadNextScene(): Error:  nextSceneName is blank." );
    }

    /// <summary>
    /// Captures an entity into the teleporter. Before hiding it, it stores what release needs:
    /// radius (teleBubble radius if above 2, else 2), z layer, facing, scale, gravity and
    /// constraints. It then shrinks the entity to zero, freezes its rigidbody, disables its AI,
    /// spawns a capture effect, counts the capture and deactivates it. A second call replaces the
    /// held reference without releasing the first entity.
    /// </summary>
    virtual public void SetLimboEntity ( GameObject entity ) {
        if ( debugBehavior ) print( gameObject.name + ".gameController.SetLimboEntity( " + entity.name + " )" );
        limboEntity = entity;
        if ( ( teleBubble ) limboEntity.GetComponent( typeof( teleBubble ) ) ) {
            if ( minLimboRadius < ( (teleBubble) limboEntity.GetComponent( typeof( teleBubble ) ) ).radius ) limboRadius = ( (teleBubble) limboEntity.GetComponent( typeof( teleBubble ) ) ).radius;
            else limboRadius = minLimboRadius;
        } else limboRadius = minLimboRadius;
        limboLayer = limboEntity.transform.position.z;
        if ( ( animManager ) limboEntity.GetComponent( typeof( animManager ) ) == true ) {
            limboFacingleft = ( (animManager) limboEntity.GetComponent( typeof( animManager ) ) ).GetDirB();
            if ( limboFacingleft ) limboScale = animManager.leftScale;
            else limboScale = animManager.rightScale;
        } else {
            limboFacingleft = false;
            limboScale = new Vector3( limboEntity.transform.localScale.x, limboEntity.transform.localScale.y, limboEntity.transform.localScale.z );
        }

        // disable limboEntity
        limboEntity.transform.localScale = new Vector3( 0, 0, 0 );
        // disable rigidbody, capturing
        if ( limboEntity.rigidbody ) {
            limboUseGravity = limboEntity.rigidbody.useGravity;
            limboEntity.rigidbody.useGravity = false;
            limboConstraints = limboEntity.rigidbody.constraints;
            limboEntity.rigidbody.constraints = RigidbodyConstraints.FreezeAll;
        }

        if ( limboEntity.collider ) limboEntity.SetActive( false );

        if ( ( ai_controller ) limboEntity.GetComponent( typeof( ai_controller ) ) ) ( (ai_controller) limboEntity.GetComponent( typeof( ai_controller ) ) ).Disable();

        Vector3 particlePos = limboEntity.transform.position;
        particlePos.y = particlePos.y + 1.0f;
        // The capture effect is created only when no instance is held in limboCaptureParticle; it
        // appears 1 unit above the entity.
        if ( limboCaptureParticlePrefab && ! ( limboCaptureParticle ) ) limboCaptureParticle = (GameObject) Instantiate( limboCaptureParticlePrefab, particlePos, Quaternion.identity );

        // track unique teleported creatures
        if ( "Enemy" == limboEntity.tag || "Trap" == limboEntity.tag ) {
            // Enemy and Trap tags count as enemy captures and Box as a crate capture; other tags
            // are not counted.
            if ( achievementSys.Get() ) achievementSys.Get().stats.enemiesCaptured++;
        } else if ( "Box" == limboEntity.tag ) if ( achievementSys.Get() ) achievementSys.Get().stats.cratesCaptured++;


        if ( ( DontGoThroughThings ) limboEntity.GetComponent( typeof( DontGoThroughThings ) ) ) ( (DontGoThroughThings) limboEntity.GetComponent( typeof( DontGoThroughThings ) ) ).SetPreviousPosition( limboEntity.transform.position );
        entity.SetActive( false );
        // capture metrics
        GA.API.Design.NewEvent( TeleCaptureEvent + ":"+ Application.loadedLevelName + ":" + limboEntity.name , transform.position );
    }

    /// <summary>
    /// Empties the limbo slot so HasLimboEntity returns false; the entity object itself is left as
    /// it is.
    /// </summary>
    virtual public void ClearLimboEntity () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.ClearLimboEntity()" );
        limboScale = new Vector3( 0, 0, 0 );
        limboUseGravity = false;
        limboFacingleft = false;
        limboLayer = 0;
        limboEntity = null;
    }

    /// <summary>
    /// Releases the held entity near p and does nothing with an empty slot. The release point moves
    /// from p toward a spot 2.05 above the player by limboRadius/10 of that gap. Example: radius 2,
    /// player at (10,0,0), p at (0,0,0) give Dir (10,2.05,0) and v (2,0.41,0). If the player-to-v
    /// distance is not above minLimboSpawnDist, the entity stays held for a later try.
    /// </summary>
    virtual public void SpawnLimboEntity ( Vector3 p, bool isTerrain ) {
        if ( debugBehavior ) print( gameObject.name + ".gameController.SpawnLimboEntity()" );
        if ( debugBehavior ) if ( isTerrain ) print( limboEntity.name + " will spawn on terrain" );
        // invalid
        if ( limboEntity ) {
            if ( debugBehavior ) {
                print( gameObject.name + ".gameController.SpawnLimboEntity():  " + limboEntity.name );
                print( gameObject.name + ".gameController.SpawnLimboEntity(): P:  " + p );
            }
            float mx = player.transform.position.x - p.x;
            float my = ( player.transform.position.y + 2.05f ) - p.y;
            Vector3 Dir = new Vector3( mx, my, player.transform.position.z - p.z );

            Vector3 v = p + ( limboRadius / 10 ) * Dir;
            float dist = gMath.Distance( player.transform.position, v );
            // z is zeroed only for the ray cast; the captured layer is put back after it.
            v.z = 0;
            if ( dist > minLimboSpawnDist ) {
                Vector3 rayStart;			//source
                rayStart = new Vector3( v.x, v.y + 5, v.z );
                Vector3 down = new Vector3( 0, -1, 0 );
                RaycastHit hit;
                // The ray starts 5 units above v and reaches 5.2 down, so only ground within 0.2
                // below v is found. Terrain places the entity 0.3 above the hit; a Bullet hit
                // casts again from there looking for terrain below it; anything else, or no hit,
                // keeps v.y.
                if ( Physics.Raycast( rayStart, down, out hit, 5.2f ) ) {

                    if ( hit.transform.gameObject.tag == "Bullet" ) {
                        if ( Physics.Raycast( hit.point, down, out hit, 5.2f ) ) {
                            if ( hit.transform.gameObject.tag == "Terrain" ) {
                                if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.SpawnLimboEntity(): bullet after terrain" );
                                v.y = hit.point.y + 0.3f;
                            }
                        }
                    } else if ( hit.transform.gameObject.tag == "Terrain" ) {
                        if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.SpawnLimboEntity(): terrain" );
                        v.y = hit.point.y + 0.3f;
                    } else if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.SpawnLimboEntity(): other objects" );
                } else if ( debugBehavior ) Debug.Log( gameObject.name + ".gameController.SpawnLimboEntity(): outside" );
                limboEntity.transform.position = v;
                limboEntity.transform.position = new Vector3( limboEntity.transform.position.x, limboEntity.transform.position.y, limboLayer );

                // setup scale on entity
                if ( ( scaleOnTeleport ) limboEntity.GetComponent( typeof( scaleOnTeleport ) ) ) {
                    // With scaleOnTeleport the entity grows back to the stored scale at limboSpeed
                    // over time; otherwise the scale is set here in a single pass.
                    if ( debugBehavior ) print( gameObject.name + ".gameController.SpawnLimboEntity(): " + limboEntity.name + " has a scaleOnTeleport" );
                    ( (scaleOnTeleport) limboEntity.GetComponent( typeof( scaleOnTeleport ) ) ).SetTargetScale( limboScale );
                    ( (scaleOnTeleport) limboEntity.GetComponent( typeof( scaleOnTeleport ) ) ).SetScaleSpeed( limboSpeed );
                    ( (scaleOnTeleport) limboEntity.GetComponent( typeof( scaleOnTeleport ) ) ).StartScaling();
                } else {
                    if ( debugBehavior ) print( gameObject.name + ".gameController.SpawnLimboEntity(): " + limboEntity.name + " doesnt have scaleOnTeleport" );
                    float x = Mathf.Lerp( limboEntity.transform.localScale.x, limboScale.x, Time.time * 0.3f );
                    limboEntity.transform.localScale = new Vector3( x, limboEntity.transform.localScale.y, limboEntity.transform.localScale.z );
                    float y = Mathf.Lerp( limboEntity.transform.localScale.y, limboScale.y, Time.time * 0.3f );
                    limboEntity.transform.localScale = new Vector3( limboEntity.transform.localScale.x, y, limboEntity.transform.localScale.z );
                    float z = Mathf.Lerp( limboEntity.transform.localScale.z, limboScale.z, Time.time * 0.3f );
                    limboEntity.transform.localScale = new Vector3( limboEntity.transform.localScale.x, limboEntity.transform.localScale.y, z );
                }

                // enable rigidbody, limboEntity
                if ( ( aiState_spawn ) limboEntity.GetComponent( typeof( aiState_spawn ) ) ) ( (aiState_spawn) limboEntity.GetComponent( typeof( aiState_spawn ) ) ).EnableCollisions();
                else {
                    // Without aiState_spawn, gravity is turned back on only if it was on at
                    // capture, and the constraints become FreezePositionZ plus FreezeRotation.
                    if ( limboEntity.rigidbody ) {
                        if ( limboUseGravity ) limboEntity.rigidbody.useGravity = limboUseGravity;
                        limboEntity.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
                    }
                    if ( limboEntity.collider ) limboEntity.SetActive( true );
                }
                if ( ( ai_controller ) limboEntity.GetComponent( typeof( ai_controller ) ) ) ( (ai_controller) limboEntity.GetComponent( typeof( ai_controller ) ) ).Enable();

                // create the return effect particle
                Vector3 returnParticlePos = p;
                returnParticlePos.y = returnParticlePos.y + 1.0f;
                if ( limboReturnParticlePrefab && ! ( limboReturnParticle ) ) limboReturnParticle = (GameObject) Instantiate( limboReturnParticlePrefab, returnParticlePos, Quaternion.identity );

                // now that that is over
                limboEntity.SetActive( true );

                if ( ( DontGoThroughThings ) limboEntity.GetComponent( typeof( DontGoThroughThings ) ) ) ( (DontGoThroughThings) limboEntity.GetComponent( typeof( DontGoThroughThings ) ) ).SetPreviousPosition( p );
                // Enemy and Trap count as enemies teleported and Box as crates teleported;
                // levelTele counts every release.
                if(achievementSys.Get()) if ( "Enemy" == limboEntity.tag || "Trap" == limboEntity.tag ) achievementSys.Get().stats.enemiesTeleported++;
                else if ( "Box" == limboEntity.tag ) if(achievementSys.Get()) achievementSys.Get().stats.cratesTeleported++;
                // track total teleportations
                if(achievementSys.Get()) achievementSys.Get().stats.levelTele++;
                // Facing is restored through aiState_base when present, otherwise through
                // animManager, using the direction stored at capture.
                if ( ( aiState_base ) limboEntity.GetComponent( typeof( aiState_base ) ) ) ( (aiState_base) limboEntity.GetComponent( typeof( aiState_base ) ) ).SetDirection( limboFacingleft );
                else  if ( ( animManager ) limboEntity.GetComponent( typeof( animManager ) ) ) {
                    if ( limboFacingleft ) ( (animManager) limboEntity.GetComponent( typeof( animManager ) ) ).face( animManager.left );
                    else ( (animManager) limboEntity.GetComponent( typeof( animManager ) ) ).face( animManager.right );
                }
                if ( ( ai_controller ) limboEntity.GetComponent( typeof( ai_controller ) ) ) ( (ai_controller) limboEntity.GetComponent( typeof( ai_controller ) ) ).SetState( states.idle );

                if ( ( animManager ) limboEntity.GetComponent( typeof( animManager ) ) ) ( (animManager) limboEntity.GetComponent( typeof( animManager ) ) ).stopAnim();
                GA.API.Design.NewEvent( TeleReleaseEvent + ":"+ Application.loadedLevelName + ":" + limboEntity.name , transform.position );
                // The slot is cleared only after a successful release, so HasLimboEntity stays
                // true after a skipped one.
                ClearLimboEntity();
            } else if ( debugBehavior ) print( gameObject.name + ".gameController.SpawnLimboEntity(): WARN:  dist is  too small, skipping spawn" );
        } // if( limboEntity )
    } // SpawnLimboEntity()

    /// <summary>
    /// Uses Unity's object test, so a held entity destroyed elsewhere reads as no entity.
    /// </summary>
    virtual public bool HasLimboEntity () {
        if ( debugBehavior ) print( "gameController.HasLimboEntity():" );
        return limboEntity ? true : false;
    }

    virtual public void ModPlayerLives ( int amount ) {
        if ( 0 == amount ) return;
        if ( debugBehavior ) print( gameObject.name + ".gameController.ModPlayerLives( " + amount.ToString() + " )" );
        CurrentLives += amount;
    }

    /// <summary>
    /// Forwards the change to the player's healthManager with damType.none and no source object;
    /// needs a player with that component.
    /// </summary>
    virtual public void ModPlayerHealth ( float amount ) {
        if ( 0 == amount ) return;
        if ( debugBehavior ) print( gameObject.name + ".gameController.ModPlayerHealth( " + amount.ToString( "f1" ) + " )" );
        ( (healthManager) player.GetComponent( typeof( healthManager ) ) ).ModHealth( amount, damType.none, null );
    }

    /// <summary>
    /// Every change, negative ones too, also moves pointsSinceLastLife, so a penalty delays the
    /// next extra life. Example: at 90, a gain of 30 makes 120, and the next unpaused
    /// ScoreCoroutine tick grants a life and leaves 20.
    /// </summary>
    virtual public void ModPlayerScore ( int amount ) {
        if ( 0 == amount ) return;
        if ( debugBehavior ) print( gameObject.name + ".gameController.ModPlayerScore( " + amount.ToString() + " )" );
        CurrentScore += amount;
        pointsSinceLastLife += amount;
    }

    /// <summary>
    /// Granting also equips: if the player's firemode is not teleporter it is set and currentWeapon
    /// becomes 1. Removing unequips only when the teleporter is the active mode. SetLaser, SetRobot
    /// and SetScout follow the same pattern with slots 4, 3 and 2.
    /// </summary>
    virtual public void SetTeleporter ( bool has ) {
        if ( debugBehavior ) print( gameObject.name + ".gameController.SetTeleporter( " + has + " )" );

        hasTeleporter = has;
        // feature on or off
        if ( hasTeleporter ) {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() != firemodes.teleporter ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.teleporter );
                currentWeapon = 1;
            }
        } else {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() == firemodes.teleporter ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.none );
                currentWeapon = 0;
            }
        }
    }

    virtual public void SetLaser ( bool has ) {
        if ( debugBehavior ) print( gameObject.name + ".gameController.SetLaser( " + has + " )" );
        hasLaser = has;
        if ( hasLaser ) {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() != firemodes.laser ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.laser );
                currentWeapon = 4;
            }
        } else {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() == firemodes.laser ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.none );
                currentWeapon = 0;
            }
        }
    }

    virtual public void SetRobot ( bool has ) {
        if ( debugBehavior ) print( gameObject.name + ".gameController.SetRobot( " + has + " )" );
        hasRobot = has;
        if ( hasRobot ) {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() != firemodes.robot ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.robot );
                currentWeapon = 3;
            }
        } else {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() == firemodes.robot ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.none );
                currentWeapon = 0;
            }
        }
    }

    virtual public void SetScout ( bool has ) {
        if ( debugBehavior ) print( gameObject.name + ".gameController.SetScout( " + has + " )" );
        hasScout = has;
        if ( hasScout ) {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() != firemodes.scout ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.scout );
                currentWeapon = 2;
            }
        } else {
            if ( ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).GetFiremode() == firemodes.scout ) {
                ( (fireProjectile) player.GetComponent( typeof( fireProjectile ) ) ).SetFiremode( firemodes.none );
                currentWeapon = 0;
            }
        }
    }

    /// <summary>
    /// Writes this controller's session values, then has GameData and achievementSys save theirs
    /// when each exists.
    /// </summary>
    virtual public void SaveGamePrefs () {
        if ( debugBehavior ) print( "gameController.SaveGamePrefs()" );

        SaveSessionData();
        if ( GameData.Get() ) GameData.Get().SaveGameData();
        if ( achievementSys.Get() ) achievementSys.Get().SaveGamePrefs();        
    }

    /// <summary>
    /// A "Game Started" pref of "yes" marks a session in progress, whose score, lives, time and
    /// points are loaded; anything else starts a new session through ResetSessionData.
    /// </summary>
    virtual public void LoadGamePrefs () {
        if ( PlayerPrefs.GetString( "Game Started" ) == "yes" ) {
            if ( debugBehavior ) print( gameObject.name + ".gameController.LoadGamePrefs(): Continue" );
            LoadSessionData();
        } else {
            if ( debugBehavior ) print( gameObject.name + ".gameController.LoadGamePrefs(): New Game" );
            ResetSessionData();
        }
    }

    /// <summary>
    /// PlayerPrefs.GetInt returns 0 for a missing key, so any value never saved loads as 0.
    /// </summary>
    virtual public void LoadSessionData () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.LoadSessionData(): " );
        CurrentScore = PlayerPrefs.GetInt( "Player Score" );
        CurrentLives = PlayerPrefs.GetInt( "Player Lives" );
        sdTimeElapsedSession = PlayerPrefs.GetInt( "sdTimeElapsedSession" );
        pointsSinceLastLife = PlayerPrefs.GetInt( "sdPointsSinceLastLife" );
    }

    /// <summary>
    /// Deleting the flag makes the following save take SaveSessionData's reset branch, which sets
    /// starting lives and zero score, time and points, then stores them.
    /// </summary>
    virtual public void ResetSessionData () {
        if ( debugBehavior ) print( gameObject.name + ".gameController.ResetSessionData(): " );
        ClearPrefs( "Game Started" );
        SaveGamePrefs();
    }

    /// <summary>
    /// With the flag set, the four values are written. Without it they are reset, with lives from
    /// StartingLivesHard in hard mode or StartingLives otherwise, the flag is set to "yes", and the
    /// method calls itself once; that call finds the flag and writes the reset values.
    /// </summary>
    virtual public void SaveSessionData () {
        if ( "yes" == PlayerPrefs.GetString( "Game Started" ) ) initialized = true;
        else initialized = false;

        if ( initialized ) {
            if ( debugBehavior ) print( gameObject.name + ".gameController.SaveSessionData(): save" );
            PlayerPrefs.SetInt( "Player Score", CurrentScore );
            PlayerPrefs.SetInt( "Player Lives", CurrentLives );
            PlayerPrefs.SetInt( "sdTimeElapsedSession", sdTimeElapsedSession );
            PlayerPrefs.SetInt( "sdPointsSinceLastLife", pointsSinceLastLife );
        } else {
            if ( debugBehavior ) print( gameObject.name + ".gameController.SaveSessionData(): reset " );
            CurrentScore = 0;
            if ( GameData.Get() ) {
                if ( GameData.Get().isHardMode ) CurrentLives = StartingLivesHard;
                else CurrentLives = StartingLives;
            } else CurrentLives = StartingLives;
            sdTimeElapsedSession = 0;
            pointsSinceLastLife = 0;
            PlayerPrefs.SetString( "Game Started", "yes" );
            SaveSessionData();
        }
    }

    /// <summary>
    /// Deletes a single PlayerPrefs key; the calls shown here use it for the "Game Started" session
    /// flag.
    /// </summary>
    virtual public void ClearPrefs ( string key ) {
        if ( debugBehavior ) print( gameObject.name + ".gameController.ClearPrefs( " + key + " )" );
        PlayerPrefs.DeleteKey( key );
    }

    /// <summary>
    /// Spawns a text particle at p showing t and returns it, or null when no prefab is set or the
    /// instance lacks tk2dTextMesh, in which case the instance is destroyed. A nonzero
    /// textParticleZPos replaces p.z, so with -100 a p of (3,4,7) gives (3,4,-100). The text is
    /// committed after it is set.
    /// </summary>
    virtual public GameObject drawText ( Vector3 p, string t ) {
        if ( null == textParticlePrefab ) {
            Debug.LogWarning( gameObject.name + ".gameController.drawText(): BUG:  no text particle prefab found" );
            return null;
        }
        if ( debugBehavior ) print( gameObject.name + ".gameController.drawText(): display text: [" + t + "] at (" + p.x + "," + p.y + "," + p.z + ")" );
        GameObject particle = (GameObject) Instantiate( textParticlePrefab, p, Quaternion.identity );
        if ( null == particle ) {
            Debug.LogWarning( gameObject.name + ".gameController.drawText(): BUG:  no particle created" );
            return null;
        } else if ( null == particle.GetComponent( typeof( tk2dTextMesh ) ) ) {
            Debug.LogWarning( gameObject.name + ".gameController.drawText(): BUG:  particle is not a tk2dTextMesh prefab, it can not be used" );
            Destroy( particle ); // dont leak memory
            return null;
        } else if ( textParticleZPos != 0 ) particle.transform.position = new Vector3( particle.transform.position.x, particle.transform.position.y, textParticleZPos );
        ( (tk2dTextMesh) particle.GetComponent( typeof( tk2dTextMesh ) ) ).text = t;
        ( (tk2dTextMesh) particle.GetComponent( typeof( tk2dTextMesh ) ) ).Commit();
        return particle;
    }

    /// <summary>
    /// Writes the objective label, stores the text under "OldMissionObjective" for
    /// CrunchMissionObjective in the next scene, then either shows the indicator with its hide
    /// timer or hides it. Without the label object or its UILabel it warns and returns before
    /// storing. The debug print's else belongs to the inner if, so the no-display message also
    /// prints only in debug mode.
    /// </summary>
    virtual public void NewMissionObjective ( string mission, bool display ) {
        if ( debugBehavior ) if ( display ) print( gameObject.name + ".gameController.NewMissionObjective(): new mission with display: [" + mission + "]" );
        else print( gameObject.name + ".gameController.NewMissionObjective(): new mission no display: [" + mission + "]" );

        // update the current mission string on screen
        if ( missionObjectiveUI ) {
            if (( UILabel ) missionObjectiveUI.GetComponent(typeof( UILabel ) ) ) ( (UILabel) missionObjectiveUI.GetComponent(typeof( UILabel ) ) ).text = mission;
            else {
                Debug.LogWarning( gameObject.name + ".gameController.NewMissionObjective(): no label found on mission objective ui" );
                return;
            }
        } else {
            Debug.LogWarning( gameObject.name + ".gameController.NewMissionObjective(): no object stored as mission objective ui" );
            return;
        }

        // store as old mission, in case we exit to menu before it hides
        PlayerPrefs.SetString( "OldMissionObjective", mission );

        // check and display the indicator ui
        if ( display ) {
            // missionIndicatorDescriptionUI has no check of its own, so it must exist whenever
            // missionIndicatorUI does.
            if ( missionIndicatorUI ) {
                missionIndicatorUI.SetActive( true );
                ( (UILabel) missionIndicatorDescriptionUI.GetComponent(typeof( UILabel ) ) ).text = mission;
                missionIndicatorDescriptionUI.SetActive( true );
                StartCoroutine_Auto( StartHideMissionIndicator() );
            } else Debug.LogWarning( gameObject.name + ".gameController.NewMissionObjective(): mission indicator not found" );
        } else HideMissionIndicator();
    }

    /// <summary>
    /// Hides the indicator after missionIndicatorDelay seconds of scaled time.
    /// </summary>
    virtual public IEnumerator StartHideMissionIndicator () {
        yield return new WaitForSeconds( missionIndicatorDelay );
        HideMissionIndicator();
    }
    
    /// <summary>
    /// Both indicator objects are used without a null check; the description text is cleared only
    /// when it was visible.
    /// </summary>
    virtual public void HideMissionIndicator () {
        if ( missionIndicatorUI.activeSelf ) missionIndicatorUI.SetActive( false );
        if ( missionIndicatorDescriptionUI.activeSelf ) {
            ( (UILabel) missionIndicatorDescriptionUI.GetComponent( typeof( UILabel ) ) ).text = string.Empty;
            missionIndicatorDescriptionUI.SetActive( false );
        }
    }

    virtual public void ClearScene () {
    }

    /// <summary>
    /// Shows the text and sprite for timer seconds of scaled time, so the panel stays up while
    /// paused. With no panel it warns and stops at once; the label and the sprite are each set only
    /// when found.
    /// </summary>
    virtual public IEnumerator AchievementPopup (string text, string spriteName, float timer) {
        if ( !( achievementsPanel ) ) {
            Debug.LogWarning( "gameController.AchievementPop() : achievementsPanel not found. No popup allowed." );
            yield break;
        }

        achievementsPanel.SetActive( true );

        // update the label
        if ( achievementsLabel ) if ( ( UILabel ) achievementsLabel.GetComponent( typeof( UILabel ) ) ) ( (UILabel) achievementsLabel.GetComponent( typeof( UILabel ) ) ).text = text;
        
        // update the sprite
        if ( achievementsSprite ) if ( ( UISprite ) achievementsSprite.GetComponent( typeof( UISprite ) ) ) ( (UISprite) achievementsSprite.GetComponent( typeof( UISprite ) ) ).spriteName = spriteName;

        // hide the panel after set time
        yield return new WaitForSeconds( timer );
        achievementsPanel.SetActive( false );
    }

    /// <summary>
    /// Starts the fade, makes the player invulnerable with no cooldown and saves health in hard
    /// mode. If the goal panel exists it records the goal event, shows the panel, clears the
    /// checkpoint, sets goalHit, pauses player input, selects the level-clear button and updates
    /// the named level's best time. The player, spriteBlackwall and GameData are used without a
    /// null check.
    /// </summary>
    virtual public void OnGoal () {
        // show fadeout
        StartCoroutine_Auto( spriteBlackwall.Get().StartFadeOut() );

        // make player invulnerable to damage to avoid procedural damages and deaths
        healthManager playerHealth = null;
        playerHealth = (healthManager) player.GetComponent( typeof( healthManager ) );
        playerHealth.enableInvulnerableToDamage = true;
        playerHealth.invulnerableToDamage = true;
        playerHealth.invulnerableToDamageCooldown = 0;

        // save player health if necessary
        if ( GameData.Get().isHardMode ) playerHealth.SaveHealth();

        // check and show goal panel
        if ( !( goalPanel ) ) Debug.LogWarning( "gameController.AchievementPop() : goalPanel not found. No popup allowed." );
        else {
            GA.API.Design.NewEvent( GoalEvent + ":" + Application.loadedLevelName, transform.position );
            goalPanel.SetActive( true );

            // clean the checkpoint
            GameData.Get().ClearCheckpoint();

            // let background objects know that the level has concluded
            goalHit = true;

            // disable player input
            if ( ( TBWCharacterInput ) player.GetComponent( typeof( TBWCharacterInput ) ) ) ( (TBWCharacterInput) player.GetComponent( typeof( TBWCharacterInput ) ) ).PauseInput();

            // need to reset UI cam selected object to start button
            if ( UICamera.selectedObject != levelClearButton ) UICamera.selectedObject = levelClearButton;

            // E3L14 is the only level treated as a game win: a hard or normal win is counted, a
            // defeat counter and the best time are updated, and OnEndSessionWin then ends the
            // session.
            string levelName = Application.loadedLevelName;
            // track if this is a game win
            if ( "E3L14" == levelName ) {
                // increment wins
                if ( GameData.Get() ) if ( GameData.Get().isHardMode ) {
                    if(achievementSys.Get()) achievementSys.Get().stats.gameHardWin++;
                } else if ( achievementSys.Get() ) achievementSys.Get().stats.gameWin++;
                if ( achievementSys.Get() ) achievementSys.Get().stats.eddy3Defeats++;
                if ( achievementSys.Get() ) {
                    // A best time of 0 means none recorded yet, so the first clear always sets it
                    // and later clears keep the smaller value. Example: stored 0 and levelTime 240
                    // give 240; a later 200 gives 200, while 260 leaves 200. Every level below
                    // uses the same rule.
                    if ( achievementSys.Get().stats.bestTimeE3L14 == 0 ) achievementSys.Get().stats.bestTimeE3L14 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE3L14 ) achievementSys.Get().stats.bestTimeE3L14 = achievementSys.Get().stats.levelTime;
                }
                // gameover
                OnEndSessionWin();
            } else if ( "E3L13" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE3L13 == 0 ) achievementSys.Get().stats.bestTimeE3L13 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE3L13 ) achievementSys.Get().stats.bestTimeE3L13 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E3L12" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE3L12 == 0 ) achievementSys.Get().stats.bestTimeE3L12 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE3L12 ) achievementSys.Get().stats.bestTimeE3L12 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E2L11" == levelName ) {
                // E2L11 and E1L06 also raise a defeat counter before the same best-time check.
                if ( achievementSys.Get() ) achievementSys.Get().stats.eddy2Defeats++;
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE2L11 == 0 ) achievementSys.Get().stats.bestTimeE2L11 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE2L11 ) achievementSys.Get().stats.bestTimeE2L11 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E2L10" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE2L10 == 0 ) achievementSys.Get().stats.bestTimeE2L10 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE2L10 ) achievementSys.Get().stats.bestTimeE2L10 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E2L09" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE2L09 == 0 ) achievementSys.Get().stats.bestTimeE2L09 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE2L09 ) achievementSys.Get().stats.bestTimeE2L09 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E2L08" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE2L08 == 0 ) achievementSys.Get().stats.bestTimeE2L08 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE2L08 ) achievementSys.Get().stats.bestTimeE2L08 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E2L07" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE2L07 == 0 ) achievementSys.Get().stats.bestTimeE2L07 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE2L07 ) achievementSys.Get().stats.bestTimeE2L07 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E1L06" == levelName ) {
                if ( achievementSys.Get() ) achievementSys.Get().stats.eddy1Defeats++;
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE1L06 == 0 ) achievementSys.Get().stats.bestTimeE1L06 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE1L06 ) achievementSys.Get().stats.bestTimeE1L06 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E1L05" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE1L05 == 0 ) achievementSys.Get().stats.bestTimeE1L05 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE1L05 ) achievementSys.Get().stats.bestTimeE1L05 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E1L04" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE1L04 == 0 ) achievementSys.Get().stats.bestTimeE1L04 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE1L04 ) achievementSys.Get().stats.bestTimeE1L04 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E1L03" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE1L03 == 0 ) achievementSys.Get().stats.bestTimeE1L03 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE1L03 ) achievementSys.Get().stats.bestTimeE1L03 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E1L02" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE1L02 == 0 ) achievementSys.Get().stats.bestTimeE1L02 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE1L02 ) achievementSys.Get().stats.bestTimeE1L02 = achievementSys.Get().stats.levelTime;
                }
            } else if ( "E1L01" == levelName ) {
                if ( achievementSys.Get() ) {
                    if ( achievementSys.Get().stats.bestTimeE1L01 == 0 ) achievementSys.Get().stats.bestTimeE1L01 = achievementSys.Get().stats.levelTime;
                    else if ( achievementSys.Get().stats.levelTime < achievementSys.Get().stats.bestTimeE1L01 ) achievementSys.Get().stats.bestTimeE1L01 = achievementSys.Get().stats.levelTime;
                }
            } else {
            }
        }
    }
}
