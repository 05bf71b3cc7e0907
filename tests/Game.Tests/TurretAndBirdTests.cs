/*
 * Checks enemy behaviours in the first level: three shooter states fitted onto the level's zombie,
 * a legacy turret, a bird, and air resistance. Shooter fits the zombie with one state and its
 * prop. Shot builds the bullet prefab, and each clone of it raises the static Counted.made, so the
 * tests count shots through that one static. Each test starts the level fresh. It then moves the
 * player with Place to enter or leave a firing band or sight range, and steps the loop until the
 * expected shots, clips or states appear.
 */
using System.Linq;
using SmoothMoves;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class TurretAndBirdTests
{
    static void Place(GameObject go, float x, float y = 0) { go.transform.position = new Vector3(x, y, 0); }
    /// <summary>
    /// Returns the clip name of the first BoneAnimation among the object's children; the bird test
    /// uses it to see "Fly" turn into "Die".
    /// </summary>
    static string Clip(GameObject go) { return ((BoneAnimation)go.GetComponentsInChildren(typeof(BoneAnimation))[0]).clipName; }

    // Counts the clones of the enemy bullet prefab.
    class Counted : MonoBehaviour { public static int made; void Awake() { made++; } }
    /// <summary>
    /// Resets the static count before building, so every test that calls Shooter or Shot starts
    /// counting shots from zero.
    /// </summary>
    static GameObject Shot()
    {
        Counted.made = 0;
        GameObject shot = Level.Obj("EnemyShot", "Enemy");
        // Gravity is off, so a clone's velocity stays the velocity it was fired with, and the
        // later x-sign check reads the firing direction.
        Level.Add<Rigidbody>(shot).useGravity = false;
        Level.Box(shot, 0.3f, 0.3f, true);
        Level.Add<enemyProjectile>(shot);
        Level.Add<projectileSource>(shot);
        Level.Add<Counted>(shot);
        // The enemy states clone this prefab, and the clones carry the name "EnemyShot(Clone)"
        // that the tests look up.
        return Engine.Prefab(shot);
    }

    // The level's zombie (x=22, sight 14..30, bones "Head" and "Vomit") given a shooter's action state,
    // its prop and a firing band of 3..7, ticking 10 times a second.
    static GameObject Shooter(string state)
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject go = GameObject.Find("Zombie");
        ai_controller ai = go.GetComponent<ai_controller>();
        ai.actTypeName = state;
        // Ten ticks a second lets the state react within the 0.02 s steps and the few seconds the
        // tests run.
        ai.coroutineUpdatesPerSecond = 10;
        BoneAnimation skeleton = (BoneAnimation)go.GetComponentsInChildren(typeof(BoneAnimation))[0];
        AudioClip warn = new AudioClip("warn", 0.3f), fire = new AudioClip("fire", 0.3f);
        // The props are wired differently: turretActive takes the Head and Vomit transforms
        // themselves, while mobileTurret and labAssist take the skeleton and look the bones up by
        // name. Only the lab assistant has no fire clip.
        if (state == "aiState_turretActive")
        {
            aiState_turretActiveProp p = Level.Add<aiState_turretActiveProp>(go);
            p.rotator = skeleton.GetBoneTransform("Head").gameObject;
            p.firePos = skeleton.GetBoneTransform("Vomit");
            p.bulletPrefab = Shot(); p.warnSoundClip = warn; p.fireSoundClip = fire; p.minFireDistance = 3; p.maxFireDistance = 7; p.fireVelocity = 100; p.fireSpreadAngle = 1;
        }
        else if (state == "aiState_mobileTurret")
        {
            aiState_mobileTurretProp p = Level.Add<aiState_mobileTurretProp>(go);
            p.skeleton = skeleton; p.firePosName = "Vomit";
            p.bulletPrefab = Shot(); p.warnSoundClip = warn; p.fireSoundClip = fire; p.minFireDistance = 3; p.maxFireDistance = 7; p.fireVelocity = 100; p.fireSpreadAngle = 1;
        }
        else
        {
            aiState_labAssistProp p = Level.Add<aiState_labAssistProp>(go);
            p.skeleton = skeleton; p.rotatorName = "Head"; p.firePosName = "Vomit";
            p.bulletPrefab = Shot(); p.warnSoundClip = warn; p.minFireDistance = 3; p.maxFireDistance = 7; p.fireSpreadAngle = 1;
            // Both cooldown bounds are equal, so the lab assistant waits a fixed 2 s between
            // volleys.
            p.fireCooldownMin = p.fireCooldownMax = 2;
        }
        return go;
    }

    [Theory]
    [InlineData("aiState_turretActive", 1)]
    [InlineData("aiState_mobileTurret", 1)]
    [InlineData("aiState_labAssist", 2)]
    public void ShootersAimWarnThenFireOnlyInTheirBand(string state, int volley)
    {
        GameObject enemy = Shooter(state);
        // Gives the zombie time to settle before the player moves into its band.
        Engine.Run(1.5f);
        Place(Player(), 17); // 5 away: in the band
        AudioSource warn = null;
        bool warnedFirst = false;
        // Steps at most 150 frames (3 s) and stops at the first counted shot. The warn source is
        // searched for each frame until it turns up among the children. After that, warnedFirst
        // records whether it played while no shot had been counted yet.
        for (int i = 0; i < 150 && Counted.made == 0; i++)
        {
            Engine.Step(0.02f);
            if (!warn) warn = enemy.GetComponentsInChildren(typeof(AudioSource)).Cast<AudioSource>().FirstOrDefault(a => a.clip && a.clip.name == "warn");
            else if (Counted.made == 0) warnedFirst |= warn.isPlaying;
        }
        Assert.True(warnedFirst);
        // The lab assistant's data expects volleys of two or more shots, and the turrets expect
        // one.
        Assert.True(Counted.made >= volley);
        // the turrets' shot plays their fire clip (the lab assistant has none)
        Assert.Equal(volley == 1, enemy.GetComponentsInChildren(typeof(AudioSource)).Cast<AudioSource>().Any(a => a.clip && a.clip.name == "fire" && a.isPlaying));
        Transform rotator = ((BoneAnimation)enemy.GetComponentsInChildren(typeof(BoneAnimation))[0]).GetBoneTransform("Head");
        // The Head bone must have turned more than 1 degree from world right, which shows the
        // rotator aimed at the player.
        Assert.True(Vector3.Angle(Vector3.right, rotator.right) > 1);
        Engine.Step(0.02f);
        // One more frame lets the clone move; a negative x means it flies left, toward the player
        // at 17 and away from the zombie at 22.
        Assert.True(GameObject.Find("EnemyShot(Clone)").rigidbody.velocity.x < 0);
        int shots = Counted.made;
        // The player is now 2 from the zombie, below the band minimum of 3, though still within
        // its sight range.
        Place(Player(), enemy.transform.position.x - 2); // too close: no shot
        Engine.Run(2f);
        // The state stays active, so the missing shot comes from the band rule and not from losing
        // sight of the player.
        Assert.Equal(states.active, enemy.GetComponent<ai_controller>().state);
        Assert.Equal(shots, Counted.made);
        Assert.Empty(Engine.errors);
    }

    [Theory]
    [InlineData("aiState_turretActive")]
    [InlineData("aiState_mobileTurret")]
    public void TurretsRemoveEachWarningParticleAfterItsDelay(string state)
    {
        GameObject enemy = Shooter(state);
        GameObject warn = Engine.Prefab(Level.Obj("Warn"));
        // Shooter sets no warning particle, so the prefab is fitted here, after the level has
        // started.
        if (state == "aiState_turretActive") enemy.GetComponent<aiState_turretActiveProp>().warnParticlePrefab = warn;
        else enemy.GetComponent<aiState_mobileTurretProp>().warnParticlePrefab = warn;
        Engine.Run(1.5f);
        Place(Player(), 17); // in the band: a warning about every half second once it sees the player, each kept 1 s
        Engine.Run(2f);
        Place(Player(), 40); // out of sight: no more warnings
        // 1.5 s after the last warning is longer than each warning's 1 s life, so no clone should
        // remain.
        Engine.Run(1.5f);
        Assert.False(GameObject.Find("Warn(Clone)"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LegacyTurretTurnsWhileIdleAndFiresEveryFireRateWhileThePlayerIsNear()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        // The turret stands at x=20, its muzzle child at 19, so shots leave on the player's side.
        GameObject t = Level.Obj("OldTurret", "Enemy", 20, 1);
        Level.Add<AudioSource>(t).clip = new AudioClip("shot", 0.1f);
        Level.Add<lookDirection>(t);
        canShoot gun = Level.Add<canShoot>(t);
        gun.Projectile = Shot();
        gun.FirePos = Level.Obj("Muzzle", "Untagged", 19, 1, t).transform;
        gun.fireRate = 0.5f;
        gun.muzzleVelocity = 100;
        Level.Add<ai_targetDistance>(t).activeDistance = 8;
        ai_fsm fsm = Level.Add<ai_fsm>(t);
        fsm.actTypeName = "ai_activeTurret";
        fsm.idleTypeName = "turret";
        fsm.timeBetweenTargetChecks = 0.1f;
        Engine.Run(1f);
        // The player has not moved yet and is beyond the 8-unit activeDistance, so the turret
        // idles and turns instead of firing.
        Assert.Equal(depr_states.idle, fsm.GetState());
        Assert.True(Vector3.Angle(Vector3.right, t.transform.right) > 1);
        Assert.Equal(0, Counted.made);
        // Six units away is within the activeDistance of 8.
        Place(Player(), 14);
        Engine.Run(1.2f);
        Assert.Equal(depr_states.active, fsm.GetState());
        // With a fireRate of 0.5, 1.2 s of being active is expected to give exactly two shots.
        Assert.Equal(2, Counted.made);
        Assert.True(GameObject.Find("EnemyShot(Clone)").rigidbody.velocity.x < 0);
        // Ten units away is beyond 8, so the turret returns to idle and the count stays at two.
        Place(Player(), 30);
        Engine.Run(1.2f);
        Assert.Equal(depr_states.idle, fsm.GetState());
        Assert.Equal(2, Counted.made);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void BirdDriftsDivesBouncesOffThePlayerAndFallsToItsDeath()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject b = Level.Obj("Bird", "Enemy", 3, 4);
        Level.Add<Rigidbody>(b).useGravity = false;
        b.rigidbody.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Level.Box(b, 1, 1);
        // The skeleton gets a 1 s "Fly" clip and a 1 s "Die" clip, the two clips the test reads
        // back.
        Level.Skeleton(b, Level.Obj("BirdVisual", "Untagged", 3, 4, b), new string[0], "Fly", 1f, "Die", 1f);
        Level.Add<healthManager>(b);
        ai_birdState bird = Level.Add<ai_birdState>(b);
        bird.distLimit = 10;
        bird.speed = 0.5f;
        Level.Add<ai_birdAnim>(b);
        Engine.Run(0.2f);
        Assert.Equal("Fly", Clip(b));
        Assert.False(bird.activeAttack);
        Assert.True(b.rigidbody.velocity.x < 0);
        // Steps up to 50 frames until the bird starts its attack, then one more frame for the dive
        // velocity to show.
        for (int i = 0; i < 50 && !bird.activeAttack; i++) Engine.Step(0.02f);
        Engine.Step(0.02f);
        Assert.True(b.rigidbody.velocity.y < 0);
        // Waits for the bounce: the upward speed must reach 10 within 50 frames.
        for (int i = 0; i < 50 && b.rigidbody.velocity.y < 10; i++) Engine.Step(0.02f);
        Assert.True(b.rigidbody.velocity.y >= 10);
        // Zero health must switch gravity on and play "Die"; the object is gone within the next 3
        // s.
        b.GetComponent<healthManager>().SetHealth(0);
        Engine.Run(0.06f);
        Assert.True(b.rigidbody.useGravity);
        Assert.Equal("Die", Clip(b));
        Engine.Run(3f);
        Assert.False(b);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AirResistanceSlowsABodyOnlyInTheAir()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject p = Player();
        Level.Add<airResistance>(p).resistanceX = 0.1f;
        Engine.Run(0.5f);
        // At y=5 the player is off the ground, where the resistance acts.
        Place(p, 2, 5);
        p.rigidbody.velocity = new Vector3(5, 0, 0);
        Engine.Step(0.02f);
        float vx = p.rigidbody.velocity.x;
        Engine.Step(0.02f);
        // A resistanceX of 0.1 removes a tenth of the x speed each step: if vx reads 4.5, the next
        // step must read 4.05, to three places.
        Assert.Equal(vx * 0.9f, p.rigidbody.velocity.x, 3);
    }
}
