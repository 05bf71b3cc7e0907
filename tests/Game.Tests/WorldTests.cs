using System;
using UnityEngine;
using Xunit;

public class WorldTests
{
    const float Dt = 0.02f;

    static void Press(string button)
    {
        Engine.SetButton(button, true);
        Engine.Step(Dt);
        Engine.SetButton(button, false);
        Engine.Step(Dt);
    }

    static gameController StartLevel()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        Engine.Step(Dt);
        return gameController.Get();
    }

    static GameObject Player() { return GameObject.FindGameObjectWithTag("Player"); }
    static void PlayerTo(float x, float y = 0) { Player().transform.position = new Vector3(x, y, 0); }
    static GameObject Sprite(string name, GameObject parent) { GameObject go = Level.Obj(name, "Untagged", 0, 0, parent); Level.Add<tk2dSprite>(go); return go; }
    static GameObject Prefab(string name) { return Engine.Prefab(Level.Obj(name)); }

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
        Engine.Step(Dt);
        Assert.True(off.activeSelf);
        Assert.False(on.activeSelf);

        PlayerTo(4);
        Engine.Step(Dt);
        Assert.True(gc.circle.activeSelf);
        Press("Interact");
        Assert.True(on.activeSelf);
        Assert.False(off.activeSelf);
        Assert.Equal(Color.green, on.GetComponent<tk2dSprite>().color);
        Assert.Equal("on", GameObject.Find("TextParticle(Clone)").GetComponent<tk2dTextMesh>().text);
        Assert.True(lever.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(1, achievementSys.Get().stats.switchFlips);
        Engine.Run(0.2f);
        Assert.Equal(0.5f, door.transform.position.y, 3);

        Press("Interact");
        Assert.True(off.activeSelf);
        Assert.Equal("off", GameObject.Find("TextParticle(Clone)").GetComponent<tk2dTextMesh>().text);
        Engine.Run(0.2f);
        Assert.Equal(3, door.transform.position.y, 3);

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
        foreach (bool reverse in new[] { false, true })
        {
            StartLevel();
            BaseSwitchEntity gate = Level.Add<BaseSwitchEntity>(Level.Obj("Gate"));
            GameObject plate = Level.Obj("Plate", "Trigger", 4, 0.5f);
            Level.Box(plate, 2, 1, true);
            GameObject on = Sprite("On", plate);
            switchPressure sw = Level.Add<switchPressure>(plate);
            sw.spriteOn = on;
            sw.spriteOff = Sprite("Off", plate);
            sw.includedTags = new[] { "Crate" };
            sw.messageTargets = new[] { gate.gameObject };
            sw.reversePhysics = reverse;
            GameObject crate = Level.Obj("Crate", "Crate", 8, 1);
            Level.Add<Rigidbody>(crate);
            Level.Box(crate, 1, 1);
            Engine.Run(0.1f);
            Assert.Equal(reverse, on.activeSelf);
            Assert.Equal(reverse, gate.switched);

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
    public void SwitchReceiversFollowTheSwitchMessages()
    {
        Engine.Reset(EngineLoopTests.Folder());
        BaseSwitchEntity inverted = Level.Add<BaseSwitchEntity>(Level.Obj("Inverted"));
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
        GameObject[] all = { inverted.gameObject, toggle.gameObject, hider.gameObject, swap.gameObject, door, platform };
        Engine.Step(Dt);

        foreach (GameObject go in all) Engine.Send(go, "SwitchOff");
        Engine.Run(0.2f);
        Assert.True(inverted.switched);
        Assert.False(driven.enabled);
        Assert.False(hider.target.activeSelf);
        Assert.False(swap.enabledObject.activeSelf);
        Assert.True(swap.disabledObject.activeSelf);
        Assert.Equal(3, door.transform.position.y, 3);

        foreach (GameObject go in all) Engine.Send(go, "SwitchOn");
        Engine.Run(0.5f);
        Assert.False(inverted.switched);
        Assert.True(driven.enabled);
        Assert.True(hider.target.activeSelf);
        Assert.True(swap.enabledObject.activeSelf);
        Assert.False(swap.disabledObject.activeSelf);
        Assert.Equal(0.5f, door.transform.position.y, 3);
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
        movement[] modes = { movement.none, movement.horizontal, movement.vertical, movement.diagonal1, movement.diagonal2, movement.horizontal };
        Vector3[] moved = { Vector3.zero, new Vector3(0.5f, 0, 0), new Vector3(0, 0.5f, 0), new Vector3(0.5f, 0.5f, 0), new Vector3(-0.5f, 0.5f, 0), Vector3.zero };
        GameObject[] platforms = new GameObject[modes.Length];
        for (int i = 0; i < modes.Length; i++)
        {
            platforms[i] = Level.Obj("Platform" + i, "Untagged", 10 * i, 20);
            Level.Add<Rigidbody>(platforms[i]).useGravity = false;
            platformMovement p = Level.Add<platformMovement>(platforms[i]);
            p.movementMode = modes[i];
            if (i == 5) p.twoWayDelay = 0.25f;
        }
        GameObject falling = Level.Obj("Falling", "Untagged", 4, 3);
        Level.Add<Rigidbody>(falling).useGravity = false;
        Level.Box(falling, 2, 1);
        Level.Add<timePlatform>(falling).lifeTime = 0.5f;
        PlayerTo(4, 3.6f);
        Engine.Run(0.5f);
        for (int i = 0; i < modes.Length; i++)
            Assert.True(Vector3.Distance(new Vector3(10 * i, 20, 0) + moved[i], platforms[i].transform.position) < 0.06f, "mode " + i + " at " + platforms[i].transform.position);
        Assert.Equal(3, falling.transform.position.y, 2);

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
        tp.pulseRate = 0.5f;
        tp.pulseDuration = 0.3f;
        Level.Add<AudioSource>(spawner).clip = new AudioClip("puff", 1);
        Engine.Step(Dt);
        Assert.False(pulse.activeSelf);

        Engine.Run(0.6f);
        Component[] sounds = trap.GetComponentsInChildren(typeof(AudioSource));
        AudioSource warn = (AudioSource)sounds[0], zap = (AudioSource)sounds[1];
        Assert.True(GameObject.Find("Burst(Clone)"));
        Assert.True(spawner.GetComponent<AudioSource>().isPlaying);
        Engine.Run(0.2f);
        Assert.True(GameObject.Find("Sparks(Clone)"));
        Assert.True(warn.isPlaying);
        Assert.False(GameObject.Find("Burst(Clone)"));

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
        GA.API.Design.events.Clear();
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Step(Dt);
        Assert.Equal(new Vector3(-5, 3, 0), Player().transform.position);
        Assert.Equal(1, achievementSys.Get().stats.tutDeathCount);
        Assert.Contains("Teleport_BETA:Player", GA.API.Design.events);
        Assert.True(Player().GetComponent<fireProjectile>().skeleton.IsPlaying("Falldeath"));
        Assert.Empty(Engine.errors);
    }
}
