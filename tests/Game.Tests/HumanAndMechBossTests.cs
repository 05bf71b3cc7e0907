/*
 * Tests the human and mech boss action states and the Boss_js flier. Boss makes an enemy named
 * after the boss at x=7, with the action state name, 10 AI ticks a second and a player in godmode.
 * Each test then adds the state's Prop, tunes it, steps the engine and watches the aiming, shots,
 * gate teleport, charge and switch zaps. It also checks pulse spacing, one footstep per trigger,
 * and the flier's timed three-bullet spread.
 */
using System.Collections.Generic;
using System.Linq;
using SmoothMoves;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class HumanAndMechBossTests
{
    const float Dt = 0.02f;
    static string Clip(GameObject enemy) { return enemy.GetComponentsInChildren(typeof(BoneAnimation)).Cast<BoneAnimation>().First().clipName; }
    /// <summary>
    /// A short 0.1 s clip, used for attack sounds that the test asks to hear.
    /// </summary>
    static AudioClip Sound(string name) { return new AudioClip(name, 0.1f); }

    // A boss built on the level's enemy (x=7, the player at 0) with the given action state; the player can't die.
    static GameObject Boss(string name, string actType)
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject boss = Level.Enemy(name, 7, GameObject.Find("gameController").GetComponent<gameController>().corpsePrefab);
        ai_controller ai = boss.GetComponent<ai_controller>();
        ai.actTypeName = actType;
        ai.coroutineUpdatesPerSecond = 10;
        Player().GetComponent<healthManager>().godmode = true;
        return boss;
    }

    [Fact]
    public void HumanBossAimsShootsAGateThatMovesThePlayerChargesAndIsZappedBySwitches()
    {
        GameObject boss = Boss("Edison", "aiState_boss_human_edison");
        gameController gc = GameObject.Find("gameController").GetComponent<gameController>();
        GameObject visual = GameObject.Find("EdisonVisual");
        Transform front = Level.Obj("ArmFront", "Untagged", 7, 1.5f, visual).transform;
        Transform back = Level.Obj("ArmBack", "Untagged", 7, 1.5f, visual).transform;
        aiState_boss_human_edisonProp prop = Level.Add<aiState_boss_human_edisonProp>(boss);
        prop.moveLeft = false; // its first turn to the player then turns the animManager too (SetDirection acts on a change only)
        prop.shotJointName = "Vomit";
        prop.rotatorJointName1 = "ArmFront";
        prop.rotatorJointName2 = "ArmBack";
        // Melee at 3 units and one shot every 0.5 s.
        prop.meleeDistance = 3;
        prop.gateOffset = 2;
        prop.shotCooldown = 0.5f;
        prop.shot1Prefab = Engine.Prefab(Level.Obj("Shot1", "Projectile"));
        // shot2: a beam whose gate takes whoever it touches in front of the boss
        GameObject beam = Engine.Prefab(Level.Obj("Shot2", "Projectile"));
        // A 16 by 2 trigger box lets the beam reach the player from the boss.
        Level.Box(beam, 16, 2, true);
        projectileEnemyTeleportGate gate = Level.Add<projectileEnemyTeleportGate>(beam);
        gate.dieOnCollision = false;
        gate.includedTags = new[] { "Player" };
        // Both tag lists are set to one shared empty array.
        gate.excludedTags = gate.phaseTags = new string[0];
        prop.shot2Prefab = beam;
        healthManager hm = boss.GetComponent<healthManager>();
        hm.StartingHealth = hm.MaxHealth = 20;
        gc.isBossLevel = true;
        // Marking a boss level with this boss as target gives a boss health bar to read later.
        gc.bossTarget = boss;
        enemySpawner spawner = Level.Add<enemySpawner>(gc.gameObject);
        // The spawner does not spawn, and its threshold does not drift; only threshold changes
        // from shots are checked.
        spawner.spawning = false;
        spawner.incrThresholdPerSecond = spawner.rngThresholdPerSecond = 0;
        // Steps up to 100 times (2 s) until either shot's clone appears.
        for (int i = 0; i < 100 && !GameObject.Find("Shot1(Clone)") && !GameObject.Find("Shot2(Clone)"); i++) Engine.Step(Dt);
        // the boss turns to the player on its left and aims both arms at it; each shot tells the spawner
        Assert.Equal(-1f, boss.transform.localScale.x);
        // The arms sit at (7, 1.5) and the player at (0, 0). Atan2(-1.5, -7) is about -167.9°, so
        // the expected local z angle is about 347.9°.
        float aim = 180 - Mathf.Atan2(-1.5f, -7f) * Mathf.Rad2Deg;
        Assert.Equal(aim, front.localEulerAngles.z, 1);
        Assert.Equal(aim, back.localEulerAngles.z, 1);
        Assert.True(spawner.threshold > 0);
        Transform joint = ((BoneAnimation)visual.GetComponent(typeof(BoneAnimation))).GetBoneTransform("Vomit");
        bool walked = false, shot1 = false, shot2 = false;
        // Up to 500 steps (10 s), stopping once the gate has moved the player to x=1 or beyond.
        for (int i = 0; i < 500 && Player().transform.position.x < 1; i++)
        {
            Engine.Step(Dt);
            walked |= boss.rigidbody.velocity.x == -1;
            shot1 |= GameObject.Find("Shot1(Clone)");
            shot2 |= GameObject.Find("Shot2(Clone)");
        }
        // out of melee range it walks and fires both shots; shot2's gate puts the player gateOffset in front of the boss
        Assert.True(walked && shot1 && shot2);
        // The player lands gateOffset (2) left of the shot joint, at the joint's height, facing
        // right.
        Assert.Equal(joint.position.x - 2, Player().transform.position.x, 2);
        Assert.Equal(joint.position.y, Player().transform.position.y, 2);
        Assert.Equal(1f, Player().transform.localScale.x);
        // within meleeDistance it charges at twice its speed
        bool charged = false;
        // Twenty steps in which a velocity of -2 at some point counts as a charge.
        for (int i = 0; i < 20; i++) { Engine.Step(Dt); charged |= boss.rigidbody.velocity.x == -2; }
        Assert.True(charged);
        // a switch's "SwitchOn" zaps it for switchDamage, and the boss health bar follows
        Engine.Send(boss, "SwitchOn");
        Assert.Equal(states.zap, boss.GetComponent<ai_controller>().state);
        // Health drops from 20 to 15, and the bar shows 15 / 20 = 0.75 once it has had 0.2 s to
        // update.
        Assert.Equal(15f, hm.CurrentHealth);
        Engine.Run(0.2f);
        Assert.Equal(0.75f, GameObject.FindGameObjectWithTag("bossHealthTag").GetComponent<UISlider>().sliderValue);
        // unless it is invulnerable
        hm.enableInvulnerableToDamage = hm.invulnerableToDamage = true;
        // With no invulnerability cooldown, the second SwitchOn leaves health at 15.
        hm.invulnerableToDamageCooldown = 0;
        Engine.Send(boss, "SwitchOn");
        Assert.Equal(15f, hm.CurrentHealth);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void HumanBossIsZappedAndHurtBySwitchesWhileStillSpawning()
    {
        GameObject boss = Boss("Edison", "aiState_boss_human_edison");
        Level.Add<aiState_boss_human_edisonProp>(boss).shotJointName = "Vomit";
        healthManager hm = boss.GetComponent<healthManager>();
        hm.StartingHealth = hm.MaxHealth = 20;
        // 0.3 s in, the boss is still spawning, yet SwitchOn zaps it and takes 5 health.
        Engine.Run(0.3f);
        Assert.Equal(states.spawn, boss.GetComponent<ai_controller>().state);
        Engine.Send(boss, "SwitchOn");
        Assert.Equal(states.zap, boss.GetComponent<ai_controller>().state);
        Assert.Equal(15f, hm.CurrentHealth);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void MechBossWalksPulsesOnCooldownChargesAndStepsOnItsFootstepTrigger()
    {
        GameObject boss = Boss("Mech", "aiState_boss_mech_edison");
        aiState_boss_mech_edisonProp prop = Level.Add<aiState_boss_mech_edisonProp>(boss);
        prop.meleeDistance = 3;
        prop.pulseDistance = 6;
        // Pulses come from within 6 units, at most once a second; melee is at 3.
        prop.pulseCooldown = 1;
        GameObject pulse = Engine.Prefab(Level.Obj("Pulse", "Projectile"));
        Level.Add<projectileSource>(pulse);
        prop.pulsePrefab = pulse;
        aiSounds sounds = boss.GetComponent<aiSounds>();
        sounds.footstepClip = new AudioClip("step", 0.5f); sounds.attack1Clip = Sound("slam"); sounds.attack2Clip = Sound("pulse");
        // Odds of 100 make each sound play whenever it is asked for. The 0.5 s footstep clip is
        // still playing when checked.
        sounds.footstepOdds = sounds.attack1Odds = sounds.attack2Odds = 100;
        ((BoneAnimation)boss.GetComponentsInChildren(typeof(BoneAnimation))[0]).AddUserTrigger("Zombie1_Walk", 0.5f, "footstep");
        // out of pulse range it walks toward the player, stepping on the trigger
        Engine.Run(1.8f);
        // At 1.8 s it walks left at speed 1 with its walk clip, and no pulse yet.
        Assert.Equal(-1f, boss.rigidbody.velocity.x);
        Assert.Equal("Zombie1_Walk", Clip(boss));
        Assert.True(sounds.footstepSrc.isPlaying);
        Assert.False(GameObject.Find("Pulse(Clone)"));
        // within pulseDistance a pulse spawns at the boss, sourced to it, once per cooldown
        List<float> pulses = new List<float>();
        bool charged = false;
        // 200 steps, 4 s in all.
        for (int i = 0; i < 200; i++)
        {
            Engine.Step(Dt);
            GameObject p = GameObject.Find("Pulse(Clone)");
            if (p)
            {
                Assert.Equal(boss, p.GetComponent<projectileSource>().source);
                Assert.Equal(boss.transform.position.x, p.transform.position.x, 1);
                Assert.True(sounds.attack2Src.isPlaying);
                // Renaming the found pulse makes the next Find see only a newer one. Its spawn
                // time is recorded.
                p.name = "Pulsed";
                pulses.Add(Time.time);
            }
            // within meleeDistance it charges at twice its speed
            charged |= boss.rigidbody.velocity.x == -2 && sounds.attack1Src.isPlaying;
        }
        Assert.True(pulses.Count >= 2);
        // Gaps between successive pulses are at least 0.99 s, allowing for float error in the 1 s
        // cooldown.
        Assert.True(pulses.Zip(pulses.Skip(1), (a, b) => b - a).All(gap => gap >= 0.99f));
        Assert.True(charged);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void MechBossStepsOncePerFootstepTriggerAfterGoingActiveAgain()
    {
        GameObject boss = Boss("Mech", "aiState_boss_mech_edison");
        // A pulse distance of 0 keeps pulses out of this test.
        Level.Add<aiState_boss_mech_edisonProp>(boss).pulseDistance = 0;
        BoneAnimation skeleton = (BoneAnimation)boss.GetComponentsInChildren(typeof(BoneAnimation))[0];
        skeleton.AddUserTrigger("Zombie1_Walk", 0.5f, "footstep");
        int steps = 0;
        // Counts each user trigger event that the skeleton raises.
        skeleton.RegisterUserTriggerDelegate(e => steps++);
        Engine.Run(2f);
        // the player leaves its sight and comes back
        Player().transform.position = new Vector3(20, 0, 0);
        Engine.Run(1f);
        Assert.Equal(states.idle, boss.GetComponent<ai_controller>().state);
        Player().transform.position = Vector3.zero;
        Engine.Run(1.5f);
        Assert.True(steps >= 2);
        // The number of PlayFootsteps log entries must equal the number of trigger events, so each
        // trigger plays one footstep even after reactivation.
        Assert.Equal(steps, Engine.log.Count(l => l == "aiState_walking.PlayFootsteps()"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void FlierBossMovesAlongZAndFiresAThreeBulletSpreadEveryOneAndAHalfSecondsWhileSeen()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject flier = Level.Obj("Flier", "Untagged", 3, 4);
        // The flier has a Renderer, so whether it is in the camera's view can decide its firing.
        Level.Add<Renderer>(flier);
        Boss_js boss = Level.Add<Boss_js>(flier);
        boss.bulletPrefab = Engine.Prefab(Level.Obj("Bullet"));
        boss.playerTransform = Player().transform;
        List<GameObject> bullets = new List<GameObject>();
        // Collects each bullet clone and renames it "Fired", so the next Find returns a different
        // one; the loop stops when none is left.
        System.Action collect = () => { for (GameObject b; (b = GameObject.Find("Bullet(Clone)")); b.name = "Fired") bullets.Add(b); };
        // After 1.4 s there are no bullets yet, and the flier has moved to z=7.
        Engine.Run(1.4f);
        collect();
        Assert.Empty(bullets);
        Assert.Equal(7f, flier.transform.position.z, 1);
        // By 1.6 s there is one spread of three bullets, all tagged Enemy.
        Engine.Run(0.2f);
        collect();
        Assert.Equal(3, bullets.Count);
        Assert.All(bullets, b => Assert.Equal("Enemy", b.tag));
        // the first at the player, the others 10 to its left and right
        Vector3 at = Player().transform.position - bullets[0].transform.position;
        Assert.True(Vector3.Angle(bullets[0].transform.rotation * Vector3.forward, at) < 0.1f);
        Assert.True(Vector3.Angle(bullets[1].transform.rotation * Vector3.forward, at + new Vector3(-10, 0, 0)) < 0.1f);
        Assert.True(Vector3.Angle(bullets[2].transform.rotation * Vector3.forward, at + new Vector3(10, 0, 0)) < 0.1f);
        // 1.5 s later a second spread brings the total to 6.
        Engine.Run(1.5f);
        collect();
        Assert.Equal(6, bullets.Count);
        // out of the camera's view it holds its fire
        flier.transform.position = new Vector3(100, 4, 0);
        Engine.Run(1.6f);
        collect();
        Assert.Equal(6, bullets.Count);
        Assert.Empty(Engine.errors);
    }
}
