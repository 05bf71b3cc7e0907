/*
 * Exercises the player's weapons, the scout and robot platform, health, pickups and projectile
 * components in the first level. Play resets the scout's static flag, starts the level, waits out
 * the zombie's spawn and stands the player at a chosen x. Most tests then park the zombie at 40,
 * away from the action. Statistics are read through the achievement system's stats, and HUD values
 * as label text. Crate and Shot build a target and a bare moving bullet, and each projectile test
 * attaches one projectile component to that bullet and checks health, removal and scale.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class WeaponsTests
{
    /// <summary>
    /// The length of one frame: 50 steps make one simulated second.
    /// </summary>
    const float dt = 0.02f;

    // The level one frame on, the player standing at x (the zombie further right at 22).
    static GameObject Play(float x = 0)
    {
        fireProjectile.scoutDead = false; // statics outlive a scene, as in the engine
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        Engine.Run(1.1f); // the zombie's spawn clip runs out
        GameObject player = gameController.player;
        player.transform.position = new Vector3(x, 0, 0);
        // One frame lets the new position take effect before the test acts.
        Engine.Step(dt);
        return player;
    }

    /// <summary>
    /// Non-generic lookup cast to T; a missing component comes back as null.
    /// </summary>
    static T Get<T>(GameObject go) where T : Component { return (T)go.GetComponent(typeof(T)); }
    /// <summary>
    /// Goes through achievementSys.Get() on every read, so tests that destroy that object read no
    /// stats afterwards.
    /// </summary>
    static Stats stats { get { return achievementSys.Get().stats; } }
    /// <summary>
    /// Adds a new AudioSource with a 1 s clip, so an isPlaying check taken just after the sound
    /// starts stays true.
    /// </summary>
    static AudioSource Sound(GameObject player, string name) { AudioSource a = Level.Add<AudioSource>(player); a.clip = new AudioClip(name, 1); return a; }
    static fireProjectile Fire(GameObject player) { return Get<fireProjectile>(player); }

    [Fact]
    public void LaserShotAtTheEnemyKillsItAndCountsTheRayStats()
    {
        GameObject player = Play(18);
        NewPlayerSounds sounds = Get<NewPlayerSounds>(player);
        sounds.laserSrc = Sound(player, "laser");
        gameController.Get().SetLaser(true);
        GameObject zombie = GameObject.Find("Zombie");
        // The zombie at 21 is 3 ahead of the player at 18, on the line to the aim point.
        zombie.transform.position = new Vector3(21, 0, 0);
        Program.AimAt(new Vector3(30, 1, 0)); // through the zombie, far enough that the spread (a unit at most) stays on it
        Engine.Run(0.5f);
        Press();
        GameObject shot = GameObject.Find("LaserShot(Clone)");
        // The first press must create one LaserShot moving right, toward the zombie.
        Assert.True(shot && shot.rigidbody.velocity.x > 0);
        Press(); // within the rate of fire: no second shot
        Assert.True(sounds.laserSrc.isPlaying);
        // Two presses, one counted ray shot: the second press fell within the rate of fire.
        Assert.Equal(1, stats.rayShots);
        // Gives the shot 3 s to reach and kill the zombie, which should count exactly one hit and
        // one kill.
        Engine.Run(3f);
        Assert.False(zombie);
        Assert.Equal(1, stats.rayHits);
        Assert.Equal(1, stats.rayKills);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TeleporterCapturesTheEnemyIntoLimboAndReleasesItAtTheReceiver()
    {
        GameObject player = Play(18);
        GameObject glow = Level.Obj("LimboGlow");
        Level.Add<limboParticle>(Level.Obj("LimboParticle")).gi = glow;
        gameController.Get().SetTeleporter(true);
        GameObject zombie = GameObject.Find("Zombie");
        // Parking the zombie at 30 keeps it out of the field during the hold-and-release part.
        zombie.transform.position = new Vector3(30, 0, 0);
        Program.AimAt(new Vector3(22, 1, 0));
        Engine.Run(1f);
        Engine.SetButton("Fire1", true); // the field is held out while the button is down
        Engine.Run(0.1f);
        // teleSpawn is true only while the button is held; releasing it takes the field in.
        Assert.True(Fire(player).teleSpawn);
        Engine.SetButton("Fire1", false);
        Engine.Run(0.1f);
        Assert.False(Fire(player).teleSpawn);

        // Moved to 21, the zombie sits on the aim line, so the next click captures it.
        zombie.transform.position = new Vector3(21, 0, 0);
        Engine.Run(1f);
        Press();
        Assert.True(gameController.Get().HasLimboEntity());
        // A captured enemy is deactivated, not destroyed, and the glow shows while something is in
        // limbo.
        Assert.False(zombie.activeSelf);
        Assert.Equal(1, stats.enemiesCaptured);
        Assert.True(glow.activeSelf);

        // A Terrain wall, 3 tall, spans x 21 to 22, where the zombie would come out, so the
        // release must place it on the player's side.
        GameObject wall = Level.Obj("Wall", "Terrain", 21.5f, 1);
        Level.Box(wall, 1, 3);
        Engine.Run(1f);
        Press();
        Engine.Step(dt);
        Assert.False(gameController.Get().HasLimboEntity());
        Assert.True(zombie.activeSelf);
        // Released left of the wall, between 19.5 and 21.
        Assert.InRange(zombie.transform.position.x, 19.5f, 21f);
        Assert.Equal(1, stats.levelTele);
        // Three teleporter shots: the held field, the capture and the release.
        Assert.Equal(3, stats.teleShots);
        Assert.False(glow.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LaserOfAPlayerFacingLeftFliesFromTheMuzzleThroughTheCursor()
    {
        GameObject player = Play(18);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        gameController.Get().SetLaser(true);
        // Zero spread makes the shot fly exactly through the cursor, so the angle check can be
        // tight.
        Fire(player).SpreadAngle = 0;
        // One frame of left input turns the player around; the input is then cleared so the player
        // stays put.
        Engine.SetAxis("Horizontal", -1);
        Engine.Step(dt);
        Engine.SetAxis("Horizontal", 0);
        Program.AimAt(new Vector3(12, 0, 0));
        Engine.Run(0.5f);
        // The muzzle is read after turning and aiming, because its position depends on the facing.
        Vector3 muzzle = Fire(player).FirePosition.transform.position;
        Press();
        GameObject shot = GameObject.Find("LaserShot(Clone)");
        Assert.True(shot);
        // The velocity must lie within 1 degree of the muzzle-to-cursor direction.
        Assert.Equal(0, Vector3.Angle(shot.rigidbody.velocity, mouseMovement.Get().GetPos3D() - muzzle), 1);
    }

    [Fact]
    public void WithAMisnamedMuzzleBoneTheLaserStillFires()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject player = Player();
        // Set before the level's first steps, so the muzzle lookup runs with a name that matches
        // no bone.
        Fire(player).FirePositionName = "Muzzle"; // no such bone
        Engine.Run(1.1f);
        gameController.Get().SetLaser(true);
        Program.AimAt(new Vector3(30, 1, 0));
        Engine.Run(0.5f);
        Press();
        // The laser still fires and counts one shot without logging errors.
        Assert.Equal(1, stats.rayShots);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TeleporterClickMovesABossAndAReleaseAfterASwitchToTheLaserTakesTheFieldIn()
    {
        GameObject player = Play(10);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        gameController.Get().SetLaser(true);
        gameController.Get().SetTeleporter(true);
        GameObject boss = Level.Obj("Boss", "EnemyBoss", 13, 0);
        // An EnemyBoss-tagged body 3 ahead of the player at 10, on the aim line to (15, 1).
        Level.Box(boss, 1, 2, false, 1);
        Program.AimAt(new Vector3(15, 1, 0));
        Engine.Run(1f);
        Press(); // the release takes the field in before the gate's delay has passed
        Engine.Run(1f);
        Assert.Equal(new Vector3(14, 4, 0), boss.transform.position); // the gate: 4 ahead of the player, 4 up

        // Holding the button opens the field, so the mode switch below happens while the field is
        // out.
        Engine.SetButton("Fire1", true);
        Engine.Run(0.1f);
        Assert.True(Fire(player).teleSpawn);
        // Switching weapons while the button is held, then releasing it, must leave the laser
        // selected and the field taken in.
        Press("Firemode 5");
        Engine.SetButton("Fire1", false);
        Engine.Run(0.1f);
        Assert.Equal(firemodes.laser, Fire(player).firemode);
        Assert.False(Fire(player).teleSpawn);
    }

    [Fact]
    public void TeleporterFieldKnocksBackATrapAndBackfiresOnAZapperWithoutHealthAndRemovesThem()
    {
        Play(18);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        gameController.Get().SetTeleporter(true);
        Program.AimAt(new Vector3(22, 1, 0));
        // Both targets stand at (21, 1) on the aim line. Each gets a second before a single press,
        // and each must be gone afterwards.
        foreach (string tag in new[] { "Trap", "EnemyZap" })
        {
            GameObject target = Level.Obj(tag, tag, 21, 1);
            Level.Box(target, 1, 1);
            Engine.Run(1f);
            Press();
            Assert.False(target);
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RobotPlatformDeploysPausesAndDropsAfterItsLifespanUnderThePlayer()
    {
        GameObject player = Play(18);
        gameController.Get().SetRobot(true);
        // The muzzle position is read before deploying, to measure where the platform appears.
        Vector3 muzzle = Fire(player).FirePosition.transform.position;
        Engine.Run(1f);
        Press();
        GameObject robot = Fire(player).robotSpawn;
        Assert.True(robot);
        // The platform appears 2 to 2.2 ahead of the muzzle and 1 above it.
        Assert.InRange(robot.transform.position.x - muzzle.x, 2f, 2.2f);
        Assert.Equal(muzzle.y + 1, robot.transform.position.y, 2);
        Assert.Equal(1, stats.roboTimesDeployed);
        Engine.Run(1f);
        // A second press while deployed pauses the platform.
        Press();
        NewRobotPlatform platform = Get<NewRobotPlatform>(robot);
        Assert.True(platform.paused);

        // Stands the player on top of the platform, so the lifespan runs with someone on it.
        player.transform.position = robot.transform.position + new Vector3(0, 0.25f, 0);
        // In 0.05 s steps: by 5.5 s the top must have warned but not yet begun dying.
        Engine.Run(5.5f, 0.05f);
        roboPlatform top = Get<roboMode>(robot).roboPlatform;
        Assert.True(top.warned);
        Assert.False(platform.dying);
        // By 6.7 s the platform is dying and no longer kinematic, so it drops.
        Engine.Run(1.2f, 0.05f);
        Assert.True(platform.dying);
        Assert.False(robot.rigidbody.isKinematic);
        // The platform's longest life is recorded as at least 4 s.
        Assert.True(stats.roboMaxSecondsAlive >= 4);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RobotPlatformUnderThePlayerWarnsWithoutTheStatsKeeper()
    {
        Play(18);
        // Destroying the achievement system checks that the platform's warning does not depend on
        // it.
        Object.Destroy(achievementSys.Get().gameObject);
        GameObject top = Level.Obj("RobotTop", "Untagged", 18, 0);
        Level.Box(top, 2, 0.6f, true);
        roboPlatform platform = Level.Add<roboPlatform>(top);
        // A 2 s lifespan, and the 2.5 s run outlasts it, so the warning must have appeared.
        platform.lifespan = 2;
        platform.warningPrefab = Engine.Prefab(Level.Obj("Warning"));
        Engine.Run(2.5f);
        Assert.True(platform.warned);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void LeavingRobotModeDropsThePlatformWhichShocksEnemiesAndRunsTheHudCooldown()
    {
        GameObject player = Play(18);
        gameController.Get().SetRobot(true);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        Engine.Run(1f);
        Press();
        GameObject robot = Fire(player).robotSpawn;
        // The crate sits 0.5 above the platform and has no gravity, so it stays in contact; the
        // shock must kill it within 0.5 s.
        GameObject crate = Level.Obj("Crate", "Enemy", robot.transform.position.x, robot.transform.position.y + 0.5f);
        Level.Add<Rigidbody>(crate).useGravity = false;
        Level.Box(crate, 1, 1);
        Level.Add<healthManager>(crate);
        Engine.Run(0.5f);
        Assert.False(crate);
        Assert.Equal(1, stats.roboKills);

        // Setting the fire mode to none leaves robot mode, which drops the platform.
        Fire(player).SetFiremode(firemodes.none);
        Engine.Run(3.1f, 0.05f);
        uiCooldownButton button = Get<uiCooldownButton>(GameObject.FindGameObjectWithTag("robotPlatformButton"));
        Assert.True(button.cooldown);
        // 3.1 s after leaving robot mode, the HUD button is cooling down and its label reads "7".
        Assert.Equal("7", button.label.text);
        // A further 7.5 s must see the platform gone and the cooldown over.
        Engine.Run(7.5f, 0.05f);
        Assert.False(robot);
        Assert.False(button.cooldown);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ScoutFliesToTheCursorWithTheControlsThenDiesOnAnEnemyAndCoolsDown()
    {
        GameObject player = Play(18);
        gameController.Get().SetScout(true);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        Program.AimAt(new Vector3(26, 5, 0));
        // One click deploys the scout: player input stops, the audio listener moves under the
        // bird, and one deployment is counted.
        Press();
        GameObject bird = Fire(player).scoutEntity;
        Assert.True(bird);
        Assert.True(gameController.inputStop);
        Assert.Equal(bird.transform, Fire(player).listener.transform.parent);
        Assert.Equal(1, stats.lpTimesDeployed);
        float x = bird.transform.position.x;
        Engine.Run(0.5f);
        // Aimed at (26, 5), the bird covers more than 1 unit toward it in 0.5 s.
        Assert.True(bird.transform.position.x > x + 1);
        // at a depth it still chases the cursor at full speed
        Vector3 cursor = mouseMovement.Get().GetPos3D();
        bird.transform.position = new Vector3(cursor.x - 3, cursor.y, -10);
        Engine.Step(dt);
        // Three units left of the cursor at depth -10, the bird's x speed must be between 4.5 and
        // 5 after one frame.
        Assert.InRange(bird.rigidbody.velocity.x, 4.5f, 5);

        Press(); // hands the controls back; the bird stops
        Assert.False(gameController.inputStop);
        Assert.Equal(player.transform, Fire(player).listener.transform.parent);
        Engine.Step(dt);
        // One frame after the controls return, the bird's velocity is zero.
        Assert.Equal(Vector3.zero, bird.rigidbody.velocity);

        Engine.Run(1.2f);
        // Counted in whole seconds: about 1.74 s since deployment shows as 1.
        Assert.Equal(1, stats.lpTotalSecondsAlive);
        Assert.Equal(gameController.scoutName, stats.lpMaxSecondsAliveName);
        // The zombie is put 0.9 to the right and 1 below the bird, close enough to kill it within
        // a second.
        GameObject.Find("Zombie").transform.position = bird.transform.position + new Vector3(0.9f, -1, 0);
        Engine.Run(1f);
        Assert.False(bird);
        Assert.Equal(1, stats.lpTimesDied);
        Assert.False(Fire(player).scoutDeployed);
        // Death ends the deployment and starts the scout cooldown, which the HUD button shows.
        Assert.True(Fire(player).scoutCooldownActive);
        uiCooldownButton button = Get<uiCooldownButton>(GameObject.FindGameObjectWithTag("scoutButton"));
        Assert.True(button.cooldown);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ScoutReturnsWhenItTouchesThePlayerAndCollectsPickups()
    {
        GameObject player = Play(18);
        gameController.Get().SetScout(true);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        // The coin stands at (21, 3) on the bird's path to (22, 3), so the scout picks it up on
        // the way.
        scorePickup coin = Level.Pickup<scorePickup>("Coin", 21, null);
        coin.transform.position = new Vector3(21, 3, 0);
        Program.AimAt(new Vector3(22, 3, 0));
        Press();
        GameObject bird = Fire(player).scoutEntity;
        Engine.Run(0.6f);
        Assert.False(coin);
        Assert.Equal(1, stats.scorePickupsFound);
        // Aiming 1 above the player sends the bird back. Touching the player removes it, ends the
        // deployment, returns input and moves the listener back.
        Program.AimAt(player.transform.position + new Vector3(0, 1, 0));
        Engine.Run(1.5f);
        Assert.False(bird);
        Assert.False(Fire(player).scoutDeployed);
        Assert.False(gameController.inputStop);
        Assert.Equal(player.transform, Fire(player).listener.transform.parent);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AScoutKilledAfterThreeSecondsIsTheShortestLifeAndCoolsDownWithNoHudButton()
    {
        GameObject player = Play(18);
        gameController.Get().SetScout(true);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        // With the HUD button destroyed, the cooldown must still run and end.
        Object.Destroy(GameObject.FindGameObjectWithTag("scoutButton"));
        Program.AimAt(new Vector3(26, 5, 0));
        Press();
        GameObject bird = Fire(player).scoutEntity;
        Engine.Run(3.5f);
        Get<lifePartnerAnim>(bird).Kill();
        Engine.Run(1f);
        Assert.False(bird);
        // Killed about 3.5 s after deployment, recorded in whole seconds as the shortest life, 3.
        Assert.Equal(3, stats.lpMinSecondsAlive);
        Assert.True(Fire(player).scoutCooldownActive);
        // Ten more seconds must see the cooldown finished.
        Engine.Run(10f);
        Assert.False(Fire(player).scoutCooldownActive);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RobotAndScoutDeployAndTheScoutLivesAndDiesWithoutTheAchievementSystem()
    {
        GameObject player = Play(18);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        // From here on no stats are read, because the stats getter needs this object.
        Object.Destroy(achievementSys.Get().gameObject);
        gameController.Get().SetRobot(true);
        Engine.Run(1f);
        Press();
        Assert.True(Fire(player).robotSpawn);
        gameController.Get().SetScout(true);
        Program.AimAt(new Vector3(26, 5, 0));
        Press();
        GameObject bird = Fire(player).scoutEntity;
        Assert.True(Fire(player).scoutDeployed);
        Engine.Run(1.5f);
        Get<lifePartnerAnim>(bird).Kill();
        Engine.Run(1f);
        Assert.False(bird);
        Assert.True(Fire(player).scoutCooldownActive);
        Assert.Empty(Engine.errors);
    }

    /// <summary>
    /// Reads a HUD label by tag; life and score counts are parsed from this text.
    /// </summary>
    static string Text(string tag) { return Get<UILabel>(GameObject.FindGameObjectWithTag(tag)).text; }

    [Fact]
    public void PlayerHealthHealsAndHurtsWithinLimitsAndItsDeathCostsALife()
    {
        GameObject player = Play(5);
        GameObject zombie = GameObject.Find("Zombie");
        zombie.transform.position = new Vector3(40, 0, 0);
        healthManager health = Get<healthManager>(player);
        NewPlayerSounds sounds = Get<NewPlayerSounds>(player);
        sounds.hurtSrc = Sound(player, "hurt");
        sounds.healSrc = Sound(player, "heal");
        sounds.deathSrc = Sound(player, "death");
        HitIndicator flash = Level.Add<HitIndicator>(player);
        // One frame lets the added components start before the first heal.
        Engine.Step(dt);
        health.Heal(5, null);
        Engine.Step(dt);
        // Healing is capped: the player starts at 1 (see the hard-mode test), and 1 + 5 is held at
        // 3.
        Assert.Equal(3, health.GetHealth());
        Assert.True(sounds.healSrc.isPlaying);
        Assert.Equal("3", Get<UILabel>(GameObject.Find("Health_Value")).text);
        // Full health shows the large sprite container, and damage below full shows the small one.
        Assert.True(GameObject.Find("Health_Sprite_Container"));
        health.Damage(1, 0, damType.physical, zombie);
        Engine.Step(dt);
        Assert.Equal(2, health.GetHealth());
        Assert.True(sounds.hurtSrc.isPlaying && flash.isFlashing);
        Assert.True(GameObject.Find("HealthSmall_Sprite_Container"));
        // Two extra lives, read back as text so the loss of one can be measured.
        gameController.Get().ModPlayerLives(2);
        Engine.Step(dt);
        int lives = int.Parse(Text("LivesValue"));
        health.Damage(5, 0, damType.physical, zombie);
        Engine.Step(dt);
        // Damage of 5 with 2 left floors health at 0, costs one life and counts one level death.
        Assert.Equal(0, health.GetHealth());
        Assert.True(sounds.deathSrc.isPlaying);
        Assert.Equal(lives - 1, int.Parse(Text("LivesValue")));
        Assert.Equal(1, stats.levelDeaths);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EnemyKilledByThePlayerAddsItsPointsAndKillStatsAndInvulnerabilityBlocksDamage()
    {
        GameObject player = Play(2);
        healthManager enemy = Get<healthManager>(GameObject.Find("Zombie"));
        enemy.pointValue = 5;
        enemy.SetHealth(2);
        enemy.enableInvulnerableToDamage = true;
        Engine.Step(dt);
        // The second hit falls within the invulnerability time, so health goes from 2 to 1, not 0.
        enemy.Damage(1, 0, damType.physical, player);
        enemy.Damage(1, 0, damType.physical, player); // within the invulnerability time
        Assert.Equal(1, enemy.GetHealth());
        // 1.1 s passes the invulnerability time, so the next hit takes the last point and kills
        // the enemy.
        Engine.Run(1.1f);
        enemy.Damage(1, 0, damType.physical, player);
        Engine.Step(dt);
        // The kill adds the enemy's pointValue of 5 to the score and one to each kill count.
        Assert.Equal("5", Text("ScoreValue"));
        Assert.Equal(1, stats.kills);
        Assert.Equal(1, stats.levelKills);

        healthManager mine = Get<healthManager>(player);
        // With godmode on, the player keeps the 1 health they started with.
        mine.godmode = true;
        Engine.Step(dt);
        mine.Damage(1, 0, damType.physical, null);
        Assert.Equal(1, mine.GetHealth());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AnEnemyHitAgainWhileItDiesIsKilledAndScoredOnce()
    {
        GameObject player = Play(2);
        healthManager enemy = Get<healthManager>(GameObject.Find("Zombie"));
        enemy.pointValue = 5;
        // The first hit kills the zombie, which is still present 1.2 s later because its death
        // clip is still playing.
        enemy.Damage(1, 0, damType.fire, player);
        Engine.Run(1.2f); // past its hit cooldown, its death clip still playing
        Assert.True(enemy);
        enemy.Damage(1, 0, damType.fire, player);
        Engine.Step(dt);
        // The second hit must not score or count the kill again.
        Assert.Equal(1, stats.kills);
        Assert.Equal("5", Text("ScoreValue"));
    }

    [Fact]
    public void HardModeKeepsThePlayersHealthAcrossDeaths()
    {
        GameObject player = Play(5);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        GameData.Get().isHardMode = true;
        healthManager health = Get<healthManager>(player);
        health.Heal(1, null);
        // Hard mode saves health on every change: starting 1 plus 1 healed is saved as 2.
        Assert.Equal(2f, PlayerPrefs.GetFloat("SavedHealth"));
        health.Damage(3, 0, damType.physical, null); // more than is left: the death resets it
        Assert.Equal(health.StartingHealth, PlayerPrefs.GetFloat("SavedHealth"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PlayerContactWithAnEnemyCostsOneHealth()
    {
        GameObject player = Play(5);
        Level.Add<playerCollisions>(player);
        healthManager health = Get<healthManager>(player);
        // Health starts at 3, so one contact must leave 2.
        health.SetHealth(3);
        GameObject.Find("Zombie").transform.position = new Vector3(40, 0, 0);
        Engine.Step(dt);
        // An Enemy-tagged box placed one unit from the player at 5, so the next frame brings
        // contact.
        GameObject crate = Level.Obj("Crate", "Enemy", 6, 0);
        Level.Box(crate, 1, 2, false, 1);
        Engine.Step(dt);
        Assert.Equal(2, health.GetHealth());
    }

    [Fact]
    public void PickupsGiveLifeBootsWeaponsAndTheScoutDialogAndEnemiesStealThem()
    {
        // The player stands at 40, on the pickups made there, so they are taken within the first
        // two frames.
        GameObject player = Play(40);
        GameObject zombie = GameObject.Find("Zombie");
        zombie.transform.position = new Vector3(20, 0, 0);
        Level.Pickup<lifePickup>("Life", 40, null);
        Level.Pickup<bootsPickup>("Boots", 40, null);
        Level.Pickup<robotPickup>("Robo", 40, null);
        Level.Pickup<teleporterPickup>("Tele", 40, null);
        // This pickup sits on the zombie at 20, and its 0.5 s delay must pass before it can be
        // taken.
        scorePickup stolen = Level.Pickup<scorePickup>("Stolen", 20, null);
        stolen.pickupDelay = 0.5f;
        int lives = int.Parse(Text("LivesValue"));
        Engine.Step(dt);
        Engine.Step(dt);
        Assert.Equal(lives + 1, int.Parse(Text("LivesValue")));
        Assert.Equal(1, stats.lifePickupsFound);
        Assert.True(Get<Jump>(player).canDoubleJump);
        Assert.True(gameController.hasRobot && gameController.hasTeleporter);
        // With both robot and teleporter picked up, the teleporter is the selected mode.
        Assert.Equal(firemodes.teleporter, Fire(player).firemode);
        Engine.Run(0.6f);
        Assert.False(stolen);
        // The stolen pickup is gone after 0.6 s, yet the player's pickup count stays 0, so the
        // zombie took it.
        Assert.Equal(0, stats.scorePickupsFound);

        Level.Pickup<scoutPickup>("Scout", 40, null);
        Engine.Step(dt);
        Engine.Step(dt);
        Assert.True(GameObject.FindGameObjectWithTag("BirdName"));
        // The scout pickup opens the naming dialog (the BirdName tag) and stops time.
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(1, stats.lpsAcquired);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PickupSpawnerPlacesItsPickupsAtTheSpawnLocationsMinDistXApart()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        // The spawner is added to the GameController object, so it runs in the started level.
        pickupSpawner spawner = Level.Add<pickupSpawner>(GameObject.FindWithTag("GameController"));
        GameObject coin = Engine.Prefab(Level.Obj("Coin", "Pickup"));
        Level.Add<scorePickup>(coin);
        spawner.pickUp = new[] { coin };
        spawner.pickUpOdds = new[] { 100f };
        // Odds of 100 for the only prefab and a chance of 100 remove the randomness from this
        // test.
        spawner.chance = 100;
        spawner.numPickups = 2;
        // Two spawn spots at x 10 and 12, both at height 3, only 2 apart.
        foreach (float x in new[] { 10f, 12f }) Level.Add<pickupSpawnLocation>(Level.Obj("Spot", "Untagged", x, 3));
        Engine.Step(dt);
        Engine.Step(dt);
        GameObject spawned = GameObject.Find("Coin(Clone)");
        Assert.True(spawned);
        Assert.Equal(3, spawned.transform.position.y);
        Assert.Single(spawner.spawnPoints); // the second spot is within minDistX (5) of the first: no pickup
        // After its run, the spawner's own count reads 0.
        Assert.Equal(0, spawner.numPickups);
    }

    /// <summary>
    /// An Enemy-tagged, unit-sized target without gravity, so it floats at (x, y) on the bullet's
    /// path; a null corpse prefab leaves no corpse.
    /// </summary>
    static GameObject Crate(float x, float y, GameObject corpse)
    {
        GameObject crate = Level.Obj("Crate", "Enemy", x, y);
        Level.Add<Rigidbody>(crate).useGravity = false;
        Level.Box(crate, 1, 1);
        Level.Add<healthManager>(crate).corpsePrefab = corpse;
        return crate;
    }

    /// <summary>
    /// A Bullet-tagged shot moving +x at 10 units a second without gravity; each test attaches the
    /// projectile component it checks.
    /// </summary>
    static GameObject Shot(float x, float y)
    {
        GameObject shot = Level.Obj("Shot", "Bullet", x, y);
        Level.Add<Rigidbody>(shot).useGravity = false;
        shot.rigidbody.velocity = new Vector3(10, 0, 0);
        Level.Box(shot, 0.3f, 0.3f, true);
        return shot;
    }

    [Fact]
    public void SimpleShotWithoutTypeOrSourceKillsAnEnemyAsPhysicalDamage()
    {
        Play(2);
        GameObject corpse = Engine.Prefab(Level.Obj("CrateCorpse"));
        // Two units apart at 10 units a second, the shot reaches the crate in about 0.2 s, inside
        // the 0.3 s run.
        GameObject crate = Crate(10, 5, corpse);
        GameObject shot = Shot(8, 5);
        Level.Add<projectileSimple>(shot);
        Engine.Run(0.3f);
        Assert.False(crate);
        Assert.False(shot);
        // With no type or source set, the hit still kills the crate and spawns its corpse.
        Assert.True(GameObject.Find("CrateCorpse(Clone)"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ProjectilePhasesThroughPhaseTagsAndHitsUntilItsCountIsUsedUp()
    {
        Play(2);
        // A Pickup-tagged trigger at 9, directly in the shot's path, which phaseTags lets it pass.
        GameObject pass = Level.Obj("Pass", "Pickup", 9, 5);
        Level.Box(pass, 1, 1, true);
        GameObject first = Crate(10, 5, null), second = Crate(12, 5, null), third = Crate(14, 5, null);
        // Set before the next frame, so the crates start at 3 health.
        foreach (GameObject c in new[] { first, second, third }) Get<healthManager>(c).StartingHealth = 3;
        GameObject shot = Shot(8, 5);
        projectileDamage p = Level.Add<projectileDamage>(shot);
        p.includedTags = new[] { "Enemy" };
        p.excludedTags = new[] { "Terrain" };
        p.phaseTags = new[] { "Pickup" };
        // With two hits allowed, the crates at 10 and 12 each lose one point, and the shot is gone
        // before the one at 14.
        p.numHits = 2;
        Engine.Run(1f);
        Assert.False(shot);
        Assert.Equal(2, Get<healthManager>(first).GetHealth());
        Assert.Equal(2, Get<healthManager>(second).GetHealth());
        Assert.Equal(3, Get<healthManager>(third).GetHealth());
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void HeadShotStopsAtItsFirstHitHarmlessThenGoesAfterItsDelay()
    {
        Play(2);
        GameObject crate = Crate(10, 5, null);
        Get<healthManager>(crate).StartingHealth = 3;
        GameObject shot = Shot(8, 5);
        projectileDamageHead head = Level.Add<projectileDamageHead>(shot);
        head.includedTags = new[] { "Enemy" };
        head.dieOnCollision = false;
        head.destroyDelay = 0.5f;
        Engine.Run(0.3f);
        // The first hit takes 3 to 2. The shot then stands still and can no longer harm the
        // player.
        Assert.Equal(2, Get<healthManager>(crate).GetHealth());
        Assert.True(shot && shot.rigidbody.velocity == Vector3.zero && !head.canHarmPlayer);
        Engine.Run(0.5f);
        // After its 0.5 s destroyDelay the shot is gone, and it has dealt no further damage.
        Assert.False(shot);
        Assert.Equal(2, Get<healthManager>(crate).GetHealth());
    }

    [Fact]
    public void TeleportUpShotMovesItsTargetUpAndScaleOnTeleportRestoresItsSize()
    {
        Play(2);
        GameObject crate = Crate(10, 5, null);
        Level.Add<scaleOnTeleport>(crate);
        GameObject shot = Shot(9.4f, 5);
        // The shot stands still 0.6 from the crate's centre, so the crate is taken without the
        // shot moving.
        shot.rigidbody.velocity = Vector3.zero;
        projectileEnemyTeleportUp up = Level.Add<projectileEnemyTeleportUp>(shot);
        up.includedTags = new[] { "Enemy" };
        up.excludedTags = new string[0];
        up.phaseTags = new string[0];
        up.includedTerrainTags = new[] { "Terrain" };
        up.dieOnCollision = false;
        Engine.Run(0.5f);
        // The crate is moved about 15 up, to a height between 19 and 21.
        Assert.InRange(crate.transform.position.y, 19f, 21f);
        Engine.Run(3f);
        // Three seconds later scaleOnTeleport has returned the crate to unit scale.
        Assert.Equal(Vector3.one, crate.transform.localScale);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TeleportUpShotTakingASecondEnemyDuringTheDelayGivesEachBackItsOwnSize()
    {
        Play(2);
        GameObject small = Crate(10, 5, null), big = Crate(5, 5, null);
        // The second crate is twice the size, so each crate's restored scale can be told apart.
        big.transform.localScale = new Vector3(2, 2, 1);
        Level.Add<scaleOnTeleport>(small);
        Level.Add<scaleOnTeleport>(big);
        GameObject shot = Shot(9.4f, 5);
        shot.rigidbody.velocity = Vector3.zero;
        projectileEnemyTeleportUp up = Level.Add<projectileEnemyTeleportUp>(shot);
        up.includedTags = new[] { "Enemy" };
        up.excludedTags = up.phaseTags = up.includedTerrainTags = new string[0];
        up.dieOnCollision = false;
        Engine.Run(0.04f); // the small one is taken
        // Moved to 8.4, the big crate reaches the shot during the delay that follows the small
        // crate's capture.
        big.transform.position = new Vector3(8.4f, 5, 0); // and the big one within its delay
        Engine.Run(3.5f);
        Assert.Equal(Vector3.one, small.transform.localScale);
        // Each crate is restored to its own scale, not to the other's.
        Assert.Equal(new Vector3(2, 2, 1), big.transform.localScale);
        Assert.Empty(Engine.errors);
    }
}
