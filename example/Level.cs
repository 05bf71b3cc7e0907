// The engine's part that a scene file plays in the real product: the objects of a level, built in
// code with the game's components wired as the scripts look for them. Art is a blank placeholder.
using System;
using SmoothMoves;
using UnityEngine;

public static class Level
{
    public static readonly string[] Levels = { "E1L01", "E1L02" };

    /// <summary>Makes the engine build a level whenever one of Levels is loaded.</summary>
    public static void Start(string dataFolder, string scene = "E1L01")
    {
        Engine.Reset(dataFolder);
        Engine.scenes.AddRange(new[] { "MainMenu", "GameOver", "GameOverH" });
        Engine.scenes.AddRange(Levels);
        Engine.sceneBuilder = name => { if (Array.IndexOf(Levels, name) >= 0) Build(name); };
        Engine.LoadScene(scene);
    }

    public static GameObject Obj(string name, string tag = "Untagged", float x = 0, float y = 0, GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        if (parent) go.transform.parent = parent.transform;
        go.transform.position = new Vector3(x, y, 0);
        return go;
    }
    public static T Add<T>(GameObject go) where T : Component { return (T)go.AddComponent(typeof(T)); }
    public static BoxCollider Box(GameObject go, float w, float h, bool trigger = false)
    {
        BoxCollider c = Add<BoxCollider>(go);
        c.size = new Vector3(w, h, 1);
        c.isTrigger = trigger;
        return c;
    }
    static AudioClip Clip(string name, float length = 0.5f) { return new AudioClip(name, length); }
    static UILabel Label(string tag, GameObject parent) { return Add<UILabel>(Obj(tag, tag, 0, 0, parent)); }
    static BoneAnimation Skeleton(GameObject go, string[] bones, params object[] clips)
    {
        BoneAnimation b = Add<BoneAnimation>(go);
        foreach (string bone in bones) Obj(bone, "Untagged", go.transform.position.x, go.transform.position.y, go);
        for (int i = 0; i < clips.Length; i += 2) b.AddClip((string)clips[i], (float)clips[i + 1], ((string)clips[i]).EndsWith("Idle") || ((string)clips[i]).StartsWith("Walk"));
        return b;
    }

    public static void Build(string scene)
    {
        // kept across scenes: built once
        if (!GameData.Get() && !GameObject.Find("GameData"))
        {
            GameObject data = Obj("GameData");
            Add<GameSettings>(data);
            Add<GameSettingsAudio>(data);
            Add<GameSettingsVideo>(data);
            Add<GameSettingsInput>(data);
            Add<GameSettingsGameplay>(data);
            Add<GameData>(data);
            Add<achievementSys>(Obj("achievementSys"));
            GameObject steam = Obj("SteamTeslaClient", "SteamTeslaClient");
            Add<SteamTeslaClientJS>(steam);
            Add<SteamTeslaClientCS>(steam);
        }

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

        // camera and screen markers
        GameObject cam = Obj("Main Camera", "MainCamera", 0, 2);
        cam.transform.position = new Vector3(0, 2, -10);
        Add<Camera>(cam);
        Add<AudioListener>(cam);
        Add<revCamera>(cam);

        // the controller and its spawners
        GameObject gc = Obj("gameController", "GameController");
        gameController control = Add<gameController>(gc);
        control.sceneNameDescriptive = scene;
        control.nextSceneName = Array.IndexOf(Levels, scene) + 1 < Levels.Length ? Levels[Array.IndexOf(Levels, scene) + 1] : "MainMenu";
        control.TopLeftTarget = Obj("TopLeftTarget", "Untagged", -10, 12);
        control.BottomRightTarget = Obj("BottomRightTarget", "Untagged", 60, -6);

        // ground
        GameObject ground = Obj("Ground", "Terrain", 25, -1);
        ground.transform.localScale = new Vector3(70, 2, 2);
        Box(ground, 1, 1);

        // the blocker at the screen's left edge
        GameObject left = Obj("LeftCollider", "LeftCollider", -10, 2);
        left.transform.localScale = new Vector3(1, 20, 2);
        Box(left, 1, 1);

        // the player
        GameObject player = Obj("Player", "Player", 0, 1);
        Rigidbody body = Add<Rigidbody>(player);
        body.constraints = RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotation;
        Box(player, 1, 2);
        GameObject visual = Obj("PlayerVisual", "Untagged", 0, 1, player);
        BoneAnimation skeleton = Skeleton(visual, new[] { "FirePosition", "Gun", "Gun2", "Arm", "Head" },
            "Idle", 1f, "Walk", 0.8f, "Jump", 0.5f, "Idle_MT", 1f, "Walk_MT", 0.8f, "Jump_MT", 0.5f, "Falldeath", 1f, "Scouting", 1f);
        PlayerAnimationManager pam = Add<PlayerAnimationManager>(visual);
        pam.skeleton = skeleton;
        Add<Run>(player);
        Add<Jump>(player);
        Add<onGround>(player);
        Add<onLadder>(player);
        Add<healthManager>(player);
        fireProjectile fire = Add<fireProjectile>(player);
        fire.skeleton = skeleton;
        fire.skeletonTransform = visual.transform;
        fire.pam = pam;
        fire.FirePositionName = "FirePosition";
        fire.FiremodeButtonsName = firemodeButtons;
        fire.FiremodeButtons = new UISlicedSprite[firemodeButtons.Length];
        Add<playerSounds>(player);
        Add<NewPlayerSounds>(player);
        Add<DirectionChecker>(player);
        Add<TBWCharacterInput>(player);
        GameObject pc = Obj("playerCollider", "playerCollider", 0, 1, player);
        Box(pc, 1, 2, true);
        Add<PlayerCollision>(pc);

        Add<playerSpawnTrigger>(Obj("PlayerSpawn", "Untagged", 0, 1));
    }
}
