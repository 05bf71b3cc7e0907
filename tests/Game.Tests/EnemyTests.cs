/*
 * Covers the walker zombie's controller, spawn, zap, death, contact damage and switch handling,
 * plus the enemy spawner, its triggers, enemy bullets and off-screen hiding. Zombie loads E1L01
 * and returns its zombie. The tests then run the engine for fixed spans and check the AI state,
 * the playing clip, the physics and the components. CountingSounds stands in for aiSounds to count
 * sound calls. Spawner builds an enemySpawner on the gameController with one prefab, a single
 * spawn point at (40, 5) and a threshold that does not drift.
 */
using System.Linq;
using SmoothMoves;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class EnemyTests
{
    // The level with its zombie (x=22, sight 14..30) and the player at the start (x=0).
    static GameObject Zombie() { Level.Start(EngineLoopTests.Folder(), "E1L01"); return GameObject.Find("Zombie"); }
    /// <summary>
    /// Reads clipName from the first BoneAnimation on the enemy or its children; First throws if
    /// there is none.
    /// </summary>
    static string Clip(GameObject enemy) { return enemy.GetComponentsInChildren(typeof(BoneAnimation)).Cast<BoneAnimation>().First().clipName; }
    static void Place(GameObject go, float x) { go.transform.position = new Vector3(x, 0, 0); }

    [Fact]
    public void ControllerAddsItsStatesAndFollowsTheTargetInAndOutOfSight()
    {
        GameObject z = Zombie();
        ai_controller ai = z.GetComponent<ai_controller>();
        aiSounds sounds = z.GetComponent<aiSounds>();
        // With a found clip and odds of 100, the found sound is expected to play when the target
        // is picked up.
        sounds.targetFoundClip = new AudioClip("found", 5);
        sounds.targetFoundOdds = 100;
        Engine.Step(0.02f);
        // After one step the zombie is in its spawn state, and the controller has added the
        // walking, idle, death and zapped states.
        Assert.Equal(states.spawn, ai.state);
        Assert.True(z.GetComponent<aiState_walking>() && z.GetComponent<aiState_idle>() && z.GetComponent<aiState_death>() && z.GetComponent<aiState_zapped>());
        Engine.Run(1.5f);
        Assert.Equal(states.idle, ai.state);
        // x=17 is inside the sight range 14..30; x=2 further down is outside it, so the target is
        // cleared again.
        Place(Player(), 17);
        Engine.Run(1.5f);
        Assert.Equal(Player(), ai.target);
        Assert.Equal(states.active, ai.state);
        Assert.True(sounds.targetFoundSrc.isPlaying);
        Place(Player(), 2);
        Engine.Run(2.5f);
        Assert.Null(ai.target);
        Assert.Equal(states.idle, ai.state);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SpawnFreezesAndShieldsTheEnemyUntilItsClipEndsThenIdleLoops()
    {
        GameObject z = Zombie();
        Engine.Run(0.1f);
        Assert.Equal("Zombie1_Spawn", Clip(z));
        // While spawning, the zombie is frozen in place, invulnerable, and its enemy-collision
        // collider is off. After 3 s all three are back to normal.
        Assert.Equal(RigidbodyConstraints.FreezeAll, z.rigidbody.constraints);
        Assert.True(z.GetComponent<healthManager>().invulnerableToDamage);
        Assert.False(z.GetComponent<ai_controller>().enemyCollision.collider.enabled);
        Engine.Run(3f);
        Assert.Equal(states.idle, z.GetComponent<ai_controller>().state);
        Assert.Equal("Zombie1_Idle", Clip(z));
        Assert.NotEqual(RigidbodyConstraints.FreezeAll, z.rigidbody.constraints);
        Assert.False(z.GetComponent<healthManager>().invulnerableToDamage);
        Assert.False(z.GetComponent<healthManager>().enableInvulnerableToDamage); // as before the spawn
        Assert.True(z.GetComponent<ai_controller>().enemyCollision.collider.enabled);
    }

    [Fact]
    public void ZapPlaysItsClipWithHitsOffThenGoesIdle()
    {
        GameObject z = Zombie();
        Engine.Run(1.5f);
        ai_controller ai = z.GetComponent<ai_controller>();
        // The state is set directly rather than through a switch message.
        ai.SetState(states.zap);
        Engine.Run(1.1f);
        Assert.Equal("zapped", Clip(z));
        // While zapped, its enemy-collision collider is off; after idling it is on again.
        Assert.False(ai.enemyCollision.collider.enabled);
        Engine.Run(2f);
        Assert.Equal(states.idle, ai.state);
        Assert.True(ai.enemyCollision.collider.enabled);
    }

    [Fact]
    public void PlayerKillLeavesACorpseCountsTheKillAndRemovesTheEnemy()
    {
        GameObject z = Zombie();
        Engine.Run(1.5f);
        // The stat is read before the kill, so exactly one added kill can be checked.
        int before = achievementSys.Get().stats.rayKills;
        // A fire kill with the player as killer raises rayKills by one and leaves a Corpse clone.
        z.GetComponent<healthManager>().Kill(damType.fire, Player());
        Engine.Run(1.1f);
        Assert.Equal("Zombie1_Die", Clip(z));
        Assert.True(GameObject.Find("Corpse(Clone)"));
        Assert.Equal(before + 1, achievementSys.Get().stats.rayKills);
        Engine.Run(1.5f);
        // 2.6 s after the kill, the zombie object itself has been removed.
        Assert.False(z);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void DeathSoundPlaysOnceAndAnEnemyWithoutSoundsDiesToo()
    {
        GameObject z = Zombie();
        Object.Destroy(z.GetComponent<aiSounds>());
        CountingSounds sounds = Level.Add<CountingSounds>(z);
        GameObject mute = Level.Enemy("Mute", 40, GameObject.Find("gameController").GetComponent<gameController>().corpsePrefab);
        Object.Destroy(mute.GetComponent<aiSounds>());
        // Both enemies tick 10 times a second, so the death state is asked for repeatedly, yet the
        // death sound must be counted once.
        foreach (GameObject go in new[] { z, mute }) go.GetComponent<ai_controller>().coroutineUpdatesPerSecond = 10;
        Engine.Run(1.5f);
        z.GetComponent<healthManager>().Kill(damType.physical, null);
        // The mute enemy has no aiSounds at all and must still die without errors.
        mute.GetComponent<healthManager>().Kill(damType.physical, null);
        Engine.Run(2f);
        Assert.Equal(1, sounds.death);
        Assert.False(z);
        Assert.False(mute);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EnemyFacesItsStartDirectionWhenItsStateStarts()
    {
        GameObject z = Zombie();
        Engine.Run(1.5f);
        Assert.Equal(states.idle, z.GetComponent<ai_controller>().state);
        // Scale x of -1 means it faces left, toward the player at x=0.
        Assert.Equal(-1f, z.transform.localScale.x);
    }

    [Fact]
    public void ContactHurtsThePlayer()
    {
        GameObject z = Zombie();
        Engine.Run(1.5f);
        healthManager health = Player().GetComponent<healthManager>();
        float before = health.GetHealth();
        // Placing the player on the zombie at x=22 brings them into contact.
        Place(Player(), 22);
        Engine.Run(0.1f);
        Assert.True(health.GetHealth() < before);
    }

    [Fact]
    public void SwitchOnStopsASwitchableEnemyAndSwitchOffRestartsIt()
    {
        GameObject z = Zombie();
        ai_controller ai = z.GetComponent<ai_controller>();
        // canBeSwitched is set before the first run, so the switch messages below take effect.
        ai.canBeSwitched = true;
        Engine.Run(1.5f);
        Place(Player(), 16);
        // SwitchOn holds it idle even with the player in sight at x=16; SwitchOff lets it go
        // active again.
        Engine.Send(z, "SwitchOn");
        Engine.Run(2f);
        Assert.Equal(states.idle, ai.state);
        Engine.Send(z, "SwitchOff");
        Engine.Run(1.5f);
        Assert.Equal(states.active, ai.state);
    }

    /// <summary>
    /// Replaces idle, death and attack2 playback with counters; every other sound keeps aiSounds'
    /// behaviour.
    /// </summary>
    internal class CountingSounds : aiSounds
    {
        public int idle, death, attack2;
        public override void PlayIdle() { idle++; }
        public override void PlayDeath() { death++; }
        public override void PlayAttack2() { attack2++; }
    }

    [Fact]
    public void SwitchCyclesKeepOneProcessingLoop()
    {
        GameObject z = Zombie();
        ai_controller ai = z.GetComponent<ai_controller>();
        ai.canBeSwitched = true;
        Object.Destroy(z.GetComponent<aiSounds>());
        CountingSounds sounds = Level.Add<CountingSounds>(z);
        // 2.01 s gets past the spawn clip before the switch cycles.
        Engine.Run(2.01f);
        // Three quick SwitchOn and SwitchOff pairs, one step apart.
        for (int i = 0; i < 3; i++) { Engine.Send(z, "SwitchOn"); Engine.Step(0.02f); Engine.Send(z, "SwitchOff"); Engine.Step(0.02f); }
        // The counter is reset after the cycles, so only the following 4 s count.
        sounds.idle = 0;
        Engine.Run(4f);
        // One processing loop gives 3 to 5 idle sounds in 4 s. A loop left running by each cycle
        // would push the count higher.
        Assert.InRange(sounds.idle, 3, 5);
    }

    // A walker prefab as a spawner's list holds it.
    static GameObject EnemyPrefab(string name)
    {
        // Built at x=0 with the level's corpse prefab and given hideOffCamera before it becomes a
        // prefab.
        GameObject go = Level.Enemy(name, 0, GameObject.Find("gameController").GetComponent<gameController>().corpsePrefab);
        Level.Add<hideOffCamera>(go);
        return Engine.Prefab(go);
    }

    static enemySpawner Spawner(int threshold)
    {
        // Called only to load the level; the returned zombie is not needed.
        Zombie();
        enemySpawner s = Level.Add<enemySpawner>(GameObject.Find("gameController"));
        // Spawned enemies are placed only on ground tagged Terrain.
        s.includedTags = new[] { "Terrain" };
        s.spawnableEntities = new[] { EnemyPrefab("Spawnling") };
        s.spawnableOdds = new[] { 100f };
        // The on-screen and off-screen spawn lists share one point, at (40, 5).
        s.onscreenSpawnerObject = s.offscreenSpawnerObject = new[] { Level.Obj("SpawnPoint", "Untagged", 40, 5) };
        s.chanceToSpawn = 100;
        s.startingThreshold = threshold;
        // Zeroing both per-second increments keeps the threshold at its starting value.
        s.incrThresholdPerSecond = s.rngThresholdPerSecond = 0;
        return s;
    }

    [Fact]
    public void SpawnerPutsEnemiesOnTaggedGroundInWavesUpToItsMax()
    {
        enemySpawner s = Spawner(200);
        // With a threshold of 200 and a max of 3, a single step fills the spawner to its max.
        s.entityMax = s.entityMaxMax = 3;
        Engine.Step(0.02f);
        Assert.Equal(3, s.entityCount);
        GameObject spawned = GameObject.Find("Spawnling(Clone)");
        Assert.Equal(40f, spawned.transform.position.x);
        // The clone keeps the point's x of 40, but lands on the ground at y=0 rather than at the
        // point's y of 5.
        Assert.Equal(0f, spawned.transform.position.y, 2);
        Assert.Equal(hideTypes.kill, spawned.GetComponent<hideOffCamera>().type);
        int before = s.threshold;
        // A teleport shot raises the threshold, but the count stays at the max of 3.
        s.OnTeleportShot();
        Assert.True(s.threshold > before);
        Assert.Equal(3, s.entityCount);
        Engine.Run(1.5f);
        // Killing one spawned enemy brings the count down to 2 once it has been removed.
        spawned.GetComponent<healthManager>().Kill(damType.physical, null);
        Engine.Run(2.5f);
        Assert.Equal(2, s.entityCount);
    }

    [Fact]
    public void HandPlacedDeathsLeaveTheSpawnerCountAlone()
    {
        enemySpawner s = Spawner(20);
        // Threshold 20 and max 1: after 2.5 s one enemy exists, and killing the hand-placed zombie
        // leaves the count at 1.
        s.entityMax = s.entityMaxMax = 1;
        Engine.Run(2.5f);
        Assert.Equal(1, s.entityCount);
        GameObject.Find("Zombie").GetComponent<healthManager>().Kill(damType.physical, null);
        Engine.Run(3f);
        Assert.Empty(Engine.errors);
        Assert.False(GameObject.Find("Zombie"));
        Assert.Equal(1, s.entityCount);
    }

    /// <summary>
    /// Makes an object named after T, tagged Trigger, at x with a 1 by 4 trigger box, and returns
    /// the added T.
    /// </summary>
    static T Trigger<T>(float x) where T : Component { GameObject go = Level.Obj(typeof(T).Name, "Trigger", x, 0); Level.Box(go, 1, 4, true); return Level.Add<T>(go); }

    [Fact]
    public void SpawnTriggersSwitchRaiseAndSpawnWhileThePlayerIsInside()
    {
        // Threshold 0 keeps the spawner from making anything until the wave trigger raises it.
        enemySpawner s = Spawner(0);
        Trigger<triggerSpawnDisabler>(3);
        Trigger<triggerSpawnWave>(6).modThreshold = 50;
        triggerSpawnEntity single = Trigger<triggerSpawnEntity>(9);
        single.spawnPrefab = s.spawnableEntities[0];
        triggerSpawnGroup group = Trigger<triggerSpawnGroup>(12);
        group.spawnableEntities = new[] { EnemyPrefab("Grouper") };
        group.spawnableOdds = new[] { 100f };
        group.numSpawns = 2;
        group.totalSpawns = 3;
        group.skipSpawnState = true;
        Engine.Step(0.02f);
        // Entering the disabler at x=3 stops spawning; stepping back to x=0 turns it on again.
        Place(Player(), 3);
        Engine.Step(0.02f);
        Assert.False(s.spawning);
        Place(Player(), 0);
        Engine.Step(0.02f);
        Assert.True(s.spawning);
        // The wave trigger at x=6 raises the threshold by 50, enough for a spawn on the next step.
        Place(Player(), 6);
        Engine.Step(0.02f);
        Assert.True(s.entityCount > 0);
        Place(Player(), 9);
        Engine.Run(0.04f);
        // The single-entity trigger removes itself after spawning.
        Assert.False(single);
        Place(Player(), 12);
        Engine.Run(1.1f);
        GameObject grouper = GameObject.Find("Grouper(Clone)");
        // The group spawns at its trigger's x of 12. skipSpawnState puts the clones straight into
        // idle.
        Assert.Equal(12f, grouper.transform.position.x);
        Assert.Equal(states.idle, grouper.GetComponent<ai_controller>().state);
    }

    [Fact]
    public void EnemyBulletHurtsThePlayerAndBreaksOnTerrain()
    {
        Zombie();
        Engine.Run(0.5f);
        healthManager health = Player().GetComponent<healthManager>();
        float before = health.GetHealth();
        GameObject[] shots = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            // The first bullet sits at x=0, y=1 on the player; the second sits at x=40, y=0, away
            // from the player.
            shots[i] = Level.Obj("Bullet", "Enemy", i == 0 ? 0 : 40, i == 0 ? 1 : 0);
            // No gravity, a trigger box and enemyProjectile; within 0.06 s both bullets are gone
            // and the player has lost health.
            Level.Add<Rigidbody>(shots[i]).useGravity = false;
            Level.Box(shots[i], 0.3f, 0.3f, true);
            Level.Add<enemyProjectile>(shots[i]);
        }
        Engine.Run(0.06f);
        Assert.True(health.GetHealth() < before);
        Assert.False(shots[0]);
        Assert.False(shots[1]);
    }

    [Fact]
    public void OffScreenEnemiesHideAndComeBackOrAreKilled()
    {
        GameObject z = Zombie();
        // The same four screen edges as the legacy hider test: with the right edge at 10, the
        // zombie at 22 is off screen.
        foreach (var edge in new[] { ("ScreenLeft", -10f, 2f), ("ScreenRight", 10f, 2f), ("ScreenTop", 0f, 12f), ("ScreenBottom", 0f, -6f) })
            Level.Obj(edge.Item1, "Untagged", edge.Item2, edge.Item3);
        Level.Add<UnhideObjects>(GameObject.Find("gameController"));
        Level.Add<hideOffCamera>(z).type = hideTypes.hide;
        GameObject other = Level.Enemy("Far", 40, GameObject.Find("gameController").GetComponent<gameController>().corpsePrefab);
        Level.Add<hideOffCamera>(other).type = hideTypes.kill;
        Engine.Run(0.1f);
        Assert.False(z.activeSelf);
        // Moving the right edge to 30 shows the hidden zombie again. The enemy at 40, set to kill,
        // is gone within 4 s.
        GameObject.Find("ScreenRight").transform.position = new Vector3(30, 2, 0);
        Engine.Run(0.5f);
        Assert.True(z.activeSelf);
        Engine.Run(4f);
        Assert.False(other);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EveryOffScreenEnemyHidesNotOnlyTheFirst()
    {
        GameObject z = Zombie();
        // Only the right edge exists here, and both enemies right of it hide.
        Level.Obj("ScreenRight", "Untagged", 10, 2);
        GameObject far = Level.Enemy("Far", 40, GameObject.Find("gameController").GetComponent<gameController>().corpsePrefab);
        Level.Add<hideOffCamera>(z);
        Level.Add<hideOffCamera>(far);
        Engine.Run(0.1f);
        Assert.False(z.activeSelf);
        Assert.False(far.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WalkerApproachesTheTargetAndLungesInMeleeRange()
    {
        GameObject z = Zombie();
        // 2.1 s gets past the spawn clip before the player enters sight at x=16.
        Engine.Run(2.1f);
        Place(Player(), 16);
        Engine.Run(2f);
        Assert.True(z.GetComponent<aiState_walking>().GetDirection());
        Assert.Equal(-1f, z.rigidbody.velocity.x);
        // For up to 60 steps the player is kept 1.3 units left of the zombie, until the attack
        // clip starts.
        for (int i = 0; i < 60 && Clip(z) != "Zombie1_Attack"; i++) { Place(Player(), z.transform.position.x - 1.3f); Engine.Step(0.02f); }
        Assert.Equal("Zombie1_Attack", Clip(z));
        // The lunge doubles its walking speed of 1, to 2 toward the left.
        Assert.Equal(-2f, z.rigidbody.velocity.x);
    }
}
