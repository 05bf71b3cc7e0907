// The engine's part that a scene file plays in the real product: the objects of a level, built in
// code with the game's components wired as the scripts look for them. Art is a blank placeholder.
using System;
using SmoothMoves;
using UnityEngine;

/// <summary>
/// Builds every scene in code. Start registers the scene names and a builder with Engine, and the
/// builder runs Persistent and then Build for a name in Levels, or Menu for any other name. The
/// remaining methods are helpers that create GameObjects, colliders, prefabs and the components the
/// game's scripts look up by tag, name or field.
/// </summary>
public static class Level
{
    /// <summary>
    /// Their order sets the level chain: Build gives each level the next entry as its next scene
    /// and the last one MainMenu, and Menu starts both difficulties at the first entry.
    /// </summary>
    public static readonly string[] Levels = { "E1L01", "E1L02" };

    /// <summary>Makes the engine build a level whenever one of Levels is loaded.</summary>
    public static void Start(string dataFolder, string scene = "MainMenu")
    {
        Engine.Reset(dataFolder);
        Engine.scenes.AddRange(new[] { "MainMenu", "GameOver", "GameOverH" });
        Engine.scenes.AddRange(Levels);
        // Persistent runs for every scene, menus included, so GameData and its settings exist
        // before the first menu is used. Array.IndexOf gives -1 for a name outside Levels, which
        // sends it to Menu.
        Engine.sceneBuilder = name =>
        {
            Persistent();
            if (Array.IndexOf(Levels, name) >= 0) Build(name);
            else Menu();
        };
        Engine.LoadScene(scene);
    }

    /// <summary>A menu scene: its sceneController and a button for each handler a test or the start clicks.</summary>
    public static sceneController Menu()
    {
        // Tagged MainCamera, the tag Camera.main looks up.
        Add<Camera>(Obj("Main Camera", "MainCamera"));
        GameObject go = Obj("sceneController");
        sceneController menu = Add<sceneController>(go);
        menu.newScene = menu.newSceneHard = Levels[0];
        menu.nextScene = "MainMenu";
        foreach (string handler in new[] { "StartGameNormal", "StartGameHard", "ContinueGame", "ExitGame" })
        {
            // Each button is a child of the controller object, named after its handler, e.g.
            // StartGameNormalButton, which Program finds by that name and clicks; a click sends
            // the handler's name as a message to the controller object.
            UIButtonMessage button = Add<UIButtonMessage>(Obj(handler + "Button", "Untagged", 0, 0, go));
            button.target = go;
            button.functionName = handler;
        }
        return menu;
    }

    // GameData and its settings are kept across scenes (built once); each scene has its stats keeper.
    static void Persistent()
    {
        // GameData.Get stays null until a GameData has run Awake, so this block runs only while
        // none exists. GameData is added last because its Awake fetches GameSettings from the same
        // object and GameSettings.OnAwake fetches the four sections, so all of them must already
        // be attached.
        if (!GameData.Get())
        {
            GameObject data = Obj("GameData");
            Add<GameSettings>(data);
            GameSettingsAudio audio = Add<GameSettingsAudio>(data);
            // the audio defaults a first run and "reset settings" start from
            audio.defaultMasterVolume = audio.defaultMusicVolume = 1;
            audio.defaultMasterEnabled = audio.defaultMusicEnabled = true;
            Add<GameSettingsVideo>(data);
            GameSettingsInput input = Add<GameSettingsInput>(data);
            // the joystick cursor speeds the sensitivity sliders (0..1) give
            input.inputJoyThresholdVDefault = 0.15f;
            input.inputJoyThresholdHDefault = 0.1f;
            Add<GameSettingsGameplay>(data);
            Add<GameData>(data);
        }
        // This is outside the check, so a fresh achievementSys and SteamTeslaClient object are
        // made for every scene, menus included.
        Add<achievementSys>(Obj("achievementSys"));
        GameObject steam = Obj("SteamTeslaClient", "SteamTeslaClient");
        Add<SteamTeslaClientJS>(steam);
        Add<SteamTeslaClientCS>(steam);
    }

    /// <summary>
    /// The parent is set before the position, and position is in world space, so x and y place the
    /// object in the world, not relative to its parent; a child given 0, 0 sits at the world
    /// origin. z is always 0, the plane the player and enemies are held in.
    /// </summary>
    public static GameObject Obj(string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent) go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
    public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }
    /// <summary>
    /// Size is in local units and is multiplied by the object's scale; up raises the center.
    /// Example: Box(player, 1, 2, false, 1) spans y 0 to 2 from the player's origin, so the
    /// player's feet are at its pivot.
    /// </summary>
    public static BoxCollider Box(GameObject go, float w, float h, bool trigger = false, float up = 0)
    {
        BoxCollider c = Add<BoxCollider>(go);
        c.size = new Vector3(w, h, 1);
        c.center = new Vector3(0, up, 0);
        c.isTrigger = trigger;
        return c;
    }
    static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }
    /// <summary>
    /// The label's object takes the tag as both its name and its tag, since the scripts and
    /// Program.Text find these labels by tag.
    /// </summary>
    static UILabel Label(string tag, GameObject parent) { return Add<UILabel>(Obj(tag, tag, 0, 0, parent)); }
    // A skeleton on the visual child, with its bones, clips (name, length) and the animManager that plays them.
    public static BoneAnimation Skeleton(GameObject owner, GameObject go, string[] bones, params object[] clips)
    {
        BoneAnimation b = Add<BoneAnimation>(go);
        Add<Renderer>(go);
        // the gun's muzzle sits in front of the body
        foreach (string bone in bones) Obj(bone, "Untagged", go.transform.position.x + (bone == "FirePosition" ? 0.9f : 0), go.transform.position.y + 1, go);
        animManager anim = Add<animManager>(owner);
        anim.skeleton = b;
        // One name per pair, in the order given: the player's 16 clip arguments give 8 animation
        // names.
        anim.animations = new string[clips.Length / 2];
        for (int i = 0; i < clips.Length; i += 2)
        {
            string name = anim.animations[i / 2] = (string)clips[i];
            // The third argument is true for clips whose names contain Idle or Walk, such as
            // Idle_MT or Zombie1_Walk, and false for the rest.
            b.AddClip(name, (float)clips[i + 1], name.Contains("Idle") || name.Contains("Walk"));
        }
        return b;
    }

    /// <summary>
    /// Order matters: the HUD comes first because the level-clear button and Blackwall are found by
    /// tag and by name further down, and the corpse prefab and the firemodeButtons array exist
    /// before the player and zombie that take them.
    /// </summary>
    public static void Build(string scene)
    {
        // HUD: the labels and panels gameController finds by tag
        GameObject hud = Obj("HUD", "hudContainer");
        foreach (string tag in new[] { "LivesValue", "ScoreValue", "TimeValue", "TimeSessionValue", "dialogLabel", "dialogLabel2", "dialogLabelCount",
            "NarrativeLabel", "sceneNameTag", "missionObjectiveTag", "missionIndicatorDescriptionTag", "sceneIndicatorTag", "achievementsLabel",
            "InputBirdName", "bossNameTag" })
            Label(tag, hud);
        foreach (string tag in new[] { "Narrative", "Dialogue", "arrowD", "arrowR", "PopUp", "PopUp2", "PopUp3", "BirdPopUp", "BirdName", "goalPanel",
            "missionIndicatorTag", "Pause", "settingsPanel", "audioSettingsPanel", "gameplaySettingsPanel", "inputSettingsPanel", "keybindSettingsPanel",
            "PauseButton", "levelClearButton", "ingameMouse", "achievementsPanel", "bossHealthPanelTag", "bossIndicatorTag", "debugPanel" })
            Obj(tag, tag, 0, 0, hud);
        Add<UISprite>(Obj("achievementsSprite", "achievementsSprite", 0, 0, hud));
        Add<UISlider>(Obj("bossHealthTag", "bossHealthTag", 0, 0, hud));
        // The same names go to fireProjectile.FiremodeButtonsName below, which also gets an array
        // of the same length with null entries.
        string[] firemodeButtons = { "FiremodeNone", "FiremodeTele", "FiremodeScout", "FiremodeRobot", "FiremodeLaser" };
        foreach (string name in firemodeButtons) Add<UISlicedSprite>(Obj(name, "Untagged", 0, 0, hud));
        Add<AudioSource>(Obj("dialogAudio", "dialogAudio", 0, 0, hud));
        foreach (string tag in new[] { "scoutButton", "robotPlatformButton" })
        {
            GameObject b = Obj(tag, tag, 0, 0, hud);
            Add<uiCooldownButton>(b);
            Add<UILabel>(b);
        }
        foreach (string tag in new[] { "laserButton", "teleButton", "noWeaponButton" }) Add<UISlicedSprite>(Obj(tag, tag, 0, 0, hud));
        // the player's health: its label and heart sprites, found by name
        Add<UILabel>(Obj("Health_Value", "Untagged", 0, 0, hud));
        foreach (string name in new[] { "Health_Sprite_Container", "HealthGold_Sprite_Container", "HealthSmall_Sprite_Container", "HealthDead_Sprite_Container" })
            Obj(name, "Untagged", 0, 0, hud);

        // camera and screen markers
        GameObject cam = Obj("Main Camera", "MainCamera", 0, 2);
        // Obj always places at z 0, so the camera is moved back to z -10, in front of the play
        // plane.
        cam.transform.position = new Vector3(0, 2, -10);
        Add<Camera>(cam);
        Add<AudioListener>(cam);
        Add<revCamera>(cam);

        // the controller and its spawners
        GameObject gc = Obj("gameController", "GameController");
        gameController control = Add<gameController>(gc);
        control.sceneNameDescriptive = scene;
        // Traced: E1L01 is at index 0, and 1 < 2, so it leads to E1L02; E1L02 is at index 1, and 2
        // is not < 2, so it leads to MainMenu. A name outside Levels gives -1 + 1 = 0 and so leads
        // to the first level.
        control.nextSceneName = Array.IndexOf(Levels, scene) + 1 < Levels.Length ? Levels[Array.IndexOf(Levels, scene) + 1] : "MainMenu";
        // The levelClearButton object was made with the HUD above; clicking it sends LoadNextScene
        // to the controller, and Program clicks it once the goal is hit.
        UIButtonMessage clear = Add<UIButtonMessage>(GameObject.FindGameObjectWithTag("levelClearButton"));
        clear.target = gc;
        clear.functionName = "LoadNextScene";
        // These corners, x -10 to 60, match the ground's span and the left blocker's x.
        control.TopLeftTarget = Obj("TopLeftTarget", "Untagged", -10, 12);
        control.BottomRightTarget = Obj("BottomRightTarget", "Untagged", 60, -6);

        // ground
        GameObject ground = Obj("Ground", "Terrain", 25, -1);
        // A 1 by 1 box scaled 70 by 2 around (25, -1) covers x -10 to 60 and y -2 to 0, so the
        // ground's top is y 0, where the player and zombie stand.
        ground.transform.localScale = new Vector3(70, 2, 2);
        Box(ground, 1, 1);

        // This one corpse prefab serves PlayerBelowWorld, the controller's four corpse fields and
        // the zombie's death state.
        GameObject corpse = Prefab("Corpse");
        Add<destroyAfterDelay>(corpse).destroyAfter = 2f;
        // Blackwall starts as fully transparent black and is then found again by name to receive
        // spriteBlackwall.
        Add<UISprite>(Obj("Blackwall", "Untagged", 0, 0, hud)).color = new Color(0, 0, 0, 0);
        Add<spriteBlackwall>(GameObject.Find("Blackwall"));
        Add<SubmitAsCircle>(hud).circle = Obj("Circle", "Untagged", 0, 0, hud);

        // the blocker at the screen's left edge
        GameObject left = Obj("LeftCollider", "LeftCollider", -10, 2);
        // Scaled to 20 high around y 2, so it blocks from y -8 to 12 at the level's left corner x.
        left.transform.localScale = new Vector3(1, 20, 2);
        Box(left, 1, 1);

        // the player
        GameObject player = Obj("Player", "Player", 0, 0);
        Rigidbody body = Add<Rigidbody>(player);
        body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Box(player, 1, 2, false, 1);
        // Placed at the world origin, which is also the player's position here.
        GameObject visual = Obj("PlayerVisual", "Untagged", 0, 0, player);
        BoneAnimation skeleton = Skeleton(player, visual, new[] { "FirePosition", "Gun", "Gun2", "Arm", "Head" },
            "Idle", 1f, "Walk", 0.8f, "Jump", 0.5f, "Idle_MT", 1f, "Walk_MT", 0.8f, "Jump_MT", 0.5f, "Falldeath", 1f, "Scouting", 1f);
        // This sits on the visual child, while Skeleton put the animManager on the player; both
        // hold the same skeleton.
        PlayerAnimationManager pam = Add<PlayerAnimationManager>(visual);
        pam.skeleton = skeleton;
        Add<Run>(player);
        Add<Jump>(player);
        Add<onGround>(player);
        Add<onLadder>(player);
        Add<healthManager>(player).IsPlayer = true;
        fireProjectile fire = Add<fireProjectile>(player);
        fire.skeleton = skeleton;
        fire.skeletonTransform = player.transform; // the facing, as for AimAtMouse below
        fire.pam = pam;
        fire.FirePositionName = "FirePosition";
        fire.FiremodeButtonsName = firemodeButtons;
        fire.FiremodeButtons = new UISlicedSprite[firemodeButtons.Length];
        fire.listener = Obj("Listener", "Untagged", 0, 0, player);
        playerSounds sounds = Add<playerSounds>(player);
        sounds.footClip = Clip("Footstep", 0.3f); sounds.jumpClip = Clip("Jump"); sounds.landClip = Clip("Land");
        Add<NewPlayerSounds>(player);
        Add<DirectionChecker>(player);
        Add<TBWCharacterInput>(player);
        Add<RaycastCharacterController>(player);
        GameObject pc = Obj("playerCollider", "playerCollider", 0, 0, player);
        // solid, as the scout returns on a collision with it, on a body of its own so that the player
        // hears of a touch once, and just inside the player's box so that rays meet the player first
        Box(pc, 0.98f, 1.98f, false, 1);
        Add<Rigidbody>(pc).isKinematic = true;
        Add<PlayerBelowWorld>(player).corpsePrefab = corpse;
        // The child's collision script is given the player explicitly, as it sits on a separate
        // object.
        Add<PlayerCollision>(pc).playerObject = player;

        Add<playerSpawnTrigger>(Obj("PlayerSpawn", "Untagged", 0, 0));

        // the cursor the player aims with
        Add<mouseMovement>(Obj("Cursor", "ingameMouse"));
        // The two joints are the Arm and Head bones the skeleton was built with.
        AimAtMouse aim = Add<AimAtMouse>(player);
        aim.skeleton = skeleton;
        aim.skeletonTransform = player.transform; // the facing: animManager flips the player's scale
        aim.rotatorJointName1 = "Arm";
        aim.rotatorJointName2 = "Head";

        // prefabs the scripts instantiate
        GameObject text = Prefab("TextParticle");
        Add<tk2dTextMesh>(text);
        Add<destroyAfterDelay>(text).destroyAfter = 1f;
        control.textParticlePrefab = text;
        control.corpsePrefab = control.fireCorpsePrefab = control.shockCorpsePrefab = control.zombieCorpsePrefab = corpse;
        // The laser shot has no gravity and a trigger box scaled to 0.3; its tag lists name Enemy
        // as included, Terrain as excluded, and the player, pickups and triggers as phased.
        GameObject laser = Prefab("LaserShot", "Projectile");
        Add<Rigidbody>(laser).useGravity = false;
        laser.transform.localScale = new Vector3(0.3f, 0.3f, 1);
        Box(laser, 1, 1, true);
        projectileDamage shot = Add<projectileDamage>(laser);
        shot.includedTags = new[] { "Enemy" };
        shot.excludedTags = new[] { "Terrain" };
        shot.phaseTags = new[] { "Player", "playerCollider", "Pickup", "Trigger" };
        shot.damageType = damType.fire;
        Add<projectileSource>(laser);
        Add<destroyAfterDelay>(laser).destroyAfter = 2f;
        fire.Projectile = laser;
        // the other weapons' prefabs
        fire.teleProjectile = TeleField();
        fire.roboProjectile = Robot();
        fire.scoutProjectile = Scout();
        fire.rateOfFireLaser = 0.3f;

        // pickups, a checkpoint, an enemy and the goal along the way
        Pickup<scorePickup>("ScorePickup", 5, text).value = 10;
        Pickup<healthPickup>("HealthPickup", 8, text);
        Pickup<laserPickup>("LaserPickup", 11, text);
        GameObject checkpoint = Obj("Checkpoint", "Trigger", 14, 1);
        Box(checkpoint, 1, 3, true);
        Add<checkpointTrigger>(checkpoint).target = checkpoint.transform;
        Enemy("Zombie", 22, corpse);
        // Overrides the 0 that Pickup sets.
        Pickup<goalPickup>("Goal", 30, text).pickupDelay = 0.5f;
    }

    static GameObject Prefab(string name, string tag = "Untagged") { return Engine.Prefab(Obj(name, tag)); }

    static GameObject TeleField()
    {
        GameObject f = Engine.Prefab(Obj("TeleField", "Bullet"));
        Add<Rigidbody>(f).isKinematic = true;
        // Box leaves the center at 0, so it is moved here: the 4-wide box then covers x 0 to 4,
        // ahead of the prefab's origin.
        Box(f, 4, 1, true).center = new Vector3(2, 0, 0);
        projectileTeleporterCapture c = Add<projectileTeleporterCapture>(f);
        c.teleportCaptureTags = new[] { "Enemy", "Box" };
        c.teleportRecieverTags = new[] { "Terrain" };
        c.teleportBossTags = new[] { "EnemyBoss" };
        c.teleportBackfireTags = new[] { "EnemyZap" };
        c.teleportKnockbackTags = new[] { "Trap" };
        return f;
    }

    static GameObject Robot()
    {
        // Tagged Terrain, the tag the laser lists as excluded and the teleport field as a
        // receiver.
        GameObject r = Engine.Prefab(Obj("Robot", "Terrain"));
        Rigidbody body = Add<Rigidbody>(r);
        body.isKinematic = true;
        body.useGravity = false;
        Box(r, 2, 0.5f);
        Add<Renderer>(r);
        roboMode mode = Add<roboMode>(r);
        mode.container = r;
        mode.newRobotPlatform = Add<NewRobotPlatform>(r);
        // The top sits at world (0, 0.5), which is 0.5 above the prefab at the origin; its
        // 0.6-high trigger covers y 0.2 to 0.8.
        GameObject top = Obj("RobotTop", "Untagged", 0, 0.5f, r);
        Box(top, 2, 0.6f, true);
        mode.roboPlatform = Add<roboPlatform>(top);
        mode.roboPlatform.robomode = mode;
        return r;
    }

    static GameObject Scout()
    {
        GameObject s = Engine.Prefab(Obj("Scout", "LifePartner"));
        Add<Rigidbody>(s).useGravity = false;
        Box(s, 1, 1);
        // No bones; the two name and length pairs give the scout's animManager two animations.
        Skeleton(s, Obj("ScoutVisual", "Untagged", 0, 0, s), new string[0], "fly", 1f, "death red", 0.5f);
        birdMovement move = Add<birdMovement>(s);
        move.skeleton = s;
        move.speed = 5;
        Add<lifePartnerAnim>(s).BirdMovement = move;
        return s;
    }


    /// <summary>
    /// Each pickup is a 1 by 1 trigger at y 1 tagged Pickup, with a delay of 0 unless the caller
    /// changes it on the returned component.
    /// </summary>
    public static T Pickup<T>(string name, float x, GameObject text) where T : pickup
    {
        GameObject go = Obj(name, "Pickup", x, 1);
        Box(go, 1, 1, true);
        T p = Add<T>(go);
        p.particlePrefab = text;
        p.pickupDelay = 0;
        return p;
    }

    /// <summary>A walking zombie built as its prefab would be.</summary>
    public static GameObject Enemy(string name, float x, GameObject corpse)
    {
        GameObject go = Obj(name, "Enemy", x, 0);
        Rigidbody body = Add<Rigidbody>(go);
        body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Box(go, 1, 2, false, 1);
        // Children are given the zombie's x because Obj places them in world space.
        GameObject visual = Obj(name + "Visual", "Untagged", x, 0, go);
        Skeleton(go, visual, new[] { "Vomit", "Head" },
            "Zombie1_Spawn", 1f, "Zombie1_Idle", 1f, "Zombie1_Walk", 1f, "Zombie1_Attack", 0.6f, "Zombie1_Die", 1f, "zapped", 1f);
        Add<healthManager>(go);
        Add<aiSounds>(go);
        Add<aiState_spawnProp>(go);
        Add<DontGoThroughThings>(go);
        aiState_baseProp prop = Add<aiState_baseProp>(go);
        aiState_walkingProp walk = Add<aiState_walkingProp>(go);
        walk.walkAnimationName = "Zombie1_Walk";
        walk.attack0AnimationName = "Zombie1_Attack";
        walk.idleAnimationName = "Zombie1_Idle";
        walk.moveSpeed = 1;
        walk.meleeDistance = 1.5f;
        aiState_deathProp death = Add<aiState_deathProp>(go);
        death.corpsePrefab = death.fireCorpsePrefab = death.shockCorpsePrefab = death.zombieCorpsePrefab = corpse;
        GameObject sight = Obj(name + "Sight", "Trigger", x, 0, go);
        // The sight trigger is 16 by 4, raised by 1: for the zombie at x 22 it spans x 14 to 30
        // and y -1 to 3.
        Box(sight, 16, 4, true, 1);
        aiTarget_trigger target = Add<aiTarget_trigger>(sight);
        GameObject hit = Obj(name + "Hit", "Trigger", x, 0, go);
        Box(hit, 1, 2, true, 1);
        EnemyCollision contact = Add<EnemyCollision>(hit);
        contact.enemyObject = go;
        // The controller gets the sight trigger, the idle and act state types as name strings, and
        // the hit trigger's collision; the base state is then pointed at it.
        ai_controller ai = Add<ai_controller>(go);
        ai.targetCollider = target;
        ai.idleTypeName = "aiState_idle";
        ai.actTypeName = "aiState_walking";
        ai.enemyCollision = contact;
        prop.controller = ai;
        return go;
    }
}
