/*
 * Drives each enemy kind's action state (flyer, spitter, sweeper, head thrower) and the legacy
 * off-screen hider through the engine, one small step at a time, on the E1L01 level's zombie. Kind
 * reshapes that zombie before its first step, and each state test then follows the same path: add
 * the state's Prop component, step once, move the player into sight at x=16, and poll with Until.
 * Spawned keeps a static list of every clone made from a prefab it sits on, so tests that read it
 * clear it first. Most tests end by checking that Engine.errors stayed empty.
 */
using System.Linq;
using SmoothMoves;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class EnemyKindsTests
{
    /// <summary>
    /// Takes the first BoneAnimation found on the enemy or its children; with none, indexing the
    /// empty array throws.
    /// </summary>
    static BoneAnimation Skeleton(GameObject enemy) { return (BoneAnimation)enemy.GetComponentsInChildren(typeof(BoneAnimation))[0]; }

    // The level's zombie (x=22, sight 14..30) given another action state and clips, before it wakes; its AI
    // ticks 10 times a second, so each attack is asked for again while its clip plays (and must not rewind it).
    static GameObject Kind(string actType, params object[] clips)
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject z = GameObject.Find("Zombie");
        // These settings are made before the first Engine.Step, so the controller has not yet run
        // when they change.
        z.GetComponent<ai_controller>().actTypeName = actType;
        z.GetComponent<ai_controller>().coroutineUpdatesPerSecond = 10;
        animManager anim = z.GetComponent<animManager>();
        // Clips come as name and length pairs, so the loop advances by 2: ("Fly", 1f) adds one
        // clip named Fly that lasts 1 second. An odd count makes clips[i + 1] run out of range,
        // and a length written as an int literal fails the unboxing cast to float.
        for (int i = 0; i < clips.Length; i += 2)
        {
            Skeleton(z).AddClip((string)clips[i], (float)clips[i + 1]);
            // Concat builds a new array, so the clip name is appended to the animManager's list as
            // well as to the skeleton.
            anim.animations = anim.animations.Concat(new[] { (string)clips[i] }).ToArray();
        }
        return z;
    }

    // Keeps the clones of a prefab it is on.
    class Spawned : MonoBehaviour { public static readonly System.Collections.Generic.List<GameObject> all = new System.Collections.Generic.List<GameObject>(); void Awake() { all.Add(gameObject); } }

    /// <summary>
    /// Sets z to 0, and y to 0 when it is left out.
    /// </summary>
    static void Place(GameObject go, float x, float y = 0) { go.transform.position = new Vector3(x, y, 0); }

    // Steps until the condition holds (at most the given seconds).
    static bool Until(System.Func<bool> done, float seconds = 6)
    {
        // Each pass steps 0.02 s, so the default 6 seconds allows about 300 steps. The condition
        // is checked before every step and once more on return, so the result is true as soon as
        // it holds and false if it never does in time.
        for (float t = 0; t < seconds && !done(); t += 0.02f) Engine.Step(0.02f);
        return done();
    }

    [Fact]
    public void FlyerRisesIntoItsBandAboveTheTargetThenApproachesDivesAndClimbsBack()
    {
        GameObject z = Kind("aiState_flight", "Fly", 1f);
        // With gravity off, any vertical velocity comes from the flight state alone.
        z.rigidbody.useGravity = false;
        Level.Add<aiState_flightProp>(z);
        // One step lets the controller set up before the player enters the zombie's sight.
        Engine.Step(0.02f);
        // x=16 lies inside the sight range 14..30 and is 6 units left of the zombie.
        Place(Player(), 16);
        Assert.True(Until(() => z.rigidbody.velocity.y > 0));
        // While it rises it has no horizontal motion, and it plays its Fly clip.
        Assert.Equal(0f, z.rigidbody.velocity.x);
        Assert.Equal("Fly", Skeleton(z).clipName);
        Assert.True(Until(() => z.rigidbody.velocity.x != 0));
        // Once in its band it flies left at speed 1 with no vertical motion, and its height lies
        // between 1 and 3.
        Assert.Equal(new Vector3(-1, 0, 0), z.rigidbody.velocity);
        Assert.InRange(z.transform.position.y, 1f, 3f);
        Assert.True(Until(() => z.rigidbody.velocity.y < 0));
        // The dive heads down and left at 2 on each axis, starting between x=16 and 20, with the
        // enemy facing left (scale x -1).
        Assert.Equal(new Vector3(-2, -2, 0), z.rigidbody.velocity);
        Assert.InRange(z.transform.position.x, 16f, 20f);
        Assert.Equal(-1f, z.transform.localScale.x);
        // below its band after the dive, it climbs back
        Assert.True(Until(() => z.rigidbody.velocity.y > 0, 1));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SpitterSpitsFromItsVomitBoneInItsBandAndLungesInMeleeRange()
    {
        GameObject z = Kind("aiState_spitter", "Zombie1_Spit", 0.8f);
        // The "spit" trigger fires 0.4 s into the 0.8 s clip; the next assert shows nothing spawns
        // before it fires.
        Skeleton(z).AddUserTrigger("Zombie1_Spit", 0.4f, "spit");
        GameObject spit = Engine.Prefab(Level.Obj("Spit"));
        // The emitter's lifespan is set on the prefab, so each clone inherits it.
        Level.Add<simpleParticleEmitter>(spit).lifespan = 1;
        Level.Add<aiState_spitterProp>(z).spitPrefab = spit;
        Engine.Step(0.02f);
        Place(Player(), 16);
        Assert.True(Until(() => Skeleton(z).clipName == "Zombie1_Spit"));
        Assert.False(GameObject.Find("Spit(Clone)"));
        Assert.True(Until(() => GameObject.Find("Spit(Clone)")));
        GameObject emitter = GameObject.Find("Spit(Clone)");
        // The emitter clone appears exactly at the Vomit bone, with a base velocity pointing left
        // toward the player.
        Assert.Equal(Skeleton(z).GetBoneTransform("Vomit").position, emitter.transform.position);
        Assert.Equal(-5f, emitter.GetComponent<simpleParticleEmitter>().baseVelocity.x);
        // After spitting it walks left at speed 1, then lunges at 2 with its attack clip and stops
        // 1 to 4 units right of the player.
        Assert.True(Until(() => z.rigidbody.velocity.x == -1));
        Assert.True(Until(() => Skeleton(z).clipName == "Zombie1_Attack"));
        Assert.Equal(-2f, z.rigidbody.velocity.x);
        Assert.InRange(z.transform.position.x - 16, 1f, 4f);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SweeperLaunchesItsProjectilesFromTheVomitBoneTowardTheTarget()
    {
        GameObject z = Kind("aiState_sweep", "Zombie1_Spit", 0.8f);
        Skeleton(z).AddUserTrigger("Zombie1_Spit", 0.4f, "spit");
        GameObject drop = Engine.Prefab(Level.Obj("SpitDrop", "Enemy"));
        // The drop prefab gets a gravity-free body, a trigger box, the projectile components and
        // Spawned, so its clones can be counted.
        Level.Add<Rigidbody>(drop).useGravity = false;
        Level.Box(drop, 0.3f, 0.3f, true);
        Level.Add<enemyProjectile>(drop);
        Level.Add<projectileSource>(drop);
        Level.Add<Spawned>(drop);
        aiState_sweepProp prop = Level.Add<aiState_sweepProp>(z);
        prop.spitPrefab = drop;
        prop.numProjectiles = 3;
        // With no Y scatter, all three shots share one height; spitVelocity is the value that
        // yields the -6 x speed checked below.
        prop.projectileScatterY = 0;
        prop.spitVelocity = 300;
        // The list is static and outlives earlier tests, so it is emptied before this enemy's
        // first step.
        Spawned.all.Clear();
        Engine.Step(0.02f);
        Place(Player(), 16);
        Assert.True(Until(() => Spawned.all.Count > 0));
        Assert.Equal("Zombie1_Spit", Skeleton(z).clipName);
        // All three shots already exist on the first step in which any shot is seen.
        Assert.Equal(3, Spawned.all.Count);
        // One more step moves the shots so that their velocities and positions can be checked.
        Engine.Step(0.02f);
        foreach (GameObject shot in Spawned.all)
        {
            // Each shot lies between x=18.9 and 25.1 at height 1 and moves left at 6.
            // projectileSource names the zombie as its source.
            Assert.InRange(shot.transform.position.x, 18.9f, 25.1f);
            Assert.Equal(1f, shot.transform.position.y, 3);
            Assert.Equal(-6f, shot.rigidbody.velocity.x, 3);
            Assert.Equal(z, shot.GetComponent<projectileSource>().GetSource());
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SweeperScattersItsShotsWithoutMovingTheVomitBone()
    {
        GameObject z = Kind("aiState_sweep", "Zombie1_Spit", 0.8f);
        Skeleton(z).AddUserTrigger("Zombie1_Spit", 0.4f, "spit");
        GameObject drop = Engine.Prefab(Level.Obj("SpitDrop", "Enemy"));
        // Projectile scatter keeps its default here, unlike the test above, which set it to 0.
        Level.Add<Spawned>(drop);
        aiState_sweepProp prop = Level.Add<aiState_sweepProp>(z);
        prop.spitPrefab = drop;
        prop.numProjectiles = 3;
        Spawned.all.Clear();
        Transform bone = Skeleton(z).GetBoneTransform("Vomit");
        // The bone's offset from the enemy is recorded before any step, to show that firing leaves
        // it where it was.
        Vector3 offset = bone.position - z.transform.position;
        Engine.Step(0.02f);
        Place(Player(), 16);
        Assert.True(Until(() => Spawned.all.Count > 0));
        Assert.Equal(offset, bone.position - z.transform.position);
        // Even so, the first two shots start at different positions, so the scatter does not come
        // from moving the bone.
        Assert.NotEqual(Spawned.all[0].transform.position, Spawned.all[1].transform.position);
    }

    // Each ranged attack (and a thrower that starts headless, none) starts once while its clip runs to its trigger.
    [Theory]
    [InlineData("aiState_spitter", false)]
    [InlineData("aiState_sweep", false)]
    [InlineData("aiState_throwOnce", false)]
    [InlineData("aiState_throwOnce", true)]
    public void RangedAttackStartsOnceUntilItsTriggerFires(string kind, bool headless)
    {
        GameObject z = Kind(kind, "Zombie1_Spit", 0.8f);
        Skeleton(z).AddUserTrigger("Zombie1_Spit", 0.4f, "spit");
        // Builds the Prop type's name from the kind: "aiState_sweep" becomes aiState_sweepProp,
        // looked up in the assembly that holds aiState_base.
        z.AddComponent(typeof(aiState_base).Assembly.GetType(kind + "Prop"));
        // The aiSounds component gives way to CountingSounds, so that attack starts show up as
        // PlayAttack2 calls.
        Object.Destroy(z.GetComponent<aiSounds>());
        EnemyTests.CountingSounds sounds = Level.Add<EnemyTests.CountingSounds>(z);
        Engine.Step(0.02f);
        // This is set after the first step, by which time the controller has added the state
        // component that GetComponent finds here.
        if (headless) z.GetComponent<aiState_throwOnce>().headless = true;
        Place(Player(), 16);
        // The result of Until is not asserted; the count below is what decides the test.
        Until(() => Skeleton(z).clipName == "Zombie1_Spit", 2);
        // 0.6 s runs past the trigger at 0.4 s while the AI asks for the attack again 10 times a
        // second. A second start would make the count 2.
        Engine.Run(0.6f);
        Assert.Equal(headless ? 0 : 1, sounds.attack2);
    }

    // A spit or throw bone name that the skeleton lacks is logged, and the enemy still acts.
    [Theory]
    [InlineData("aiState_spitter", "spitJointName")]
    [InlineData("aiState_throwOnce", "throwJointName")]
    public void MissingAttackBoneLeavesTheEnemyActing(string kind, string field)
    {
        GameObject z = Kind(kind, "Zombie1_Spit", 0.8f);
        Skeleton(z).AddUserTrigger("Zombie1_Spit", 0.4f, "spit");
        Component prop = z.AddComponent(typeof(aiState_base).Assembly.GetType(kind + "Prop"));
        // Reflection writes "Mouth" into the field named by the test case, on whichever Prop type
        // was added.
        prop.GetType().GetField(field).SetValue(prop, "Mouth");
        Engine.Step(0.02f);
        Place(Player(), 16);
        Assert.True(Until(() => Skeleton(z).clipName == "Zombie1_Spit"));
        Engine.Run(0.6f);
        // out of sight and back: the state sets itself up again (the thrower now headless)
        ai_controller ai = z.GetComponent<ai_controller>();
        // x=2 is outside the sight range 14..30, so the controller should drop to idle.
        Place(Player(), 2);
        Assert.True(Until(() => ai.state == states.idle));
        Place(Player(), 16);
        Assert.True(Until(() => ai.state == states.active));
        Engine.Run(0.3f);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void HeadThrowerThrowsItsHeadOnceAndTheHeadHurtsThePlayer()
    {
        GameObject z = Kind("aiState_throwOnce", "Zombie1_Spit", 0.8f);
        // The trigger here is named "throw" rather than "spit".
        Skeleton(z).AddUserTrigger("Zombie1_Spit", 0.4f, "throw");
        GameObject head = Engine.Prefab(Level.Obj("FlyingHead", "Enemy"));
        Level.Add<Rigidbody>(head).useGravity = false;
        Level.Box(head, 0.5f, 0.5f, true);
        Level.Add<enemyProjectileHead>(head).destroyDelay = 1;
        Level.Add<rotateParticle>(head);
        Level.Add<Spawned>(head);
        Level.Add<aiState_throwOnceProp>(z).throwPrefab = head;
        // The player's starting health is set before the first step.
        Player().GetComponent<healthManager>().StartingHealth = 3;
        Spawned.all.Clear();
        Engine.Step(0.02f);
        Place(Player(), 16);
        healthManager health = Player().GetComponent<healthManager>();
        float before = health.GetHealth();
        Assert.True(Until(() => Spawned.all.Count > 0));
        GameObject thrown = Spawned.all[0];
        // Once thrown, the state is headless and the skeleton hides its Head bone.
        Assert.True(z.GetComponent<aiState_throwOnce>().headless);
        Assert.Contains("Head", Skeleton(z).hiddenBones);
        Assert.Equal(-5f, thrown.rigidbody.velocity.x);
        Assert.True(Until(() => health.GetHealth() < before, 2));
        // After the hit, the head can no longer harm the player, and it stops moving.
        Assert.False(thrown.GetComponent<enemyProjectileHead>().canHarmPlayer);
        Assert.Equal(Vector3.zero, thrown.rigidbody.velocity);
        // 1.1 s is past the head's destroyDelay of 1, so by then it is gone. Unity's bool
        // conversion reports a destroyed object as false.
        Engine.Run(1.1f);
        Assert.False(thrown);
        Assert.True(health);
        // Only one head was ever spawned, so the throw does not repeat.
        Assert.Single(Spawned.all);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LegacyOffScreenHiderHidesOneEnemyUntilOnScreenAndKillsAnother()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject z = GameObject.Find("Zombie");
        // Four screen-edge markers; with the right edge at x=10, the zombie at 22 is off screen.
        foreach (var edge in new[] { ("ScreenLeft", -10f, 2f), ("ScreenRight", 10f, 2f), ("ScreenTop", 0f, 12f), ("ScreenBottom", 0f, -6f) })
            Level.Obj(edge.Item1, "Untagged", edge.Item2, edge.Item3);
        // UnhideObjects on the gameController is where the hidden zombie is recorded, in
        // objectArray.
        UnhideObjects unhider = Level.Add<UnhideObjects>(GameObject.Find("gameController"));
        Level.Add<ai_hideOffCam>(z);
        GameObject other = Level.Enemy("Far", 40, GameObject.Find("gameController").GetComponent<gameController>().corpsePrefab);
        // This second enemy, at x=40, uses the kill type instead of hiding.
        Level.Add<ai_hideOffCam>(other).type = AItypes.kill;
        Engine.Run(0.5f);
        Assert.False(z.activeSelf);
        Assert.Contains(z, unhider.objectArray);
        Assert.True(other);
        // Moving the right edge to 30 brings the zombie at 22 on screen. The enemy at 40 stays
        // outside and is killed.
        GameObject.Find("ScreenRight").transform.position = new Vector3(30, 2, 0);
        Engine.Run(0.5f);
        Assert.True(z.activeSelf);
        // The static hidden flag is cleared once the zombie is shown again.
        Assert.False(ai_hideOffCam.hidden);
        Assert.False(other);
        // back on screen it acts again, and so it does after a second hide
        ai_controller ai = z.GetComponent<ai_controller>();
        Place(Player(), 17);
        Assert.True(Until(() => ai.state == states.active));
        Place(Player(), 2);
        Assert.True(Until(() => ai.state == states.idle));
        // Returning the edge to 10 hides the zombie a second time; moving it out again shows it.
        GameObject.Find("ScreenRight").transform.position = new Vector3(10, 2, 0);
        Assert.True(Until(() => !z.activeSelf, 1));
        GameObject.Find("ScreenRight").transform.position = new Vector3(30, 2, 0);
        Assert.True(Until(() => z.activeSelf, 1));
        Place(Player(), 17);
        Assert.True(Until(() => ai.state == states.active));
        Assert.Empty(Engine.errors);
    }
}
