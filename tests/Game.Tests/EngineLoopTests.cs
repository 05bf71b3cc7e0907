/*
 * Holds the helpers the other test classes import statically: a fresh folder per level, the player
 * lookup and button presses. It also checks that destroyAfterDelay removes its object only after
 * its delay.
 */
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineLoopTests
{
    /// <summary>
    /// Each call creates a new, uniquely named temp directory whose name starts with "game-test".
    /// </summary>
    public static string Folder() { return Directory.CreateTempSubdirectory("game-test").FullName; }
    /// <summary>
    /// Finds the object tagged Player.
    /// </summary>
    public static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }
    // A press: held for one frame, released the next.
    public static void Press(string button = "Fire1") { Engine.SetButton(button, true); Engine.Step(0.02f); Engine.SetButton(button, false); Engine.Step(0.02f); }
    public static void PressKey(KeyCode key) { Press(key.ToString()); }

    [Fact]
    public void DestroyAfterDelayRemovesItsObjectOnceTheDelayHasPassed()
    {
        Engine.Reset(Folder());
        GameObject go = new GameObject("spark");
        ((destroyAfterDelay)go.AddComponent(typeof(destroyAfterDelay))).destroyAfter = 1f;
        // After 0.9 s of a 1 s delay the object remains; another 0.2 s removes it.
        Engine.Run(0.9f);
        Assert.True(go);
        Engine.Run(0.2f);
        Assert.False(go);
    }
}
