using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineLoopTests
{
    public static string Folder() { return Directory.CreateTempSubdirectory("game-test").FullName; }

    [Fact]
    public void DestroyAfterDelayRemovesItsObjectOnceTheDelayHasPassed()
    {
        Engine.Reset(Folder());
        GameObject go = new GameObject("spark");
        ((destroyAfterDelay)go.AddComponent(typeof(destroyAfterDelay))).destroyAfter = 1f;
        Engine.Run(0.9f);
        Assert.True(go);
        Engine.Run(0.2f);
        Assert.False(go);
    }
}
