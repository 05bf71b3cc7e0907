/*
 * Drives the player, ground probe, ladder, fall, wall, cursor, aiming, camera and parallax scripts
 * through the engine's simulated frames and checks the outcome. Each test loads level E1L01
 * through Play, optionally adding objects before the first frame, and lets it settle. It then
 * feeds axes, buttons and the mouse, steps the engine in 0.02 s frames and reads velocities,
 * positions, animation clips and sound flags. Press and FallUntil are shared by the jump tests,
 * and the static glowSeen flag collects the glow across Press calls until a test clears it.
 */
using System.Collections.Generic;
using SmoothMoves;
using UnityEngine;
using Xunit;

public class MovementTests
{
    /// <summary>
    /// Frame length in seconds for every Engine.Step here, so 50 steps cover one second of play.
    /// </summary>
    const float dt = 0.02f;

    // The example's level, woken and settled on the ground; returns the player.
    static GameObject Play(System.Action<GameObject> setup = null)
    {
        // The level is loaded before setup runs, so anything setup adds already exists when
        // Engine.Run advances the first frame.
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        GameObject player = GameObject.FindGameObjectWithTag("Player");
        if (setup != null) setup(player);
        // Two tenths of a second of frames, long enough for the player to drop onto the ground
        // before a test reads anything.
        Engine.Run(0.2f);
        return player;
    }
    /// <summary>
    /// Takes the first BoneAnimation among the player's children; the clip assertions read the
    /// current clip from it.
    /// </summary>
    static BoneAnimation Skeleton(GameObject player) { return (BoneAnimation)player.GetComponentsInChildren(typeof(BoneAnimation))[0]; }
    static T C<T>(GameObject go) where T : Component { return go.GetComponent<T>(); }
    /// <summary>
    /// The object's centre is placed half a unit below top and given a box one unit high, so its
    /// upper face sits exactly at top; for top 3 the centre is at 2.5 and the box spans 2 to 3.
    /// </summary>
    static GameObject Platform(string name, string tag, float x, float top, float w = 4)
    {
        GameObject go = Level.Obj(name, tag, x, top - 0.5f);
        Level.Box(go, w, 1);
        return go;
    }

    [Fact]
    public void RunAcceleratesToMaxVelocityWalksAndSlidesToAStop()
    {
        GameObject p = Play();
        Rigidbody body = p.rigidbody;
        Engine.SetAxis("Horizontal", 1);
        bool step = false;
        // Fifty frames is one second of holding right; the footstep flag is OR-ed each frame so a
        // single playing frame is enough.
        for (int i = 0; i < 50; i++) { Engine.Step(dt); step |= playerSounds.footSound.isPlaying; }
        Assert.InRange(body.velocity.x, 10f, 10.5f);
        Assert.True(p.transform.position.x > 6);
        Assert.Equal("Walk", Skeleton(p).clipName);
        Assert.True(step);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(0.2f);
        // A fifth of a second after letting go the player is still sliding, faster than 7.5 but no
        // faster than full speed.
        Assert.InRange(body.velocity.x, 7.5f, 10f);
        Engine.Run(1.5f);
        // The slide must end at exactly zero, not merely near it.
        Assert.Equal(0, body.velocity.x);
        Assert.StartsWith("Idle", Skeleton(p).clipName);
        Assert.False(playerSounds.footSound.isPlaying);
    }

    [Fact]
    public void JumpRisesWithSoundAndClip()
    {
        GameObject p = Play();
        Engine.SetButton("Jump", true);
        List<string> clips = new List<string>();
        bool sound = false;
        float top = 0;
        // Over 30 frames, or 0.6 s, every clip name is kept and the highest y is tracked, so a
        // Jump clip on any frame passes.
        for (int i = 0; i < 30; i++) { Engine.Step(dt); clips.Add(Skeleton(p).clipName); sound |= playerSounds.jumpSound.isPlaying; top = System.Math.Max(top, p.transform.position.y); }
        Assert.Contains("Jump", clips);
        Assert.True(sound);
        Assert.True(top > 1.5f);
        Engine.SetButton("Jump", false);
        Engine.Run(1.5f);
        // After 1.5 s with the button up the player is back on the ground to within 0.05.
        Assert.InRange(p.transform.position.y, -0.05f, 0.05f);
        // a jump let go before the top still leaves the next jump its sound
        Press(p, 3);
        Engine.Run(1.5f);
        Press(p, 3);
        Assert.True(playerSounds.jumpSound.isPlaying);
    }

    // Holds Jump for the given frames, then releases it; returns how much the upward speed rose meanwhile.
    static bool glowSeen;
    static float Press(GameObject p, int frames)
    {
        float before = p.rigidbody.velocity.y, top = before;
        Engine.SetButton("Jump", true);
        // Tracks the highest upward speed reached while the button is held and ORs in whether a
        // spawned glow exists on any frame.
        for (int i = 0; i < frames; i++) { Engine.Step(dt); top = System.Math.Max(top, p.rigidbody.velocity.y); glowSeen |= GameObject.Find("Glow(Clone)"); }
        Engine.SetButton("Jump", false);
        // One more frame after the release lets the game see the button go up before the next
        // press.
        Engine.Step(dt);
        return top - before;
    }
    /// <summary>
    /// Steps until the upward speed falls to vy or below, for at most 100 frames, so the next press
    /// happens while still rising in the air.
    /// </summary>
    static void FallUntil(GameObject p, float vy) { for (int i = 0; i < 100 && p.rigidbody.velocity.y > vy; i++) Engine.Step(dt); }

    [Fact]
    public void BootsPickupGivesTwoJumpsInTheAirWithTheGlow()
    {
        GameObject glow = null;
        // The boots are placed at x 2 with a trigger box, and the glow prefab is handed to the
        // Jump component before the level wakes.
        GameObject p = Play(player =>
        {
            GameObject boots = Level.Obj("Boots", "Pickup", 2, 1);
            Level.Box(boots, 1, 1, true);
            bootsPickup b = Level.Add<bootsPickup>(boots);
            b.particlePrefab = C<gameController>(GameObject.Find("gameController")).textParticlePrefab;
            // A zero pickup delay lets the boots be collected as soon as the player touches them.
            b.pickupDelay = 0;
            glow = Engine.Prefab(Level.Obj("Glow"));
            C<Jump>(player).doubleJumpParticleGlowPrefab = glow;
        });
        // without the boots a press in the air does nothing
        Press(p, 12);
        FallUntil(p, 3);
        // A rise of exactly 0 shows the air press changed nothing.
        Assert.Equal(0, Press(p, 4));
        Engine.Run(2f);
        // Walking right for 0.3 s carries the player over x 2, where the boots lie; the following
        // second lets the pickup finish.
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(0.3f);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(1f);
        Assert.False(GameObject.Find("Boots"));
        Assert.True(C<Jump>(p).canDoubleJump);
        Press(p, 12);
        // Cleared here so that only glows from the double jumps below count.
        glowSeen = false;
        List<float> rises = new List<float>();
        // Three air presses, each made once the rise has slowed to 3; two extra jumps are
        // expected, so the third must add nothing.
        for (int n = 0; n < 3; n++) { FallUntil(p, 3); rises.Add(Press(p, 4)); }
        Assert.True(rises[0] > 1 && rises[1] > 1);
        Assert.Equal(0, rises[2]);
        Assert.True(glowSeen);
    }

    [Fact]
    public void GroundProbeLandsPlaysTheLandSoundAndClearsTeleUp()
    {
        GameObject p = Play();
        onGround ground = C<onGround>(p);
        // Placing the player 8 units up with teleUp set makes a fall long enough to check the
        // probe in mid-air.
        p.transform.position = new Vector3(0, 8, 0);
        onGround.teleUp = true;
        // After 0.6 s the player is still falling, so the probe reports no ground and teleUp
        // survives.
        Engine.Run(0.6f);
        Assert.False(ground.hi);
        Assert.True(onGround.teleUp);
        Assert.False(playerSounds.landSound.isPlaying);
        Engine.Run(1f);
        Assert.True(ground.hi);
        Assert.True(playerSounds.landSound.isPlaying);
        Assert.False(onGround.teleUp);
    }

    [Fact]
    public void GroundProbePlaysTheLandSoundOnceAndLetsGoOverEmptySpace()
    {
        GameObject p = Play();
        onGround ground = C<onGround>(p);
        // Having already settled on the ground, the player does not land again here, so no land
        // sound plays.
        Engine.Run(0.6f);
        Assert.True(ground.hi);
        Assert.False(playerSounds.landSound.isPlaying);
        // past the ground's right end nothing lies below
        p.transform.position = new Vector3(70, 0, 0);
        // Two frames let physics and the probe catch up with the move.
        Engine.Step(dt); Engine.Step(dt);
        Assert.False(ground.hi);
    }

    [Fact]
    public void GroundProbeIgnoresExcludedTagsAndGroundOtherThanTerrainWhenLimited()
    {
        // A Crate-tagged platform whose top is at y 3, centred at x 40, four units wide.
        GameObject p = Play(player => Platform("Crate", "Crate", 40, 3));
        onGround ground = C<onGround>(p);
        // up in the air over open ground first, then down onto the crate
        System.Func<bool> standOnCrate = () =>
        {
            // Lifting the player first over open ground at x 30 makes the probe lose contact, so
            // each call starts from the air.
            p.transform.position = new Vector3(30, 5, 0);
            Engine.Step(dt); Engine.Step(dt);
            p.transform.position = new Vector3(40, 3.5f, 0);
            Engine.Run(0.5f);
            return ground.hi;
        };
        Assert.True(standOnCrate());
        ground.ExcludedTags = new[] { "Crate" };
        // With Crate among the excluded tags the probe no longer counts the crate as ground.
        Assert.False(standOnCrate());
        ground.ExcludedTags = new string[0];
        ground.limitTerrain = true;
        // With limitTerrain set, the crate is not Terrain-tagged and is ignored as well.
        Assert.False(standOnCrate());
        // Although the probe rejects it, the player's body still rests on the crate top at y 3.
        Assert.InRange(p.transform.position.y, 2.9f, 3.1f);
    }

    [Fact]
    public void PlayerSingletonDestroysASecondPlayer()
    {
        playerSingleton.initialized = false; // statics outlive a scene, as in the engine
        GameObject p = Play(player =>
        {
            Level.Add<playerSingleton>(player);
            Level.Add<playerSingleton>(Level.Obj("SecondPlayer"));
        });
        // A destroyed Unity object converts to false, so this confirms the first player survived.
        Assert.True(p);
        Assert.False(GameObject.Find("SecondPlayer"));
    }

    [Fact]
    public void LadderHoldsThePlayerWithoutGravityAndClimbsWithVertical()
    {
        GameObject p = Play(player =>
        {
            // The ladder's trigger, centred at y 4 and 8 high, spans y 0 to 8 and so encloses the
            // player standing at 0.
            GameObject ladder = Level.Obj("Ladder", "Untagged", 0, 4);
            Level.Box(ladder, 1, 8, true);
            Level.Add<isLadder>(ladder);
        });
        Assert.True(C<onLadder>(p).hj);
        Engine.SetAxis("Vertical", 1);
        Engine.Run(0.5f);
        // Half a second of holding up lifts the player to between 2.3 and 2.6.
        Assert.InRange(p.transform.position.y, 2.3f, 2.6f);
        Engine.SetAxis("Vertical", 0);
        Engine.Step(dt);
        float y = p.transform.position.y;
        Engine.Run(0.5f);
        // With no vertical input the player stays within 0.01 of where it was, so gravity is not
        // acting on the ladder.
        Assert.InRange(p.transform.position.y, y - 0.01f, y + 0.01f);
        Engine.SetAxis("Vertical", -1);
        Engine.Run(1f);
        Assert.True(p.transform.position.y < 0.5f);
    }

    [Fact]
    public void FallOfTenFromAboveZeroToBelowDealsTwoAndFallingCapsTheSpeed()
    {
        GameObject p = Play(player =>
        {
            // The pit's top is at y -5 at x 70, so a drop from y 5 falls ten units.
            Platform("Pit", "Terrain", 70, -5);
            Level.Add<fallDamage>(player);
            Level.Add<Falling>(player);
        });
        p.transform.position = new Vector3(70, 5, 0);
        healthManager health = C<healthManager>(p);
        health.CurrentHealth = 3;
        float slowest = 0;
        // 150 frames are three seconds; slowest keeps the most negative vertical speed seen.
        for (int i = 0; i < 150; i++) { Engine.Step(dt); slowest = System.Math.Min(slowest, p.rigidbody.velocity.y); }
        Assert.InRange(p.transform.position.y, -5.1f, -4.9f);
        // Health goes from 3 to 1, so the fall deals 2.
        Assert.Equal(1, health.CurrentHealth);
        // capped at 9.8 before each physics step, which then adds one step of gravity
        Assert.InRange(slowest, -9.8f - 9.81f * dt - 0.001f, -9.7f);
    }

    [Fact]
    public void WallCollisionPushesThePlayerOffTheWallWithTheWallSlideClip()
    {
        GameObject p = Play(player =>
        {
            GameObject wall = Level.Obj("Wall", "Wall", 4, 3);
            Level.Box(wall, 1, 6);
            // The probe is a child of the player at its origin, with a trigger box 1.6 by 1.8.
            GameObject probe = Level.Obj("WallProbe", "Untagged", 0, 0, player);
            Level.Box(probe, 1.6f, 1.8f, true, 1);
            wallCollision w = Level.Add<wallCollision>(probe);
            w.player = player; w.includedTags = new[] { "Wall" }; w.wallSlideForce = 5; w.wallslideAnim = "Jump";
        });
        Engine.SetAxis("Horizontal", 1);
        bool pushed = false;
        // Stops on the first frame the horizontal speed turns negative, which is when the wall
        // first pushes back.
        for (int i = 0; i < 40 && !pushed; i++) { Engine.Step(dt); pushed = p.rigidbody.velocity.x < 0; }
        Assert.True(pushed);
        // On that frame the speed is -0.5 to three decimals, with wallSlideForce set to 5.
        Assert.Equal(-0.5f, p.rigidbody.velocity.x, 3);
        Assert.Equal("Jump", Skeleton(p).clipName);
    }

    // The camera with its zoom and its four screen-edge markers as children, as a scene wires them.
    static void Markers(GameObject cam)
    {
        // Each marker is created at the camera's origin as its child; revCamera moves them
        // afterwards.
        revCamera rc = C<revCamera>(cam);
        rc.cam = C<Camera>(cam);
        rc.screenLeftObj = Level.Obj("ScreenLeft", "Untagged", 0, 0, cam);
        rc.screenRightObj = Level.Obj("ScreenRight", "Untagged", 0, 0, cam);
        rc.screenTopObj = Level.Obj("ScreenTop", "Untagged", 0, 0, cam);
        rc.screenBottomObj = Level.Obj("ScreenBottom", "Untagged", 0, 0, cam);
    }
    /// <summary>
    /// Finds the named object and returns its world x.
    /// </summary>
    static float X(string name) { return GameObject.Find(name).transform.position.x; }

    [Fact]
    public void LeftColliderKeepsItsBlockerAtTheScreensLeftEdge()
    {
        GameObject p = Play(player =>
        {
            Markers(Camera.main.gameObject);
            // The level already holds an object named LeftCollider; the component is added to it
            // and pointed at the ScreenLeft marker.
            Level.Add<leftCollider>(GameObject.Find("LeftCollider")).screenLeft = GameObject.Find("ScreenLeft");
        });
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(2f);
        Assert.True(X("ScreenLeft") > 0);
        // The blocker stays six units left of the screen's left marker, at the same height.
        Assert.Equal(X("ScreenLeft") - 6, X("LeftCollider"), 3);
        Assert.Equal(GameObject.Find("ScreenLeft").transform.position.y, GameObject.Find("LeftCollider").transform.position.y, 3);
    }

    [Fact]
    public void CursorFollowsTheMouseOrMovesItWithTheGamepad()
    {
        Play();
        Engine.SetMouse(new Vector3(512, 384, 0));
        Engine.Step(dt);
        GameObject cursor = GameObject.Find("Cursor");
        Vector3 cam = Camera.main.transform.position;
        // The mouse at 512, 384 maps onto the camera's own x and y, with z dropped to 0.
        Assert.Equal(new Vector3(cam.x, cam.y, 0), cursor.transform.position);
        Engine.SetAxis("Joy Mouse X", -0.1f);
        Engine.SetAxis("Joy Mouse Y", 0.2f);
        Engine.Step(dt);
        // deflection x threshold (0.1 across, 0.15 up) x 100 pixels a frame
        Assert.Equal(new Vector3(511, 387, 0), Input.mousePosition);
        // the cursor takes the mouse before the pad moves it on
        Vector3 seen = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        Engine.Step(dt);
        Assert.Equal(new Vector3(seen.x, seen.y, 0), cursor.transform.position);
        Engine.SetAxis("Joy Mouse X", 0);
        Engine.SetAxis("Joy Mouse Y", 0);
        Engine.Step(dt);
        Vector3 mouse = Input.mousePosition;
        // With the gamepad switched off, stick deflection no longer moves the mouse position.
        GameData.Get().settings.input.useGamepad = false;
        Engine.SetAxis("Joy Mouse X", 0.5f);
        Engine.Step(dt);
        Assert.Equal(mouse, Input.mousePosition);
        // turned off while the stick is held over, the pad stops moving the cursor
        GameData.Get().settings.input.useGamepad = true;
        Engine.Step(dt);
        GameData.Get().settings.input.useGamepad = false;
        Engine.Step(dt);
        mouse = Input.mousePosition;
        Engine.Step(dt);
        Assert.Equal(mouse, Input.mousePosition);
    }

    [Fact]
    public void AimAtMouseTurnsTheArmTowardTheCursorWithinTheWeaponsLimits()
    {
        GameObject p = Play();
        AimAtMouse aim = C<AimAtMouse>(p);
        // the laser (picked up at 11) is a weapon that aims
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1.5f);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(1.5f);
        Assert.Equal(firemodes.laser, C<fireProjectile>(p).firemode);
        // Places the aim point 4 units from the arm joint at the given angle, steps twice, and
        // returns the joint's local z angle folded into -180 to 180, so 330 comes back as -30.
        System.Func<float, float> aimAt = deg =>
        {
            Vector3 arm = aim.rotatorJoint1.position;
            Program.AimAt(arm + new Vector3(Mathf.Cos(deg * Mathf.Deg2Rad), Mathf.Sin(deg * Mathf.Deg2Rad), 0) * 4);
            Engine.Step(dt); Engine.Step(dt);
            float z = aim.rotatorJoint1.localEulerAngles.z;
            return z > 180 ? z - 360 : z;
        };
        // 30 degrees lies inside the limits; 80 is clamped to 45 and -70 to -45.
        Assert.Equal(30, aimAt(30), 1);
        Assert.Equal(45, aimAt(80), 1);
        Assert.Equal(-45, aimAt(-70), 1);
        Engine.SetAxis("Horizontal", -1);
        Engine.Step(dt); Engine.Step(dt);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(0.5f);
        Assert.Equal(1, aim.dir);
        // After walking left, 150 degrees reads as 30 and 100 reads as 80, which is then clamped
        // to 45.
        Assert.Equal(30, aimAt(150), 1);
        Assert.Equal(45, aimAt(100), 1);
        // Both joints end with the same rotation.
        Assert.Equal(aim.rotatorJoint1.localEulerAngles, aim.rotatorJoint2.localEulerAngles);
    }

    [Fact]
    public void RevCameraFollowsThePlayerInsideTheLevelZoomsAndMovesItsMarkers()
    {
        GameObject p = Play(player =>
        {
            Markers(Camera.main.gameObject);
            GameObject zone = Level.Obj("ZoomZone", "Trigger", 5, 1);
            Level.Box(zone, 1, 3, true);
            triggerCameraZoom z = Level.Add<triggerCameraZoom>(zone);
            // Only Player-tagged objects trigger the zoom zone at x 5, and entering it asks for
            // zoom 150.
            z.validTags = new[] { "Player" }; z.desiredZoom = 150;
            // An object at x 59 used below as something outside the camera's view.
            Level.Obj("FarAway", "Untagged", 59, 0);
        });
        GameObject cam = Camera.main.gameObject;
        revCamera rc = C<revCamera>(cam);
        // the player at 0 is near the level's left edge (-10): the camera stops half a screen inside it
        Assert.Equal(new Vector3(3.5f, 4, -10), cam.transform.position);
        // The markers are 27 apart at the start, half a screen of 13.5 either side of the camera:
        // 3.5 - 13.5 = -10 and 3.5 + 13.5 = 17.
        Assert.Equal(-10, X("ScreenLeft"), 3);
        Assert.Equal(17, X("ScreenRight"), 3);
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1f);
        Assert.True(rc.zoom > 100);
        Engine.Run(1.5f);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(0.5f);
        Assert.Equal(150, rc.zoom);
        // Zoom 150 gives an orthographic size of 10 / 1.5, about 6.667.
        Assert.Equal(10 / 1.5f, C<Camera>(cam).orthographicSize, 3);
        Assert.Equal(p.transform.position.x, cam.transform.position.x, 3);
        // At zoom 150 the markers sit 9 either side of the camera, which is 13.5 divided by 1.5.
        Assert.Equal(cam.transform.position.x - 9, X("ScreenLeft"), 3);
        Assert.Equal(cam.transform.position.x + 9, X("ScreenRight"), 3);
        Assert.True(rc.IsOnscreen(p));
        Assert.False(rc.IsOnscreen(GameObject.Find("FarAway")));
        rc.StartZoom(500);
        Engine.Run(2f);
        // Asking for zoom 500 ends at 200.
        Assert.Equal(200, rc.zoom);
    }

    [Fact]
    public void RevCameraAddsTheHintOnceAndClosesAVerticalGap()
    {
        Play(player =>
        {
            revCamera c = C<revCamera>(Camera.main.gameObject);
            // the player at 0 is not right of the camera (at 0), so ratcheting keeps its aim at 0
            c.canRatchet = true;
            c.useHints = true;
            c.hintOffset = new Vector2(1, 0);
            c.minDistY = 1;
        });
        // the hint added once; half a screen above the bottom (4) from a start at y 2
        Assert.Equal(new Vector3(1, 4, -10), Camera.main.transform.position);
    }

    [Fact]
    public void RevCameraRatchetsAndFollowsTheScout()
    {
        GameObject scout = null;
        GameObject p = Play(player =>
        {
            C<revCamera>(Camera.main.gameObject).canRatchet = true;
            scout = Level.Obj("Scout", "Untagged", 30, 5);
        });
        GameObject cam = Camera.main.gameObject;
        revCamera rc = C<revCamera>(cam);
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1f);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(1.5f);
        // After walking right and stopping, the camera has caught up with the player.
        float ahead = cam.transform.position.x;
        Assert.Equal(p.transform.position.x, ahead, 3);
        Engine.SetAxis("Horizontal", -1);
        Engine.Run(1f);
        Engine.SetAxis("Horizontal", 0);
        Assert.True(p.transform.position.x < ahead - 2);
        // Walking back left more than 2 units leaves the camera where it was, so ratcheting keeps
        // it from moving left.
        Assert.Equal(ahead, cam.transform.position.x, 3);
        rc.EnableFollowScout(scout);
        Assert.True(gameController.inputStop);
        Engine.Step(dt);
        // One frame is enough for the camera to reach the scout's x of 30.
        Assert.Equal(30, cam.transform.position.x, 3);
        rc.DisableFollowScout();
        Assert.False(gameController.inputStop);
        Engine.Step(dt); // back on the player, then ratcheting again
        float back = cam.transform.position.x;
        // After the scout is let go, one frame puts the camera back on the player's x.
        Assert.Equal(p.transform.position.x, back, 3);
        Engine.SetAxis("Horizontal", -1);
        Engine.Run(0.5f);
        Assert.True(p.transform.position.x < back - 1);
        Assert.Equal(back, cam.transform.position.x, 3);
    }

    [Fact]
    public void SmbCameraRatchetsAndAttachToCameraKeepsItsOffset()
    {
        GameObject p = Play(player =>
        {
            GameObject smb = Level.Obj("SmbCam", "Untagged", 0, 0);
            Level.Add<Camera>(smb);
            Level.Add<smbCamera>(smb).target = player;
            Level.Add<attachToCamera>(Level.Obj("Sky", "Untagged", 2, 1));
        });
        Transform smbCam = GameObject.Find("SmbCam").transform;
        // The smbCamera starts at y 2, whatever its own start position at 0.
        Assert.Equal(2, smbCam.position.y, 3);
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(1f);
        Engine.SetAxis("Horizontal", 0);
        Engine.Run(1.5f);
        Assert.Equal(p.transform.position.x, smbCam.position.x, 3);
        float ahead = smbCam.position.x;
        Engine.SetAxis("Horizontal", -1);
        Engine.Run(1f);
        Assert.True(p.transform.position.x < ahead - 2);
        Assert.Equal(ahead, smbCam.position.x, 3);
        Vector3 main = Camera.main.transform.position;
        // The Sky object keeps its starting offset of (2, 1) from the main camera.
        Assert.Equal(main + new Vector3(2, 1, 0), GameObject.Find("Sky").transform.position);
    }

    [Fact]
    public void ParallaxLayersFollowTheCamera()
    {
        Play(player =>
        {
            Level.Add<parallax>(Level.Obj("Backdrop"));
            Level.Add<plxCamController>(Level.Obj("Layer", "Untagged", 0, 1)).speed = 0.5f;
            GameObject tile = Level.Obj("Tile");
            tile.transform.localScale = new Vector3(4, 1, 1);
            plxChaseCam chase = Level.Add<plxChaseCam>(tile);
            chase.target = Camera.main.gameObject;
            chase.pos = -1;
            Level.Add<plxFollowObject>(Level.Obj("Follower", "Untagged", 5, 5));
        });
        // the layer's zero is where the camera stood when the scene woke (0, before it took the player)
        Vector3 start = Vector3.zero;
        Engine.SetAxis("Horizontal", 1);
        Engine.Run(2f);
        Vector3 cam = Camera.main.transform.position;
        Assert.True(cam.x > start.x + 12);
        Transform back = GameObject.Find("Backdrop").transform;
        // The backdrop tracks the camera's x, sits 5 above it at z 0, and turns about y by the
        // camera's x modulo 360.
        Assert.Equal(new Vector3(cam.x, cam.y + 5, 0), back.position);
        Assert.Equal(cam.x % 360, back.localEulerAngles.y, 2);
        // The layer moves half as far as the camera, since its speed is 0.5.
        Assert.Equal((cam.x - start.x) * 0.5f, X("Layer"), 3);
        float tile = X("Tile");
        Assert.InRange(tile, cam.x - 6, cam.x + 6);
        // The tile stays within 6 of the camera, and tile x plus 4 is a multiple of 12.
        Assert.Equal(0, (tile + 4) % 12, 3);
        GameObject follower = GameObject.Find("Follower");
        Assert.Equal(GameObject.FindGameObjectWithTag("Player").transform, follower.transform.parent);
        // The follower is parented to the player and is recorded by the gameController as
        // plxFollowPlayer.
        Assert.Equal(follower, C<gameController>(GameObject.Find("gameController")).plxFollowPlayer);
    }
}
