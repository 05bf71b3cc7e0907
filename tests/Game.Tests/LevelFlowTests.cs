using System.IO;
using UnityEngine;
using Xunit;

// Level flow (issue 5): HUD, score and lives, spawn, weapons, pause, death, out of the world,
// checkpoints, mission objectives, goal and developer keys, on the example's level.
public class LevelFlowTests
{
    // A new game from the main menu, as the player starts one; the level is built but not yet awake.
    static void NewGame(bool hard = false)
    {
        Level.Start(EngineLoopTests.Folder());
        Engine.Step(0.02f);
        Engine.Send(GameObject.Find(hard ? "StartGameHardButton" : "StartGameNormalButton"), "OnClick");
    }
    static gameController Controller() { return gameController.Get(); }
    static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }
    static fireProjectile Gun() { return (fireProjectile)Player().GetComponent(typeof(fireProjectile)); }
    static string Label(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<UILabel>().text; }
    static bool Shown(string tag) { return GameObject.FindGameObjectWithTag(tag); }
    static void Put(float x, float y = 0) { Player().transform.position = new Vector3(x, y, 0); }
    static void Press(string button) { Engine.SetButton(button, true); Engine.Step(0.02f); Engine.SetButton(button, false); Engine.Step(0.02f); }
    static void PressKey(KeyCode key) { Engine.SetKey(key, true); Engine.Step(0.02f); Engine.SetKey(key, false); Engine.Step(0.02f); }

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
}
