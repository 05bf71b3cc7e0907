/*
 * Exercises the zombie boss and the switches around its fight inside E1L01. ZombieBoss builds the
 * boss as its prefab would be and wraps every prefab it spawns with Counted, so tests read how
 * many clones woke through Made. StepUntil advances time until an event happens, so the tests
 * don't depend on exact timings. Other tests cover the boss's death and next form, the
 * invincibility switch and the Edison lamp switch, each ending with no engine errors.
 */
using System.Collections.Generic;
using System.Linq;
using SmoothMoves;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class ZombieBossTests
{
    /// <summary>
    /// Looked up by name on every call, so it always reflects the level that is currently loaded.
    /// </summary>
    static gameController Control() { return GameObject.Find("gameController").GetComponent<gameController>(); }
    /// <summary>
    /// Returns the first BoneAnimation on the object or its children.
    /// </summary>
    static BoneAnimation Skeleton(GameObject go) { return go.GetComponentsInChildren(typeof(BoneAnimation)).Cast<BoneAnimation>().First(); }
    static void PlayerTo(float x) { Player().transform.position = new Vector3(x, 0, 0); }

    // Counts the clones of a prefab, by name, as they wake.
    class Counted : MonoBehaviour { public static Dictionary<string, int> made = new Dictionary<string, int>(); void Awake() { made[name] = Made(name); made[name]++; } }
    /// <summary>
    /// Wake count for a clone name, or 0 if none has woken.
    /// </summary>
    static int Made(string clone) { return Counted.made.TryGetValue(clone, out int n) ? n : 0; }
    /// <summary>
    /// Counted is added before the prefab is registered, so every clone, named with "(Clone)",
    /// counts itself on Awake.
    /// </summary>
    static GameObject Prefab(GameObject go) { Level.Add<Counted>(go); return Engine.Prefab(go); }
    static GameObject Prefab(string name) { return Prefab(Level.Obj(name)); }

    // The level with its zombie removed, and the zombie boss at x=45 as its prefab would be: the walker
    // with the boss's act state ticking 10 times a second, a wide sight, its arm, muzzle and summon-glow
    // bones, the summon clip, three summon points and the prefabs it makes.
    static GameObject ZombieBoss()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        // made is static, so counts left over from an earlier test are cleared first.
        Counted.made.Clear();
        // Removes the level's own zombie so only the boss and its minions act.
        Object.Destroy(GameObject.Find("Zombie"));
        GameObject boss = Level.Enemy("ZombieBoss", 45, Control().corpsePrefab);
        ai_controller ai = boss.GetComponent<ai_controller>();
        ai.actTypeName = "aiState_boss_zombie_edison";
        ai.coroutineUpdatesPerSecond = 10;
        ((BoxCollider)ai.targetCollider.collider).size = new Vector3(40, 4, 1);
        BoneAnimation skeleton = Skeleton(boss);
        // Creates the three bones the boss state uses, under the skeleton.
        foreach (string bone in new[] { "Rotator", "FirePos", "mt_particle" }) Level.Obj(bone, "Untagged", 45, 1, skeleton.gameObject);
        skeleton.AddClip("summon", 0.5f);
        animManager anim = boss.GetComponent<animManager>();
        anim.animations = anim.animations.Concat(new[] { "summon" }).ToArray();
        aiState_boss_zombie_edisonProp prop = Level.Add<aiState_boss_zombie_edisonProp>(boss);
        prop.skeleton = skeleton;
        prop.summonPos1 = Level.Obj("Summon1", "Untagged", 42, 0).transform;
        prop.summonPos2 = Level.Obj("Summon2", "Untagged", 48, 0).transform;
        prop.summonPos3 = Level.Obj("Summon3", "Untagged", 51, 0).transform;
        // One minion type at odds of 100, so every summon makes minions.
        prop.spawnableEntities = new[] { Prefab(Level.Enemy("Minion", 0, Control().corpsePrefab)) };
        prop.spawnableOdds = new[] { 100f };
        prop.spawnCooldown = 3;
        prop.spawnParticlePrefab = Prefab("SpawnParticle");
        prop.summonParticlePrefab = Prefab("SummonParticle");
        prop.warnParticlePrefab = Prefab("WarnParticle");
        prop.fireCooldownMin = prop.fireCooldownMax = 3; // warning 1 s, shot 1.5 s after it turns on
        GameObject bullet = Level.Obj("BossBullet", "Enemy");
        Level.Add<Rigidbody>(bullet).useGravity = false;
        Level.Box(bullet, 0.3f, 0.3f, true);
        Level.Add<enemyProjectile>(bullet);
        Level.Add<projectileSource>(bullet);
        prop.bulletPrefab = Prefab(bullet);
        return boss;
    }

    /// <summary>
    /// Steps 0.02 s at a time until done holds, for at most 300 steps (6 s). It stops silently, so
    /// the asserts that follow catch a timeout.
    /// </summary>
    static void StepUntil(System.Func<bool> done) { for (int i = 0; i < 300 && !done(); i++) Engine.Step(0.02f); }

    [Fact]
    public void ZombieBossAimsWarnsThenFiresInItsBandSummonsOnCooldownAndLunges()
    {
        GameObject boss = ZombieBoss();
        Transform rotator = Skeleton(boss).GetBoneTransform("Rotator");
        // 1.2 s lets the boss spawn in. The player then stands at x=34, 11 units left of the boss
        // and inside its 40-wide sight.
        Engine.Run(1.2f);
        PlayerTo(34);
        StepUntil(() => Made("WarnParticle(Clone)") > 0);
        // Exactly one warning and no bullet yet, with the arm already turned away from 0.
        Assert.Equal(1, Made("WarnParticle(Clone)"));
        Assert.Equal(0, Made("BossBullet(Clone)"));
        Assert.NotEqual(0f, rotator.localEulerAngles.z);
        StepUntil(() => Made("BossBullet(Clone)") > 0);
        // One more step so the shot has its velocity: leftward toward the player, sourced to the
        // boss, and before any summon.
        Engine.Step(0.02f);
        GameObject shot = GameObject.Find("BossBullet(Clone)");
        Assert.Equal(boss, shot.GetComponent<projectileSource>().GetSource());
        Assert.True(shot.rigidbody.velocity.x < 0);
        Assert.Equal(0, Made("Minion(Clone)"));

        StepUntil(() => Made("Minion(Clone)") > 0);
        Assert.Equal("summon", Skeleton(boss).clipName);
        // A summon plays the summon clip and makes three minions, each at a summon point x of 42,
        // 48 or 51, with one spawn particle each.
        Assert.Equal(3, Made("Minion(Clone)"));
        Assert.Equal(3, Made("SpawnParticle(Clone)"));
        Assert.Contains(GameObject.Find("Minion(Clone)").transform.position.x, new[] { 42f, 48f, 51f });

        // With the player 3 units left of the boss it lunges, showing the attack clip and an x
        // velocity of exactly −2.
        PlayerTo(boss.transform.position.x - 3);
        StepUntil(() => boss.rigidbody.velocity.x == -2);
        Assert.Equal("Zombie1_Attack", Skeleton(boss).clipName);
        Assert.Equal(-2f, boss.rigidbody.velocity.x);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ZombieBossWithoutASkeletonStillStartsItsActState()
    {
        GameObject boss = ZombieBoss();
        // A null skeleton must not stop the act state from going active and initialising.
        boss.GetComponent<aiState_boss_zombie_edisonProp>().skeleton = null;
        Engine.Run(1.2f);
        PlayerTo(36);
        Engine.Run(1f);
        ai_controller ai = boss.GetComponent<ai_controller>();
        Assert.Equal(states.active, ai.state);
        Assert.True(ai.GetActiveState().initialized);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ZombieBossDeathLeavesItsCorpseThenTurnsIntoTheNextFormAsTheBossTarget()
    {
        GameObject boss = ZombieBoss();
        ai_controller ai = boss.GetComponent<ai_controller>();
        ai.deathTypeName = "aiState_deathBoss_zombie_edison";
        aiState_deathBoss_zombie_edisonProp death = Level.Add<aiState_deathBoss_zombie_edisonProp>(boss);
        death.deathAnimationName = "Zombie1_Die";
        death.corpsePrefab = Prefab("Corpse");
        death.fireCorpsePrefab = Prefab("FireCorpse");
        death.nextFormPrefab = Prefab(Level.Enemy("Edison", 0, Control().corpsePrefab));
        Control().bossTarget = boss;
        Engine.Run(1.2f);
        PlayerTo(36);
        Engine.Run(1.5f);
        // A fire kill picks the fire corpse over the plain one. During the death clip the enemy
        // collider is off and the boss can't be teleported.
        boss.GetComponent<healthManager>().Kill(damType.fire, Player());
        StepUntil(() => Skeleton(boss).clipName == "Zombie1_Die");
        Assert.Equal(1, Made("FireCorpse(Clone)"));
        Assert.Equal(0, Made("Corpse(Clone)"));
        Assert.False(ai.enemyCollision.collider.enabled);
        Assert.False(ai.CanBeTeleported);
        Vector3 last = boss.transform.position;
        // Tracks the boss position until the boss is destroyed. The next form appears within 0.1
        // of that x and becomes bossTarget, and 0.5 s later there is still only one Edison.
        StepUntil(() => { if (boss) last = boss.transform.position; return !boss; });
        GameObject next = GameObject.Find("Edison(Clone)");
        Assert.Equal(last.x, next.transform.position.x, 1);
        Assert.Equal(next, Control().bossTarget);
        Engine.Run(0.5f);
        Assert.Equal(1, Made("Edison(Clone)"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void BossInvincibilitySwitchShieldsTheBossFromStartAndFollowsTheSwitch()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject boss = Level.Enemy("Boss", 40, Control().corpsePrefab);
        healthManager health = boss.GetComponent<healthManager>();
        health.StartingHealth = 5;
        GameObject lever = Level.Obj("BossSwitch");
        BossInvincibilityControlSwitchEntity1 shield = Level.Add<BossInvincibilityControlSwitchEntity1>(lever);
        shield.boss = boss;
        System.Action hit = () => health.Damage(1, 1, damType.physical, Player());
        Engine.Run(2.5f); // it spawns in, its shield kept through the spawn
        hit();
        // The boss is shielded from the start, so a hit leaves 5. SwitchOff drops the shield (5→4)
        // and SwitchOn restores it.
        Assert.Equal(5f, health.GetHealth());
        Engine.Send(lever, "SwitchOff");
        hit();
        Assert.Equal(4f, health.GetHealth());
        Engine.Run(1.1f);
        Engine.Send(lever, "SwitchOn");
        Engine.Run(1.1f);
        hit();
        Assert.Equal(4f, health.GetHealth());
        // switchDisablesEntity inverts the switch, so now SwitchOn drops the shield and the hit
        // takes health from 4 to 3.
        shield.switchDisablesEntity = true;
        Engine.Send(lever, "SwitchOn");
        hit();
        Assert.Equal(3f, health.GetHealth());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EdisonSwitchSwapsItsObjectsAfterEnoughSwitchOns()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject lamp = Level.Obj("EdisonSwitch");
        GameObject off = Level.Obj("LampOff", "Untagged", 0, 0, lamp), on = Level.Obj("LampOn", "Untagged", 0, 0, lamp);
        EdisonSwitch sw = Level.Add<EdisonSwitch>(lamp);
        sw.disabledObject = off;
        sw.enabledObject = on;
        GameObject hider = Level.Obj("LampHider");
        Level.Add<ObjectHiderSwitchEntity>(hider).target = lamp;
        Engine.Step(0.02f);
        Assert.True(off.activeSelf);
        Assert.False(on.activeSelf);
        // Three SwitchOns are not enough, and hiding then showing the lamp through the hider must
        // leave it unlit.
        for (int i = 0; i < 3; i++) { Engine.Send(lamp, "SwitchOn"); Engine.Step(0.02f); }
        // hidden and shown again it stays unlit
        Engine.Send(hider, "SwitchOff");
        Engine.Step(0.02f);
        Engine.Send(hider, "SwitchOn");
        Engine.Step(0.02f);
        Assert.True(off.activeSelf);
        Assert.False(on.activeSelf);
        // The fourth SwitchOn swaps to the lit object, and a fifth leaves it lit.
        Engine.Send(lamp, "SwitchOn");
        Engine.Step(0.02f);
        Assert.False(off.activeSelf);
        Assert.True(on.activeSelf);
        Engine.Send(lamp, "SwitchOn");
        Engine.Run(0.1f);
        Assert.True(on.activeSelf);
        // Loading E1L02 and stepping once must raise no errors.
        Application.LoadLevel("E1L02");
        Engine.Step(0.02f);
        Assert.Empty(Engine.errors);
    }
}
