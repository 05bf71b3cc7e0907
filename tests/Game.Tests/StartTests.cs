/*
 * Drives the game through its engine loop, once from the start menu and once by loading the level
 * directly by name. It checks the loaded level name, HUD label text read through tags, and that
 * the score pickup comes back when the level is loaded again.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
    /// <summary>
    /// Finds the object by tag and returns its UILabel text, so the tests compare HUD values as
    /// strings such as "3".
    /// </summary>
    static string Label(string tag) { return GameObject.FindGameObjectWithTag(tag).GetComponent<UILabel>().text; }

    [Fact]
    public void NewGameFromTheMenuPlaysTheLevelWithTheGamesOwnValues()
    {
        Level.Start(EngineLoopTests.Folder());
        Engine.Step(0.02f);
        Engine.Send(GameObject.Find("StartGameNormalButton"), "OnClick");
        Engine.Run(1.1f);
        Assert.Equal("E1L01", Application.loadedLevelName);
        Assert.Equal("3", Label("LivesValue"));
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1.5f);
        Assert.False(GameObject.Find("ScorePickup"));
        Assert.Equal("10", Label("ScoreValue"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LoadingTheLevelByItsOwnNameRebuildsItsObjects()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1.5f);
        Assert.False(GameObject.Find("ScorePickup"));
        Engine.SetAxis("Horizontal", 0);
        Application.LoadLevel("E1L01");
        Engine.Run(0.1f);
        Assert.True(GameObject.Find("ScorePickup"));
        Assert.Equal(0, GameObject.FindGameObjectWithTag("Player").transform.position.x, 1);
    }
}
