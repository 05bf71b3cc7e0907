/*
 * Drives the level's interactive and ambient pieces through the test engine loop. Each test builds
 * its objects in code with the Level helpers, steps or runs simulated time, then checks sprites,
 * positions, lights, sounds, messages and counters. Levers and pressure plates send SwitchOn and
 * SwitchOff to receivers such as doors and gates. Further tests cover the receivers, platforms,
 * traps, teleports, lights, weather, ambience and effects on their own. Tests that need the
 * player, its controller or the stats start level E1L01, while the rest only reset the engine on
 * the same folder. Every test ends by checking that the engine recorded no errors.
 */
using System;
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class WorldTests
{
    /// <summary>
    /// Length in seconds of each single Engine.Step in these tests.
    /// </summary>
    const float Dt = 0.02f;

    /// <summary>
    /// Starts E1L01 and takes one step so the level's objects have woken before its gameController
    /// is returned; tests add their own pieces after this.
    /// </summary>
    static gameController StartLevel()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        Engine.Step(Dt);
        return gameController.Get();
    }

    /// <summary>
    /// Moves the player on the z=0 plane; y defaults to 0, and most callers only set x.
    /// </summary>
    static void PlayerTo(float x, float y = 0) { Player().transform.position = new Vector3(x, y, 0); }
    /// <summary>
    /// Makes a child object at the parent's origin with a tk2dSprite, for use as a switch's on or
    /// off visual.
    /// </summary>
    static GameObject Sprite(string name, GameObject parent) { GameObject go = Level.Obj(name, "Untagged", 0, 0, parent); Level.Add<tk2dSprite>(go); return go; }
    /// <summary>
    /// Registers a fresh scene object as a prefab template; the tests find its clones under the
    /// name plus "(Clone)".
    /// </summary>
    static GameObject Prefab(string name) { return Engine.Prefab(Level.Obj(name)); }
    /// <summary>
    /// Builds a 2×1 trigger plate at x that only counts objects tagged Crate and messages a new
    /// Gate object. It returns the Gate's BaseSwitchEntity so tests can read its switched flag, and
    /// offMessage lets a test blank the off message.
    /// </summary>
    static BaseSwitchEntity Plate(float x, string offMessage = "SwitchOff")
    {
        GameObject plate = Level.Obj("Plate", "Trigger", x, 0.5f);
        Level.Box(plate, 2, 1, true);
        switchPressure sw = Level.Add<switchPressure>(plate);
        sw.spriteOn = Sprite("On", plate);
        sw.spriteOff = Sprite("Off", plate);
        sw.includedTags = new[] { "Crate" };
        sw.offMessage = offMessage;
        sw.messageTargets = new[] { Level.Obj("Gate") };
        return Level.Add<BaseSwitchEntity>(sw.messageTargets[0]);
    }
    /// <summary>
    /// Makes a 1×1 Crate-tagged rigidbody at height 1. Put at a plate's x it lies on that plate; at
    /// x=8 it is clear of a 2-wide plate at x=4.
    /// </summary>
    static GameObject Crate(float x) { GameObject crate = Level.Obj("Crate", "Crate", x, 1); Level.Add<Rigidbody>(crate); Level.Box(crate, 1, 1); return crate; }

    [Fact]
    public void LeverTogglesItsSpritesTextSoundAndTheDoorItCommands()
    {
        gameController gc = StartLevel();
        GameObject lever = Level.Obj("Lever", "Trigger", 4, 1);
        Level.Box(lever, 1, 2, true);
        GameObject on = Sprite("On", lever), off = Sprite("Off", lever);
        GameObject door = Level.Obj("Door", "Untagged", 6, 3);
        Level.Add<Door>(door);
        switchInteract sw = Level.Add<switchInteract>(lever);
        sw.spriteOn = on;
        sw.spriteOff = off;
        sw.messageTargets = new[] { door };
        sw.textParticlePrefab = gc.textParticlePrefab;
        sw.flipOnSoundClip = new AudioClip("clunk", 1);
        // One step lets the switch settle in its off state, with the off sprite shown and the on
        // sprite hidden.
        Engine.Step(Dt);
        Assert.True(off.activeSelf);
        Assert.False(on.activeSelf);

        // Standing inside the lever's 1×2 trigger shows the controller's interact circle, and
        // Interact flips the lever only then.
        PlayerTo(4);
        Engine.Step(Dt);
        Assert.True(gc.circle.activeSelf);
        Press("Interact");
        Assert.True(on.activeSelf);
        Assert.False(off.activeSelf);
        // Flipping on tints the on sprite green, spawns a text particle reading "on", plays the
        // flip clip on an AudioSource on the lever and adds one to the switchFlips stat.
        Assert.Equal(Color.green, on.GetComponent<tk2dSprite>().color);
        Assert.Equal("on", GameObject.Find("TextParticle(Clone)").GetComponent<tk2dTextMesh>().text);
        Assert.True(lever.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, achievementSys.Get().stats.switchFlips);
        // The door starts at y=3. SwitchOn lowers it to 0.5 within 0.2 s, and the next flip raises
        // it back to 3.
        Engine.Run(0.2f);
        Assert.Equal(0.5f, door.transform.position.y, 3);

        Press("Interact");
        Assert.True(off.activeSelf);
        Assert.Equal("off", GameObject.Find("TextParticle(Clone)").GetComponent<tk2dTextMesh>().text);
        Engine.Run(0.2f);
        Assert.Equal(3, door.transform.position.y, 3);

        // At x=10 the player is outside the trigger, so the circle hides and Interact changes
        // nothing: the lever stays off and the flip count stays at 2.
        PlayerTo(10);
        Engine.Step(Dt);
        Assert.False(gc.circle.activeSelf);
        Press("Interact");
        Assert.True(off.activeSelf);
        Assert.Equal(2, achievementSys.Get().stats.switchFlips);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PressurePlateIsOnWhileATaggedObjectLiesOnItReversedWhenAsked()
    {
        // Runs the same scenario without and with reversePhysics. Reversing swaps which state
        // counts as on, so each expectation is written in terms of reverse.
        foreach (bool reverse in new[] { false, true })
        {
            StartLevel();
            BaseSwitchEntity gate = Plate(4);
            switchPressure sw = GameObject.Find("Plate").GetComponent<switchPressure>();
            GameObject on = sw.spriteOn;
            sw.reversePhysics = reverse;
            GameObject crate = Crate(8);
            // With the crate at x=8, off the plate, the plate reads empty: the on sprite and the
            // gate both equal reverse, which is false normally and true when reversed.
            Engine.Run(0.1f);
            Assert.Equal(reverse, on.activeSelf);
            Assert.Equal(reverse, gate.switched);

            // Moving the crate onto the plate flips both the sprite and the gate within 0.1 s, and
            // moving it back to x=8 restores them.
            crate.transform.position = new Vector3(4, 1, 0);
            Engine.Run(0.1f);
            Assert.Equal(!reverse, on.activeSelf);
            Assert.Equal(!reverse, gate.switched);

            crate.transform.position = new Vector3(8, 1, 0);
            Engine.Run(0.1f);
            Assert.Equal(reverse, on.activeSelf);
            Assert.Equal(reverse, gate.switched);
        }
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SwitchesWithoutAnOffMessageStillSendTheirOnMessage()
    {
        StartLevel();
        GameObject lever = Level.Obj("Lever", "Trigger", 4, 1);
        Level.Box(lever, 1, 2, true);
        switchInteract sw = Level.Add<switchInteract>(lever);
        sw.spriteOn = Sprite("On", lever);
        sw.spriteOff = Sprite("Off", lever);
        // An empty off message here and on the plate below; the on message must still reach each
        // target.
        sw.offMessage = "";
        BaseSwitchEntity gate = Level.Add<BaseSwitchEntity>(Level.Obj("Gate"));
        sw.messageTargets = new[] { gate.gameObject };
        BaseSwitchEntity plateGate = Plate(10, "");
        // Both gates are forced off first, so the asserts show that a SwitchOn arrived rather than
        // an initial state.
        gate.switched = plateGate.switched = false;
        Crate(10);
        PlayerTo(4);
        Engine.Step(Dt);
        Press("Interact");
        Assert.True(gate.switched);
        Assert.True(plateGate.switched);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EachPressurePlateCountsOnlyWhatLiesOnIt()
    {
        StartLevel();
        // Two plates, each with its own gate. A crate on the first only must switch only the
        // first, so plate state is not shared between instances.
        BaseSwitchEntity p = Plate(4), q = Plate(10);
        Crate(4);
        Engine.Run(0.1f);
        Assert.True(p.switched);
        Assert.False(q.switched);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void SwitchReceiversFollowTheSwitchMessages()
    {
        // Only an engine reset with no level is done, since none of these receivers needs the
        // player.
        Engine.Reset(EngineLoopTests.Folder());
        BaseSwitchEntity inverted = Level.Add<BaseSwitchEntity>(Level.Obj("Inverted"));
        // switchDisablesEntity inverts this receiver: SwitchOff sets switched true and SwitchOn
        // clears it.
        inverted.switchDisablesEntity = true;
        Door driven = Level.Add<Door>(Level.Obj("Driven"));
        BehaviorToggleSwitchEntity toggle = Level.Add<BehaviorToggleSwitchEntity>(Level.Obj("Toggle"));
        toggle.behavior = driven;
        ObjectHiderSwitchEntity hider = Level.Add<ObjectHiderSwitchEntity>(Level.Obj("Hider"));
        hider.target = Level.Obj("Hidden");
        SwitchMainControlSwitchEntity swap = Level.Add<SwitchMainControlSwitchEntity>(Level.Obj("Swap"));
        swap.enabledObject = Level.Obj("Open");
        swap.disabledObject = Level.Obj("Shut");
        GameObject door = Level.Obj("Door", "Untagged", 0, 3);
        Level.Add<Door>(door);
        GameObject platform = Level.Obj("Platform", "Untagged", 0, 10);
        Level.Add<Rigidbody>(platform).useGravity = false;
        Level.Add<platformMovement>(platform);
        // Each message goes to all six objects, so one broadcast checks every receiver type
        // together.
        GameObject[] all = { inverted.gameObject, toggle.gameObject, hider.gameObject, swap.gameObject, door, platform };
        Engine.Step(Dt);

        foreach (GameObject go in all) Engine.Send(go, "SwitchOff");
        Engine.Run(0.2f);
        Assert.True(inverted.switched);
        Assert.False(driven.enabled);
        Assert.False(hider.target.activeSelf);
        Assert.False(swap.enabledObject.activeSelf);
        Assert.True(swap.disabledObject.activeSelf);
        // SwitchOff leaves the door at its starting y=3; SwitchOn lowers it to 0.5 within 0.5 s.
        Assert.Equal(3, door.transform.position.y, 3);

        foreach (GameObject go in all) Engine.Send(go, "SwitchOn");
        Engine.Run(0.5f);
        Assert.False(inverted.switched);
        Assert.True(driven.enabled);
        Assert.True(hider.target.activeSelf);
        Assert.True(swap.enabledObject.activeSelf);
        Assert.False(swap.disabledObject.activeSelf);
        Assert.Equal(0.5f, door.transform.position.y, 3);
        // The platform moves only while on. After 0.5 s on it has gone about 0.5 along x, and
        // after 3 s off it is back within 0.01 of x=0.
        Assert.InRange(platform.transform.position.x, 0.4f, 0.6f);

        foreach (GameObject go in all) Engine.Send(go, "SwitchOff");
        Engine.Run(3f);
        Assert.True(inverted.switched);
        Assert.Equal(3, door.transform.position.y, 3);
        Assert.InRange(platform.transform.position.x, 0, 0.01f);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PlatformsMoveByModeReverseOnTheirDelayAndATimedOneFallsUnderThePlayer()
    {
        StartLevel();
        // Seven platforms 10 apart at height 20: one for each mode, then two more horizontal ones
        // with a 0.25 s twoWayDelay, the last of them with ySpeed 0.
        movement[] modes = { movement.none, movement.horizontal, movement.vertical, movement.diagonal1, movement.diagonal2, movement.horizontal, movement.horizontal };
        // Expected offset after 0.5 s is 0.5 on each moving axis, with diagonal2 heading left. The
        // delayed platforms turn at 0.25 s and are back at their start by 0.5 s.
        Vector3[] moved = { Vector3.zero, new Vector3(0.5f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0), Vector3.zero, Vector3.zero };
        GameObject[] platforms = new GameObject[modes.Length];
        for (int i = 0; i < modes.Length; i++)
        {
            platforms[i] = Level.Obj("Platform" + i, "Untagged", 10 * i, 20);
            Level.Add<Rigidbody>(platforms[i]).useGravity = false;
            platformMovement p = Level.Add<platformMovement>(platforms[i]);
            p.movementMode = modes[i];
            if (i >= 5) p.twoWayDelay = 0.25f;
            // Zero ySpeed on the last horizontal platform; it must still end back at its start
            // like the one before it.
            if (i == 6) p.ySpeed = 0;
        }
        // A 2×1 timed platform at y=3, with the player placed just above it at y=3.6; it must hold
        // still for its 0.5 s lifetime.
        GameObject falling = Level.Obj("Falling", "Untagged", 4, 3);
        Level.Add<Rigidbody>(falling).useGravity = false;
        Level.Box(falling, 2, 1);
        Level.Add<timePlatform>(falling).lifeTime = 0.5f;
        PlayerTo(4, 3.6f);
        Engine.Run(0.5f);
        // Each platform must lie within 0.06 of its start plus its expected offset; the failure
        // message names the mode and the position.
        for (int i = 0; i < modes.Length; i++)
            Assert.True(Vector3.Distance(new Vector3(10 * i, 20, 0) + moved[i], platforms[i].transform.position) < 0.06f, "mode " + i + " at " + platforms[i].transform.position);
        Assert.Equal(3, falling.transform.position.y, 2);

        // Once its lifetime is over with the player on it, the platform has gravity on and has
        // dropped below y=2.5 by the 1 s mark.
        Engine.Run(0.5f);
        Assert.True(falling.GetComponent<Rigidbody>().useGravity);
        Assert.True(falling.transform.position.y < 2.5f);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TrapsWarnFireAndResetAndAPulseComesAndGoes()
    {
        Engine.Reset(EngineLoopTests.Folder());
        GameObject trap = Level.Obj("Trap");
        GameObject pulse = Level.Obj("Pulse", "Untagged", 0, 0, trap);
        pulseTrap t = Level.Add<pulseTrap>(trap);
        t.pulseObject = pulse;
        t.warnSoundClip = new AudioClip("warn", 2);
        t.pulseSoundClip = new AudioClip("zap", 2);
        t.warnParticlePrefab = Prefab("Sparks");
        GameObject spawner = Level.Obj("Spawner");
        timePulse tp = Level.Add<timePulse>(spawner);
        tp.pulsePrefab = Prefab("Burst");
        tp.pulsePos = spawner;
        // The spawner makes a Burst every 0.5 s that lasts 0.3 s and plays its puff clip.
        tp.pulseRate = 0.5f;
        tp.pulseDuration = 0.3f;
        Level.Add<AudioSource>(spawner).clip = new AudioClip("puff", 1);
        Engine.Step(Dt);
        Assert.False(pulse.activeSelf);

        // Elapsed times are 0.62 s here and 0.82 s after the next run: first a burst exists and
        // puffs, then it is gone and the trap shows its Sparks warning with the warn sound.
        Engine.Run(0.6f);
        Component[] sounds = trap.GetComponentsInChildren(typeof(AudioSource));
        // Relies on the warn AudioSource being found before the zap one among the trap's children.
        AudioSource warn = (AudioSource)sounds[0], zap = (AudioSource)sounds[1];
        Assert.True(GameObject.Find("Burst(Clone)"));
        Assert.True(spawner.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.2f);
        Assert.True(GameObject.Find("Sparks(Clone)"));
        Assert.True(warn.isPlaying);
        Assert.False(GameObject.Find("Burst(Clone)"));

        // By 1.32 s the trap has fired: trapEnabled, pulse shown, zap playing and warn stopped. By
        // 2.12 s it has reset, with no pulse, no sound and no sparks.
        Engine.Run(0.5f);
        Assert.True(t.trapEnabled);
        Assert.True(pulse.activeSelf);
        Assert.True(zap.isPlaying);
        Assert.False(warn.isPlaying);

        Engine.Run(0.8f);
        Assert.False(t.trapEnabled);
        Assert.False(pulse.activeSelf);
        Assert.False(zap.isPlaying);
        Assert.False(GameObject.Find("Sparks(Clone)"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void TeleportTriggerSendsThePlayerToItsTargetAsAFallDeath()
    {
        StartLevel();
        GameObject pit = Level.Obj("Pit", "Trigger", 4, 1);
        Level.Box(pit, 1, 2, true);
        triggerTeleport tele = Level.Add<triggerTeleport>(pit);
        tele.target = Level.Obj("Back", "Untagged", -5, 3).transform;
        // Clears the recorded design events so that the Contains check only sees this teleport's
        // event.
        GA.API.Design.events.Clear();
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Step(Dt);
        // One step inside the pit moves the player to the target, counts a tutorial death, records
        // the Teleport_BETA:Player event and plays Falldeath on the player's skeleton.
        Assert.Equal(new Vector3(-5, 3, 0), Player().transform.position);
        Assert.Equal(1, achievementSys.Get().stats.tutDeathCount);
        Assert.Contains("Teleport_BETA:Player", GA.API.Design.events);
        Assert.True(Player().GetComponent<fireProjectile>().skeleton.IsPlaying("Falldeath"));
        Assert.Empty(Engine.errors);
    }
    [Fact]
    public void LightsFollowThePlayerIndoorsAndFlicker()
    {
        StartLevel();
        // The light is tagged WorldLight; the indoor trigger recolours it.
        Light world = Level.Add<Light>(Level.Obj("Sun", "WorldLight"));
        GameObject room = Level.Obj("Room", "Trigger", 4, 1);
        Level.Box(room, 2, 2, true);
        indoorLightTrigger indoor = Level.Add<indoorLightTrigger>(room);
        indoor.targetColor = Color.black;
        indoor.targetIntensity = 0.2f;
        Light lamp = Level.Add<Light>(Level.Obj("Lamp", "Untagged", 4, 3));
        // With tuneLowIntensity 0 the lamp is dark outdoors and reads 1 indoors.
        Level.Add<lightAutoTuner>(lamp.gameObject).tuneLowIntensity = 0;
        Light torch = Level.Add<Light>(Level.Obj("Torch", "Untagged", 6, 3));
        lightFlickerer flicker = Level.Add<lightFlickerer>(torch.gameObject);
        // Ten flicker updates a second, picking between red and green, with the glow sprite
        // following the torch.
        flicker.coroutineUpdatesPerSecond = 10;
        flicker.colors = new[] { Color.red, Color.green };
        flicker.glow = Level.Add<glowParticle>(torch.gameObject);
        flicker.glow.sprite = Level.Add<tk2dSprite>(Level.Obj("Glow", "Untagged", 6, 3, torch.gameObject));
        Engine.Step(Dt);
        Assert.Equal(0, lamp.intensity);

        // Inside the room the world light takes black at 0.2 and the lamp goes to 1. The torch
        // flickers inside 0.1–1 but not at full, and the glow sprite matches its green channel
        // with alpha below 1.
        PlayerTo(4);
        Engine.Run(0.1f);
        Assert.Equal(Color.black, world.color);
        Assert.Equal(0.2f, world.intensity);
        Assert.Equal(1, lamp.intensity);
        Assert.InRange(torch.intensity, 0.1f, 1);
        Assert.NotEqual(1, torch.intensity);
        Assert.True(torch.color == Color.red || torch.color == Color.green);
        Assert.Equal(torch.color.g, flicker.glow.sprite.color.g);
        Assert.NotEqual(1, flicker.glow.sprite.color.a);

        // Leaving the room restores white at intensity 1 within 0.1 s and drops the lamp back to
        // 0.
        PlayerTo(10);
        Engine.Run(0.1f);
        Assert.Equal(Color.white, world.color);
        Assert.Equal(1, world.intensity);
        Assert.Equal(0, lamp.intensity);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AFlickererWithOneColourKeepsFlickering()
    {
        Engine.Reset(EngineLoopTests.Folder());
        Light torch = Level.Add<Light>(Level.Obj("Torch"));
        lightFlickerer flicker = Level.Add<lightFlickerer>(torch.gameObject);
        flicker.coroutineUpdatesPerSecond = 10;
        // With a single colour, intensity must still vary: the readings at 0.5 s and 1 s differ
        // while the colour stays red.
        flicker.colors = new[] { Color.red };
        Engine.Run(0.5f);
        float early = torch.intensity;
        Engine.Run(0.5f);
        Assert.NotEqual(early, torch.intensity);
        Assert.Equal(Color.red, torch.color);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void WeatherSpawnsCloudsFogRainAndASector()
    {
        StartLevel();
        GameObject cloud = Prefab("Cloud");
        Level.Add<Rigidbody>(cloud).useGravity = false;
        cloudSpawner clouds = Level.Add<cloudSpawner>(Level.Obj("Clouds", "Untagged", 40, 0));
        clouds.spawnPrefabs = new[] { cloud };
        // Chance 100 with no random increment gives a steady 0.2 s spawn interval at speed 1.
        clouds.chanceOfClouds = 100;
        clouds.baseSpawnIncrement = 0.2f;
        clouds.rngSpawnIncrement = 0;
        clouds.cloudSpeed = 1;
        GameObject fog = Prefab("Fog");
        Level.Add<Rigidbody>(fog).useGravity = false;
        Level.Add<fogMover>(fog).moveSpeed = new Vector3(-40, 0, 0);
        fogSpawner fogs = Level.Add<fogSpawner>(Level.Obj("Fogs", "Untagged", 5, 0));
        fogs.spawnPrefab = fog;
        fogs.includedTags = new[] { "Terrain" };
        fogs.timeToSpawn = 0.1f;
        GameObject dry = Level.Obj("Dry"), wet = Level.Obj("Wet");
        dry.SetActive(false);
        wet.SetActive(false);
        rainRNG rain = Level.Add<rainRNG>(Level.Obj("Rain"));
        rain.zones = new[] { dry, wet };
        // Odds of 0 and 100 make the wet zone the certain pick, so the first step turns it on and
        // leaves dry off.
        rain.zonesOdds = new[] { 0f, 100f };
        GameObject hills = Prefab("Hills");
        GameObject place = Level.Obj("Sector", "Untagged", 20, 5);
        place.transform.position = new Vector3(20, 5, 3);
        place.transform.localScale = new Vector3(2, 3, 1);
        // The sector clones Hills at its own x, y and scale; the clone's z comes out 0 although
        // the sector's z is 3.
        Level.Add<sector>(place).zones = new[] { hills };
        Engine.Step(Dt);
        Assert.True(wet.activeSelf);
        Assert.False(dry.activeSelf);
        GameObject zone = GameObject.Find("Hills(Clone)");
        Assert.Equal(new Vector3(20, 5, 0), zone.transform.position);
        Assert.Equal(new Vector3(2, 3, 1), zone.transform.localScale);

        // Elapsed times are 0.17 s, 0.37 s and 0.67 s. First fog sits at y 0.5, then a cloud moves
        // left at 1 with y within 10 of 5, and finally the fog, moving −40 a second, has been
        // destroyed.
        Engine.Run(0.15f);
        GameObject mist = GameObject.Find("Fog(Clone)");
        Assert.Equal(0.5f, mist.transform.position.y, 3);
        Engine.Run(0.2f);
        GameObject sky = GameObject.Find("Cloud(Clone)");
        Assert.InRange(sky.transform.position.y, 5 - 10, 5 + 10);
        Assert.Equal(-1, sky.rigidbody.velocity.x);
        Engine.Run(0.3f);
        Assert.False(mist);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void AmbienceSwaysAndPlaysItsSounds()
    {
        Engine.Reset(EngineLoopTests.Folder());
        windy tree = Level.Add<windy>(Level.Obj("Tree"));
        // Random rate, angle and direction are turned off so the sway is deterministic, with a
        // maximum of 3 degrees and direction changes on.
        tree.useRandomAdjustRate = tree.useRandomAdjustAngle = tree.randomAdjustDir = false;
        tree.adjustDir = true;
        tree.maxAdjustment = 3;
        GameObject birds = Level.Obj("Birds");
        Level.Add<AudioSource>(birds);
        Level.Add<backgroundSound>(birds).clip = new AudioClip("birds", 60);
        OnSpawnPlayClip howl = Level.Add<OnSpawnPlayClip>(Level.Obj("Howl"));
        howl.clip = new AudioClip("howl", 2);
        // The howl waits 0.2 s after spawning, so it is silent at 0.1 s and playing at 0.3 s.
        howl.delay = 0.2f;
        Engine.Run(0.1f);
        // The tree is at 2 degrees at 0.1 s. At 0.3 s it reads 352, 8 degrees the other way,
        // because Euler angles come back in 0–360.
        Assert.Equal(2, tree.transform.localEulerAngles.z, 2);
        Assert.True(birds.GetComponent<AudioSource>().isPlaying);
        Assert.False(howl.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.2f);
        Assert.True(howl.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(352, tree.transform.localEulerAngles.z, 2);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void EffectsEmitRotateAndGrow()
    {
        Engine.Reset(EngineLoopTests.Folder());
        simpleParticleEmitter emitter = Level.Add<simpleParticleEmitter>(Level.Obj("Emitter", "Untagged", 0, 5));
        emitter.particlePrefab = Prefab("Drop");
        // Ten drops a second, each living 0.5 s and launched upward at 2. After 0.25 s a drop has
        // gravity and is above the emitter's y=5.
        emitter.particlesPerSecond = 10;
        emitter.lifespan = 0.5f;
        emitter.baseVelocity = new Vector3(0, 2, 0);
        GameObject spinner = Level.Obj("Spinner");
        Level.Add<rotateParticle>(spinner);
        growOverTime grow = Level.Add<growOverTime>(Level.Obj("Puff"));
        // Growth is 2 per second on x and y: 1 + 2 × 0.25 = 1.5 at 0.25 s, with z left at 1.
        grow.growthSpeed = 2;
        Engine.Run(0.25f);
        GameObject drop = GameObject.Find("Drop(Clone)");
        Assert.True(drop.rigidbody.useGravity);
        Assert.True(drop.transform.position.y > 5);
        Assert.InRange(spinner.transform.localEulerAngles.z, 250, 290);
        Assert.True(Vector3.Distance(new Vector3(1.5f, 1.5f, 1), grow.transform.localScale) < 0.05f);
        // By 0.65 s the emitter object itself has been destroyed.
        Engine.Run(0.4f);
        Assert.False(emitter);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void StoppingOneSawLeavesAnotherTurning()
    {
        Engine.Reset(EngineLoopTests.Folder());
        rotateParticle saw = Level.Add<rotateParticle>(Level.Obj("Saw")), stopped = Level.Add<rotateParticle>(Level.Obj("Stopped"));
        Engine.Step(Dt);
        // StopRotation sent to one spinner must not stop the other; after 0.3 s only the stopped
        // one is still at 0.
        Engine.Send(stopped.gameObject, "StopRotation");
        Engine.Run(0.3f);
        Assert.Equal(0, stopped.transform.localEulerAngles.z);
        Assert.NotEqual(0, saw.transform.localEulerAngles.z);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ALampWithoutAWorldLightAndASoundWithoutASourceOnlyWarn()
    {
        Engine.Reset(EngineLoopTests.Folder());
        // Neither a world light nor an AudioSource exists, so each component must log a warning
        // instead of raising an error.
        Level.Add<lightAutoTuner>(Level.Obj("Lamp"));
        Level.Add<backgroundSound>(Level.Obj("Birds"));
        Engine.Step(Dt);
        Assert.Contains(Engine.log, l => l.Contains("no world-light was found"));
        Assert.Contains(Engine.log, l => l.Contains("No audio source found"));
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void RestartLoadsTheMainSceneOnAClick()
    {
        Level.Start(EngineLoopTests.Folder(), "Restart");
        GameObject button = Level.Obj("Restart");
        Level.Box(button, 2, 1);
        Restart_js restart = Level.Add<Restart_js>(button);
        restart.resetText = Level.Add<GUIText>(button);
        Engine.Step(Dt);
        // The reset text starts hidden, and a mouse-down on the button loads "Main (JS)" by the
        // next step.
        Assert.False(restart.resetText.enabled);
        Engine.Send(button, "OnMouseDown");
        Engine.Step(Dt);
        Assert.Equal("Main (JS)", Application.loadedLevelName);
        Assert.Empty(Engine.errors);
    }
}
