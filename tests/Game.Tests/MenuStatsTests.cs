/*
 * Checks that lifetime stats survive across runs through the achievementSys save, that crossing a
 * stat threshold unlocks an achievement once with its popup, and that the stats and trophy screens
 * format the saved values. It also checks menu handlers, level unlocking with continue, and
 * background music. Screen widgets are built on the fly with the helpers and read on the next
 * engine step. Some tests wrap Engine.sceneBuilder so that each scene load adds objects or builds
 * another scene's contents.
 */
using System;
using UnityEngine;
using Xunit;

// Lifetime stats, trophies, the stats and trophy screens, menu navigation, level unlock and music.
public class MenuStatsTests
{
    /// <summary>
    /// Creates a named object, with a tag and parent when given, and adds T to it.
    /// </summary>
    static T Widget<T>(string name, string tag = "Untagged", GameObject parent = null) where T : Component { return Level.Add<T>(Level.Obj(name, tag, 0, 0, parent)); }
    /// <summary>
    /// Adds the UILabel before T, so the stat component has a label on its object to write into;
    /// Text reads that label back.
    /// </summary>
    static T Label<T>(string name) where T : Component { GameObject go = Level.Obj(name); Level.Add<UILabel>(go); return Level.Add<T>(go); }
    static string Text(Component c) { return c.GetComponent<UILabel>().text; }

    [Fact]
    public void PlayAddsToLifetimeStatsThatLastToTheNextRun()
    {
        string folder = EngineLoopTests.Folder();
        Level.Start(folder, "E1L01");
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(3f); // over the score and health pickups
        Assert.Equal(10, achievementSys.Get().stats.scoreFromPickups);
        Assert.Equal(1, achievementSys.Get().stats.heartPickupsFound);
        Application.LoadLevel("MainMenu"); // the level's achievementSys saves as it goes

        Engine.Reset(folder);
        Level.Start(folder);
        Engine.Step(0.02f);
        Assert.Equal(10, achievementSys.Get().stats.scoreFromPickups);
        Assert.Equal(1, achievementSys.Get().stats.heartPickupsFound);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AStatPastItsThresholdShowsThePopupAndUnlocksTheAchievementOnce()
    {
        Steamworks.SteamUserStats.achievements.Clear();
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        Engine.Step(0.02f);
        achievementSys.Get().stats.kills = 100;
        Engine.Step(0.02f);
        GameObject panel = GameObject.FindGameObjectWithTag("achievementsPanel");
        Assert.True(panel && panel.activeSelf);
        Assert.Equal("Zom Nom Nom", GameObject.FindGameObjectWithTag("achievementsLabel").GetComponent<UILabel>().text);
        Assert.Equal("OmNomNom", GameObject.FindGameObjectWithTag("achievementsSprite").GetComponent<UISprite>().spriteName);
        Assert.Equal(1, achievementSys.Get().cheevs.kills100Trophy);
        Assert.Equal(1, PlayerPrefs.GetInt("Kills100Trophy"));
        Assert.Equal(new[] { "CHV_ZOMNOMNOM" }, Steamworks.SteamUserStats.achievements.ToArray());
        int stored = Steamworks.SteamUserStats.stored;
        Engine.Run(3.1f); // popupTimer
        Assert.False(panel.activeSelf);
        Assert.Equal(stored, Steamworks.SteamUserStats.stored);
    }

    [Fact]
    public void StatAndTrophyScreensShowTheSavedValues()
    {
        Level.Start(EngineLoopTests.Folder());
        Engine.Step(0.02f);
        Stats s = achievementSys.Get().stats;
        s.kills = 7; s.timesDied = 2; s.teleHits = 3; s.teleShots = 4; s.bestTimeE1L01 = 42;
        achievementSys.Get().cheevs.kills100Trophy = 1;
        achievementSys.Get().SaveGamePrefs();
        Application.LoadLevel("Stats");
        StatLabel kills = Label<StatLabel_Kills>("Kills"), kdr = Label<StatLabel_KDR>("KDR"), accuracy = Label<StatLabel_mtShotsAccuracy>("Accuracy");
        kdr.decimalsShown = 1;
        StatLabel best = Label<StatLabel_levelBestTime>("BestTime");
        Trophy_Kills100 won = Widget<Trophy_Kills100>("Kills100");
        won.sprite = Widget<UISprite>("Kills100Sprite");
        won.nameLabel = Widget<UILabel>("Kills100Name");
        won.descLabel = Widget<UILabel>("Kills100Desc");
        won.unlockedName = "Zom Nom Nom";
        Trophy_Kills500 locked = Widget<Trophy_Kills500>("Kills500");
        locked.sprite = Widget<UISprite>("Kills500Sprite");
        Engine.Step(0.02f);
        Assert.Equal("7", Text(kills));
        Assert.Equal("3.5", Text(kdr));
        Assert.Equal("75", Text(accuracy));
        Assert.False(best.gameObject.activeSelf); // best times show only in hard mode
        Assert.Equal("circle", won.sprite.spriteName);
        Assert.Equal("Zom Nom Nom", won.nameLabel.text);
        Assert.Equal("Achievement unlocked.", won.descLabel.text);
        Assert.Equal("Locked", locked.sprite.spriteName);

        // The best-time label is made again after the load and, in hard mode, shows the saved 42.
        GameData.Get().isHardMode = true;
        Application.LoadLevel("E1L01");
        best = Label<StatLabel_levelBestTime>("BestTime");
        Engine.Step(0.02f);
        Assert.Equal("42", Text(best));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void KillRatioWithNoDeathsShowsTheKills()
    {
        Level.Start(EngineLoopTests.Folder());
        Engine.Step(0.02f);
        achievementSys.Get().stats.kills = 4;
        StatLabel kdr = Label<StatLabel_KDR>("KDR");
        Engine.Step(0.02f);
        Assert.Equal("4", Text(kdr));
    }

    [Fact]
    public void MenuHandlersSetTheRunAndLoadTheirScenes()
    {
        Level.Start(EngineLoopTests.Folder());
        Engine.Step(0.02f);
        Engine.Send(GameObject.Find("StartGameHardButton"), "OnClick");
        Engine.Step(0.02f);
        Assert.Equal("E1L01", Application.loadedLevelName);
        Assert.True(GameData.Get().isHardMode && GameData.Get().ironmanHardValid && !GameData.Get().ironmanValid);
        Assert.Equal(1, PlayerPrefs.GetInt("Player Lives"));
        Assert.Equal(3f, PlayerPrefs.GetFloat("SavedHealth"));
        Assert.Equal(1, achievementSys.Get().stats.gameCount);

        Application.LoadLevel("GameOver");
        Engine.Step(0.02f);
        sceneController.Get().GameOverRetry();
        Engine.Step(0.02f);
        Assert.Equal("E1L01", Application.loadedLevelName);
        Assert.Equal(1, PlayerPrefs.GetInt("Player Lives")); // a retry in hard mode keeps the hard-mode lives

        Application.LoadLevel("MainMenu");
        Engine.Step(0.02f);
        Engine.Send(GameObject.Find("StartGameNormalButton"), "OnClick");
        Engine.Step(0.02f);
        Assert.Equal("E1L01", Application.loadedLevelName);
        Assert.True(!GameData.Get().isHardMode && GameData.Get().ironmanValid && !GameData.Get().ironmanHardValid);
        Assert.Equal(3, PlayerPrefs.GetInt("Player Lives"));

        // Each handler loads the scene with its own name, except LoadSelect, which loads
        // LevelSelect, and QuitToMenu, which loads MainMenu.
        foreach (string handler in new[] { "Stats", "Settings", "Credits", "LoadSelect", "Trophies", "QuitToMenu" })
        {
            Application.LoadLevel("MainMenu");
            Engine.Step(0.02f);
            Engine.Send(sceneController.Get().gameObject, handler);
            Engine.Step(0.02f);
            Assert.Equal(handler == "LoadSelect" ? "LevelSelect" : handler == "QuitToMenu" ? "MainMenu" : handler, Application.loadedLevelName);
        }
        Application.LoadLevel("Intro"); // a cinematic: the first Pause shows the skip button, the second skips
        sceneController intro = GameObject.Find("sceneController").GetComponent<sceneController>();
        intro.skipButton = Level.Obj("Skip");
        AdvancedMovieTexture movie = Level.Add<AdvancedMovieTexture>(GameObject.Find("Main Camera"));
        Engine.Step(0.02f);
        Assert.False(intro.skipButton.activeSelf);
        for (int press = 0; press < 2; press++) { Engine.SetButton("Pause", true); Engine.Step(0.02f); Engine.SetButton("Pause", false); Engine.Step(0.02f); }
        Assert.True(movie.paused);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Engine.Step(0.02f);
        // The exit button ends the run by setting Engine.quit.
        Engine.Send(GameObject.Find("ExitGameButton"), "OnClick");
        Engine.Step(0.02f);
        Assert.True(Engine.quit);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void MenuPanelsPagesAndTheResetStatsPopup()
    {
        Level.Start(EngineLoopTests.Folder());
        sceneController menu = GameObject.Find("sceneController").GetComponent<sceneController>();
        menu.pages = new[] { Level.Obj("Page1"), Level.Obj("Page2") };
        menu.pages[1].SetActive(false);
        menu.popupPanel = Level.Obj("Popup");
        menu.cheevsObject = GameObject.Find("achievementSys");
        Engine.Step(0.02f);
        Assert.False(menu.popupPanel.activeSelf);
        menu.NextPage();
        Assert.False(menu.pages[0].activeSelf);
        Assert.True(menu.pages[1].activeSelf);

        achievementSys.Get().stats.kills = 5;
        menu.PopUpStats();
        Assert.True(menu.popupPanel.activeSelf);
        menu.PopUpStatsExit();
        Assert.False(menu.popupPanel.activeSelf);
        menu.Reset();
        Engine.Step(0.02f);
        Assert.Equal("Stats", Application.loadedLevelName);
        Assert.Equal(0, achievementSys.Get().stats.kills);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void VisitedLevelsUnlockForLevelSelectAndContinue()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L02");
        Level.Add<UnlockScene>(Level.Obj("Unlock")).sceneIndex = 1;
        Engine.Step(0.02f);
        Assert.False(GameData.Get().IsLevelLocked(1));
        Assert.Equal("E1L02", PlayerPrefs.GetString("continue"));

        Application.LoadLevel("LevelSelect");
        levelSelectButton[] buttons = new levelSelectButton[3];
        for (int i = 0; i < 3; i++)
        {
            GameObject go = Level.Obj("Level" + i);
            Level.Box(go, 1, 1, true);
            buttons[i] = Level.Add<levelSelectButton>(go);
            buttons[i].button = Level.Add<UIButton>(go);
            buttons[i].sceneIndex = i;
            buttons[i].sceneName = Level.Levels[Math.Min(i, 1)];
            buttons[i].sc = GameObject.Find("sceneController").GetComponent<sceneController>();
            UIButtonMessage click = Level.Add<UIButtonMessage>(go);
            click.functionName = "OnClickAction";
        }
        Engine.Step(0.02f);
        Assert.True(buttons[1].collider.enabled);
        Assert.False(buttons[2].collider.enabled);
        Engine.Send(buttons[1].gameObject, "OnClick");
        Engine.Step(0.02f);
        Assert.Equal("E1L02", Application.loadedLevelName);
        Application.LoadLevel("MainMenu");
        Engine.Step(0.02f);
        Engine.Send(GameObject.Find("ContinueGameButton"), "OnClick");
        Engine.Step(0.02f);
        Assert.Equal("E1L02", Application.loadedLevelName);

        // A fresh folder has no continue level saved, so the continue button hides itself.
        Level.Start(EngineLoopTests.Folder());
        continueButton hidden = Widget<continueButton>("Continue");
        Engine.Step(0.02f);
        Assert.False(hidden.gameObject.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TheLastLevelsGoalPanelShowsTheLevelStatsUntilTheLevelIsLeft()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        Action<string> build = Engine.sceneBuilder;
        Engine.sceneBuilder = name => build(name == "E3L14" ? "E1L01" : name); // the level's objects, as the last level
        Application.LoadLevel("E3L14");
        GameObject panel = GameObject.FindGameObjectWithTag("goalPanel");
        StatLabel kills = Level.Add<StatLabel_levelKills>(Level.Obj("LevelKills", "Untagged", 0, 0, panel));
        Level.Add<UILabel>(kills.gameObject);
        Engine.Step(0.02f);
        achievementSys.Get().stats.levelKills = 4;
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(30, 0.5f, 0); // at the goal
        for (int i = 0; i < 100 && !gameController.Get().goalHit; i++) Engine.Step(0.02f);
        Engine.Step(0.02f);
        Assert.True(panel.activeSelf);
        Assert.Equal(1, achievementSys.Get().stats.gameWin);
        Assert.Equal("4", Text(kills));
        Engine.Send(GameObject.FindGameObjectWithTag("levelClearButton"), "OnClick");
        Engine.Step(0.02f);
        Assert.Equal(0, achievementSys.Get().stats.levelKills);
    }

    [Fact]
    public void BackgroundMusicFollowsTheScenesAndTheAudioSettings()
    {
        Level.Start(EngineLoopTests.Folder());
        AudioClip menuTrack = new AudioClip("menu", 10), levelTrack = new AudioClip("level", 100);
        Action<string> build = Engine.sceneBuilder;
        Engine.sceneBuilder = name =>
        {
            build(name);
            Level.Add<sceneBGM>(Level.Obj("SceneBGM")).bgm = name == "E1L01" ? levelTrack : menuTrack;
            GameObject player = Level.Obj("BGMPlayer");
            Level.Add<AudioSource>(player);
            Level.Add<bgmSingleton>(player);
            if (name == "Credits") Level.Add<AudioSource>(Level.Obj("ScenePlayer")).gameObject.AddComponent(typeof(sceneBGMPlayer));
        };
        Application.LoadLevel("MainMenu");
        Engine.Step(0.02f);
        AudioSource music = GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>();
        Assert.Same(menuTrack, music.clip);
        Assert.True(music.isPlaying);
        GameData.Get().settings.sound.SetMusicVolume(0.4f);
        Assert.Equal(0.4f, music.volume, 3);

        // The same AudioSource survives the Stats load and keeps its track instead of restarting.
        // After the track ends it plays again within 1.2 s.
        Engine.Run(6f);
        Application.LoadLevel("Stats"); // the same track plays on
        Engine.Step(0.02f);
        Assert.Same(music, GameObject.FindGameObjectWithTag("BGM").GetComponent<AudioSource>());
        Engine.Run(4.5f);
        Assert.False(music.isPlaying); // not restarted: it has ended
        Engine.Run(1.2f);
        Assert.True(music.isPlaying); // and replays

        // Changing scenes swaps only the clip; the 0.4 volume is kept.
        Application.LoadLevel("E1L01");
        Engine.Run(0.1f);
        Assert.Same(levelTrack, music.clip);
        Assert.Equal(0.4f, music.volume, 3);
        Application.LoadLevel("MainMenu");
        Engine.Run(0.1f);
        Assert.Same(menuTrack, music.clip);
        Assert.Equal(0.4f, music.volume, 3);

        GameData.Get().settings.sound.ToggleMusicOff();
        Engine.Step(0.02f);
        Assert.False(music.isPlaying);

        Application.LoadLevel("Credits"); // the per-scene player follows the same mute
        AudioSource scenePlayer = GameObject.Find("ScenePlayer").GetComponent<AudioSource>();
        Engine.Step(0.02f);
        Assert.Same(menuTrack, scenePlayer.clip);
        Assert.False(scenePlayer.isPlaying);
        // Turning music back on starts both players again within 1.1 s.
        GameData.Get().settings.sound.ToggleMusicOn();
        Engine.Run(1.1f);
        Assert.True(scenePlayer.isPlaying && music.isPlaying);
        Assert.Empty(Engine.errors);
    }
}
