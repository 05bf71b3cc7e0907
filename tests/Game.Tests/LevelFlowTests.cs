/*
 * Drives whole play sessions through the test engine and checks what the player sees and what is
 * saved: HUD labels, score and extra lives, spawning with owned weapons, weapon selection, pause
 * menus, death and game over, falling out of the world, checkpoints, mission objectives, the goal
 * and developer keys. Each test starts from NewGame, which loads the menu and clicks a start
 * button. It then advances time with Engine.Step or Engine.Run before reading state. The helpers
 * look objects up by name or tag at each call, so they find the current scene's objects after a
 * reload. Player, Press and PressKey come from EngineLoopTests through the static import.
 */
using System.IO;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

// Level flow: HUD, score and lives, spawn, weapons, pause, death, out of the world,
// checkpoints, mission objectives, goal and developer keys, on the example's level.
public class LevelFlowTests
{
    // A new game from the main menu, as the player starts one; the level is built but not yet awake.
    internal static void NewGame(bool hard = false, string folder = null)
    {
        // Folder() supplies the storage folder. Passing the same folder twice, as the
        // unfinished-session test does, lets a second new game see the prefs that the first one
        // saved.
        Level.Start(folder ?? EngineLoopTests.Folder());
        Engine.Step(0.02f);
        // The hard button is the path to one-life mode and to the GameOverH scene checked later.
        Engine.Send(GameObject.Find(hard ? "StartGameHardButton" : "StartGameNormalButton"), "OnClick");
    }
    static gameController Controller() { return GameObject.Find("gameController").GetComponent<gameController>(); }
    /// <summary>
    /// Each call looks the player up again, so after a death or reload it returns the current
    /// player.
    /// </summary>
    static fireProjectile Gun() { return (fireProjectile)Player().GetComponent(typeof(fireProjectile)); }
    static string Label(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<UILabel>().text; }
    /// <summary>
    /// Relies on Unity's implicit bool conversion: FindGameObjectWithTag gives null for a hidden or
    /// missing object, and null converts to false.
    /// </summary>
    static bool Shown(string tag) { return GameObject.FindGameObjectWithTag(tag); }
    /// <summary>
    /// Moves the player directly, without walking, and z is always 0. In these tests x = 5 lands on
    /// the score pickup, 14 on the checkpoint, 30 at the goal, and y = -8 is below the world.
    /// </summary>
    static void Put(float x, float y = 0) { Player().transform.position = new Vector3(x, y, 0); }

    /// <summary>
    /// The restored objective is written after NewGame but before the first Run, so it is already
    /// in the prefs when the level wakes and fills the objective label. After about 1.5 s of play
    /// the level clock reads 2, while the session clock is still 0 because no level has been
    /// cleared yet.
    /// </summary>
    [Fact]
    public void HudShowsLivesScoreTimesSceneAndTheRestoredMission()
    {
        NewGame();
        PlayerPrefs.SetString("OldMissionObjective", "Reach the lab");
        Engine.Run(1.5f);
        Assert.Equal("3", Label("LivesValue"));
        Assert.Equal("0", Label("ScoreValue"));
        Assert.Equal("2", Label("TimeValue"));
        Assert.Equal("0", Label("TimeSessionValue"));
        Assert.Equal("E1L01", Label("sceneNameTag"));
        Assert.Equal("Reach the lab", Label("missionObjectiveTag"));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Worked example: a 150-point pickup on top of 3 starting lives gives 4 lives, with 50 points
    /// left toward the next extra life. Clearing the level must carry the score, lives and leftover
    /// points into E1L02, and the finished level time becomes the session time.
    /// </summary>
    [Fact]
    public void ScoreFromPickupsGivesAnExtraLifePer100PointsAndTheSessionCarriesToTheNextLevel()
    {
        NewGame();
        ((scorePickup)GameObject.Find("ScorePickup").GetComponent(typeof(scorePickup))).value = 150;
        Engine.Step(0.02f);
        Put(5);
        Engine.Run(1.2f);
        Assert.Equal("150", Label("ScoreValue"));
        Assert.Equal("4", Label("LivesValue"));
        Assert.Equal(50, Controller().pointsSinceLastLife);
        string levelTime = Label("TimeValue");
        Engine.Send(GameObject.FindGameObjectWithTag("levelClearButton"), "OnClick");
        Engine.Run(0.1f);
        Assert.Equal("E1L02", Application.loadedLevelName);
        Assert.Equal(levelTime, Label("TimeSessionValue"));
        Assert.Equal(150, PlayerPrefs.GetInt("Player Score"));
        Assert.Equal("150", Label("ScoreValue"));
        Assert.Equal("4", Label("LivesValue"));
        Assert.Equal(50, Controller().pointsSinceLastLife);
    }

    /// <summary>
    /// The first session clears a level after a 10-point pickup, which leaves the score and
    /// leftover life points saved in prefs. The second NewGame in the same folder must reset them,
    /// along with lives and session time, rather than resume.
    /// </summary>
    [Fact]
    public void ANewGameStartsFromZeroScoreLifePointsAndSessionTimeAfterAnUnfinishedSession()
    {
        string folder = EngineLoopTests.Folder();
        NewGame(false, folder);
        Engine.Run(0.1f);
        Put(5);
        Engine.Run(0.1f);
        Engine.Send(GameObject.FindGameObjectWithTag("levelClearButton"), "OnClick");
        Engine.Run(0.1f);
        Assert.Equal(10, PlayerPrefs.GetInt("Player Score"));
        Assert.Equal(10, PlayerPrefs.GetInt("sdPointsSinceLastLife"));
        NewGame(false, folder);
        Engine.Run(0.1f);
        Assert.Equal("0", Label("ScoreValue"));
        Assert.Equal("3", Label("LivesValue"));
        Assert.Equal(0, Controller().pointsSinceLastLife);
        Assert.Equal("0", Label("TimeSessionValue"));
    }

    /// <summary>
    /// The prefs, the spawn position and initLaser are all changed after NewGame but before the
    /// first step, when the level wakes and places the player, so spawning reads them. Two weapons
    /// are owned, yet none is selected.
    /// </summary>
    [Fact]
    public void SpawnPutsThePlayerAtTheSpawnWithStartingLivesOwnedWeaponsNoneSelectedFacingRight()
    {
        NewGame();
        PlayerPrefsLib.SetBool("CHasScout", true);
        GameObject.Find("PlayerSpawn").transform.position = new Vector3(3, 0, 0);
        Controller().initLaser = true;
        Engine.Step(0.02f);
        Assert.Equal(new Vector3(3, 0, 0), Player().transform.position);
        Assert.True(gameController.hasLaser && gameController.hasScout);
        Assert.False(gameController.hasTeleporter || gameController.hasRobot);
        Assert.Equal(firemodes.none, Gun().firemode);
        Assert.Equal(PlayerAnimationManager.direction.right, Gun().pam.currentDirection);
        Engine.Step(0.02f);
        Assert.Equal("3", Label("LivesValue"));
    }

    /// <summary>
    /// Only the laser is owned. Key 5 picks the laser and tints its HUD sprite with onColor. Key 2
    /// leaves the laser selected because that weapon is not owned. Key 1 returns to none.
    /// </summary>
    [Fact]
    public void FiremodeKeysWheelAndButtonsSelectOnlyOwnedWeaponsAndTheHudShowsThem()
    {
        NewGame();
        Controller().initLaser = true;
        GameObject laserIcon = Level.Obj("LaserIcon"), teleIcon = Level.Obj("TeleIcon");
        Level.Add<Renderer>(laserIcon);
        Level.Add<Renderer>(teleIcon);
        Level.Add<firemodeLaserButton>(Level.Obj("LaserIconShow")).button = laserIcon;
        Level.Add<firemodeTeleButton>(Level.Obj("TeleIconShow")).button = teleIcon;
        Gun().onColor = Color.green;
        Engine.Run(0.1f);
        Press("Firemode 5");
        Assert.Equal(firemodes.laser, Gun().firemode);
        Assert.Equal(Gun().onColor, GameObject.Find("FiremodeLaser").GetComponent<UISlicedSprite>().color);
        Press("Firemode 2");
        Assert.Equal(firemodes.laser, Gun().firemode);
        Press("Firemode 1");
        Assert.Equal(firemodes.none, Gun().firemode);
        // The wheel is held at -1 for exactly one step and then released, so the selection moves
        // once, from none to the laser.
        Engine.SetAxis("Mouse Scroll Wheel", -1);
        Engine.Step(0.02f);
        Engine.SetAxis("Mouse Scroll Wheel", 0);
        Engine.Step(0.02f);
        Assert.Equal(firemodes.laser, Gun().firemode);
        UIButtonMessage none = Level.Add<UIButtonMessage>(Level.Obj("None_Button")); // the HUD button passes itself
        none.target = Controller().gameObject;
        none.functionName = "BtnFiremode";
        Engine.Send(none.gameObject, "OnClick");
        Engine.Step(0.02f);
        Assert.Equal(firemodes.none, Gun().firemode);
        // The laser icon shows because that weapon is owned; the teleporter icon stays hidden
        // because it is not.
        Assert.True(laserIcon.renderer.enabled);
        Assert.False(teleIcon.renderer.enabled);
    }

    [Fact]
    public void PauseStopsTimeAndShowsThePanelItsTabsAndPopupsSwitchAndEachPauseKeyPressToggles()
    {
        NewGame();
        Engine.Run(0.1f);
        gameController gc = Controller();
        Press("Pause");
        // Pausing sets Time.timeScale to 0, which is what keeps the player still below.
        Assert.Equal(0, Time.timeScale);
        Assert.True(Shown("Pause"));
        // Settings swaps the pause panel for the settings panel with its audio tab open.
        // InputSettings switches tabs, and CloseSettings and PopUpExit each return to the pause
        // panel.
        gc.Settings();
        Assert.True(Shown("settingsPanel") && Shown("audioSettingsPanel"));
        Assert.False(Shown("Pause"));
        gc.InputSettings();
        Assert.True(Shown("inputSettingsPanel"));
        Assert.False(Shown("audioSettingsPanel"));
        gc.CloseSettings();
        Assert.True(Shown("Pause"));
        Assert.False(Shown("settingsPanel"));
        gc.PopUp();
        Assert.True(Shown("PopUp"));
        Assert.False(Shown("Pause"));
        gc.PopUpExit();
        Assert.True(Shown("Pause"));
        // Half a second of engine time at zero time scale must not move the player.
        Vector3 at = Player().transform.position;
        Engine.Run(0.5f);
        Assert.Equal(at, Player().transform.position);
        Press("Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Shown("Pause"));
        // The game is paused by key and resumed by the panel's button, and then one press must
        // pause again. So the key follows the actual paused state rather than alternating on its
        // own.
        Press("Pause");
        gc.Resume(); // the panel's resume button
        Press("Pause");
        Assert.Equal(0, Time.timeScale);
    }

    /// <summary>
    /// BirdPanelAct opens the naming panel and pauses. Confirming with an empty label stores the
    /// empty string as the scout name, closes both bird panels, restores time, and grants and
    /// selects the scout.
    /// </summary>
    [Fact]
    public void BirdNamingPausesAndAnEmptyNameIsTakenAsTyped()
    {
        NewGame();
        Engine.Run(0.1f);
        gameController gc = Controller();
        gc.BirdPopUp();
        gc.BirdPanelAct();
        Engine.Step(0.02f);
        Assert.True(Shown("BirdName"));
        Assert.Equal(0, Time.timeScale);
        GameObject.FindGameObjectWithTag("InputBirdName").GetComponent<UILabel>().text = "";
        gc.BirdPopUpYes();
        Engine.Step(0.02f);
        Assert.Equal("", gameController.scoutName);
        Assert.False(Shown("BirdName") || Shown("BirdPopUp"));
        Assert.Equal(1, Time.timeScale);
        Assert.True(gameController.hasScout);
        Assert.Equal(firemodes.scout, Gun().firemode);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Right and Jump are held while the kill is sent, to show that input is stopped: the corpse
    /// must still lie where the player stood. After about 3.4 s in all, the level reloads with a
    /// new controller, an active player, input released and the lower life count kept.
    /// </summary>
    [Fact]
    public void DeathCostsALifeStopsInputLeavesACorpseWhereThePlayerDiedAndReloadsTheLevel()
    {
        NewGame();
        Engine.Run(0.1f);
        gameController gc = Controller();
        Vector3 at = Player().transform.position;
        Engine.SetAxis("Horizontal", 1);
        Engine.SetButton("Jump", true);
        Engine.Send(gc.gameObject, "KillPlayer", damType.fire);
        Engine.Run(0.2f);
        Engine.SetAxis("Horizontal", 0);
        Engine.SetButton("Jump", false);
        Assert.Equal("2", Label("LivesValue"));
        Assert.Null(Player());
        Assert.Equal(at, GameObject.Find("Corpse(Clone)").transform.position);
        Engine.Run(3.2f);
        Assert.Equal("E1L01", Application.loadedLevelName);
        // NotSame proves that the level was really reloaded and not reset in place.
        Assert.NotSame(gc, gameController.Get());
        Assert.True(Player().activeSelf);
        Assert.False(gameController.inputStop);
        Assert.Equal("2", Label("LivesValue"));
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Lives are set to 1 before the level wakes. With infiniteLives the first kill keeps the count
    /// at 1 and the player is still found. The second kill takes the last life and, after about 4.3
    /// s, leads to GameOver with one game loss counted.
    /// </summary>
    [Fact]
    public void TheLastLifeEndsTheGameAndInfiniteLivesOnlyReload()
    {
        NewGame();
        PlayerPrefs.SetInt("Player Lives", 1);
        Engine.Run(0.1f);
        Controller().infiniteLives = true;
        Engine.Send(Controller().gameObject, "KillPlayer", damType.physical);
        Engine.Run(0.3f);
        Assert.NotNull(Player());
        Assert.Equal("1", Label("LivesValue"));
        Engine.Send(Controller().gameObject, "KillPlayer", damType.physical);
        Engine.Run(4.3f);
        Assert.Equal("GameOver", Application.loadedLevelName);
        Assert.Equal(1, achievementSys.Get().stats.gameLoss);
    }

    /// <summary>
    /// x = 14 is where the checkpoint sits, yet no checkpoint text appears in hard mode. Health is
    /// lowered before the kill to show that the kill restores starting health within one step.
    /// </summary>
    [Fact]
    public void HardModeStartsWithOneLifeSetsNoCheckpointAndEndsInItsOwnGameOver()
    {
        NewGame(true);
        Engine.Run(0.1f);
        Assert.Equal("1", Label("LivesValue"));
        Put(14);
        Engine.Run(0.1f);
        Assert.Null(GameObject.Find("TextParticle(Clone)"));
        healthManager health = (healthManager)Player().GetComponent(typeof(healthManager));
        health.CurrentHealth = 0.5f;
        Engine.Send(Controller().gameObject, "KillPlayer", damType.shock);
        Engine.Step(0.02f);
        Assert.Equal(health.StartingHealth, health.CurrentHealth);
        Engine.Run(4.3f);
        Assert.Equal("GameOverH", Application.loadedLevelName);
    }

    /// <summary>
    /// One life is lost, and the corpse is clamped to the bottom edge at y = -6. No checkpoint was
    /// reached, so the respawn is at the origin.
    /// </summary>
    [Fact]
    public void FallingBelowTheWorldCostsOneLifeAndLeavesACorpseAtTheBottomEdge()
    {
        NewGame();
        Engine.Run(0.1f);
        Put(40, -8);
        Engine.Run(1.2f);
        Assert.Equal("2", Label("LivesValue"));
        Assert.Equal(-6, GameObject.Find("Corpse(Clone)").transform.position.y);
        Engine.Run(3.2f);
        Assert.Equal(new Vector3(0, 0, 0), Player().transform.position);
        Assert.Equal("2", Label("LivesValue"));
    }

    /// <summary>
    /// The extra dieInVoid on the player must not cost a second life. A plain dieInVoid destroys
    /// its object, the bind action clamps its object to y = -6, and DestroyBelowWorld destroys its
    /// object only after more than 0.5 s below the world.
    /// </summary>
    [Fact]
    public void OutOfBoundsThePlayerDiesOnceAndOtherObjectsAreDestroyedOrBound()
    {
        NewGame();
        Level.Add<dieInVoid>(Player()).isPlayer = true;
        GameObject lost = Level.Obj("Lost", "Box", 5, -7), bound = Level.Obj("Bound", "Box", 5, -7), sunk = Level.Obj("Sunk", "Box", 5, -7);
        Level.Add<dieInVoid>(lost);
        Level.Add<dieInVoid>(bound).bottomAction = actions.bind;
        Level.Add<DestroyBelowWorld>(sunk);
        Engine.Run(0.1f);
        Put(40, -8);
        Engine.Run(0.5f);
        Assert.Equal("2", Label("LivesValue"));
        // Assert.False on a destroyed object works through Unity's bool conversion, which is false
        // once the object is destroyed.
        Assert.False(lost);
        Assert.Equal(-6, bound.transform.position.y);
        Assert.True(sunk);
        Engine.Run(0.6f);
        Assert.False(sunk);
    }

    /// <summary>
    /// The laser is granted after the checkpoint is reached. The test checks that it is still owned
    /// after the respawn at x = 14.
    /// </summary>
    [Fact]
    public void ACheckpointShowsItsTextAndThePlayerRespawnsThereAfterDeath()
    {
        NewGame();
        Engine.Run(0.1f);
        Put(14);
        Engine.Run(0.1f);
        Assert.Equal("Checkpoint!", GameObject.Find("TextParticle(Clone)").GetComponent<tk2dTextMesh>().text);
        Controller().SetLaser(true);
        Engine.Send(Controller().gameObject, "KillPlayer", damType.physical);
        Engine.Run(3.5f);
        Assert.Equal(14, Player().transform.position.x);
        Assert.Equal("2", Label("LivesValue"));
        Assert.True(gameController.hasLaser);
    }

    /// <summary>
    /// With usePrompt set, entering the trigger fills the objective and indicator labels and saves
    /// the objective as OldMissionObjective for the next restore. It also destroys the trigger and
    /// shows the indicator, which is hidden again within 3 s.
    /// </summary>
    [Fact]
    public void AMissionTriggerSetsTheObjectiveAndShowsTheIndicatorForItsDelay()
    {
        NewGame();
        GameObject trigger = Level.Obj("MissionTrigger", "Trigger", 3, 1);
        Level.Box(trigger, 1, 3, true);
        triggerMissionObjective mission = Level.Add<triggerMissionObjective>(trigger);
        mission.missionObjective = "Find the key";
        mission.usePrompt = true;
        Engine.Run(0.1f);
        Put(3);
        Engine.Run(0.1f);
        Assert.Equal("Find the key", Label("missionObjectiveTag"));
        Assert.Equal("Find the key", Label("missionIndicatorDescriptionTag"));
        Assert.True(Shown("missionIndicatorTag"));
        Assert.Equal("Find the key", PlayerPrefs.GetString("OldMissionObjective"));
        Assert.False(trigger);
        Engine.Run(3f);
        Assert.False(Shown("missionIndicatorTag"));
    }

    /// <summary>
    /// debugBehavior makes the controller log objectives. The crate has gravity off so it stays
    /// where it is put, and it enters the trigger in the same frame as the player. A single log
    /// line proves the objective is posted once; without usePrompt the log says no display.
    /// </summary>
    [Fact]
    public void AMissionTriggerEnteredByTwoAtOncePostsItsObjectiveOnce()
    {
        NewGame();
        Controller().debugBehavior = true;
        GameObject trigger = Level.Obj("MissionTrigger", "Trigger", 3, 1);
        Level.Box(trigger, 1, 3, true);
        Level.Add<triggerMissionObjective>(trigger).missionObjective = "Find the key";
        GameObject crate = Level.Obj("Crate", "Box", 8, 1);
        Level.Add<Rigidbody>(crate).useGravity = false;
        Level.Box(crate, 1, 1, true);
        Engine.Run(0.1f);
        Put(3);
        crate.transform.position = new Vector3(3, 1, 0);
        Engine.Run(0.1f);
        Assert.Single(Engine.log, l => l.Contains("new mission no display: [Find the key]"));
        Assert.False(trigger);
    }

    /// <summary>
    /// Running 1.1 s first gives a level time of at least 1 s. The stored best of 99 is replaced by
    /// that time, which must lie between 1 and 3. Holding right after the goal must not move the
    /// player (to two decimals), and the clear button loads E1L02 and lifts the input stop.
    /// </summary>
    [Fact]
    public void TheGoalShowsThePanelPausesInputKeepsTheBestTimeAndTheClearButtonLoadsTheNextLevel()
    {
        NewGame();
        Engine.Run(1.1f);
        achievementSys.Get().stats.bestTimeE1L01 = 99;
        Put(30);
        Engine.Run(0.6f);
        Assert.True(Controller().goalHit);
        Assert.True(Shown("goalPanel"));
        Assert.Equal(achievementSys.Get().stats.levelTime, achievementSys.Get().stats.bestTimeE1L01);
        Assert.InRange(achievementSys.Get().stats.bestTimeE1L01, 1, 3);
        Vector3 at = Player().transform.position;
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(0.5f);
        Engine.SetAxis("Horizontal", 0);
        Assert.Equal(at.x, Player().transform.position.x, 2);
        Engine.Send(GameObject.FindGameObjectWithTag("levelClearButton"), "OnClick");
        Engine.Run(0.1f);
        Assert.Equal("E1L02", Application.loadedLevelName);
        Assert.False(gameController.inputStop);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// F10 grants every weapon only once canDevmode is set. Two F3 presses save two screenshots and
    /// count them in prefs. F4 hides the HUD and saves that choice, and a second F4 brings the HUD
    /// back. F11 gives infinite lives and godmode, and F12 opens the debug panel.
    /// </summary>
    [Fact]
    public void DeveloperKeysActOnlyWithDevmode()
    {
        NewGame();
        Engine.Run(0.1f);
        gameController gc = Controller();
        PressKey(KeyCode.F10);
        Assert.False(gameController.hasRobot);
        gc.canDevmode = true;
        PressKey(KeyCode.F10);
        Assert.True(gameController.hasTeleporter && gameController.hasLaser && gameController.hasScout && gameController.hasRobot);
        PressKey(KeyCode.F3);
        PressKey(KeyCode.F3);
        Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "screenshot2.png")));
        Assert.Equal(2, PlayerPrefs.GetInt("screenshotCount"));
        PressKey(KeyCode.F4);
        Assert.False(Shown("hudContainer"));
        Assert.False(PlayerPrefsLib.GetBool("isHudVisible"));
        PressKey(KeyCode.F4);
        PressKey(KeyCode.F11);
        Assert.True(gc.infiniteLives);
        Assert.True(((healthManager)Player().GetComponent(typeof(healthManager))).godmode);
        PressKey(KeyCode.F12);
        Assert.True(Shown("debugPanel"));
    }
}
