/*
 * Checks a human boss's death end to end in level E1L01. An enemy gets the boss death state and
 * its prop, and its die clip gets start and stop crawl triggers. After a kill, the test asserts
 * that the hitbox is off, teleporting is barred and the player cannot be damaged. It then checks
 * that the body gains sideways speed and that the level's goal is reached with the AI stopped.
 */
using System.Linq;
using SmoothMoves;
using UnityEngine;
using Xunit;

public class BossTests
{
    [Fact]
    public void HumanBossDeathShutsItsHitsCrawlsAndEndsTheLevel()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject gc = GameObject.Find("gameController");
        GameObject boss = Level.Enemy("Edison", 40, gc.GetComponent<gameController>().corpsePrefab);
        ai_controller ai = boss.GetComponent<ai_controller>();
        ai.deathTypeName = "aiState_deathBoss_human_edison";
        ai.coroutineUpdatesPerSecond = 10;
        aiState_deathBoss_human_edisonProp prop = Level.Add<aiState_deathBoss_human_edisonProp>(boss);
        prop.corpsePrefab = gc.GetComponent<gameController>().corpsePrefab;
        BoneAnimation skeleton = (BoneAnimation)boss.GetComponentsInChildren(typeof(BoneAnimation))[0];
        skeleton.AddUserTrigger("Zombie1_Die", 0.2f, "startcrawl");
        skeleton.AddUserTrigger("Zombie1_Die", 0.8f, "stopcrawl");
        Engine.Run(2.5f);
        boss.GetComponent<healthManager>().Kill(damType.physical, GameObject.FindGameObjectWithTag("Player"));
        // Steps at most 100 times 0.02 s, so up to 2 s, until the die clip is the one playing, so
        // the asserts below see the state right after the death begins.
        for (int i = 0; i < 100 && skeleton.clipName != "Zombie1_Die"; i++) Engine.Step(0.02f);
        Assert.False(ai.enemyCollision.collider.enabled);
        Assert.False(ai.CanBeTeleported);
        Assert.True(GameObject.FindGameObjectWithTag("Player").GetComponent<healthManager>().invulnerableToDamage);
        Engine.Run(0.4f);
        Assert.NotEqual(0f, boss.rigidbody.velocity.x);
        Engine.Run(1.5f);
        Assert.True(gc.GetComponent<gameController>().goalHit);
        Assert.False(ai.running);
        Assert.Empty(Engine.errors);
    }
}
