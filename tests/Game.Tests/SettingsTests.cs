/*
 * Checks the audio, video and input settings widgets, the reset popup and assorted menu widgets by
 * building them into the Settings scene through a hook on Engine.sceneBuilder. A test loads the
 * scene, drives widgets by setting slider values, checkbox states, popup selections or sending
 * OnClick, and checks the engine values each change reaches. Persistence is checked by calling
 * Engine.Reset and Level.Start on the same folder and reading the settings back. Most tests end by
 * asserting that the engine logged no errors.
 */
using System;
using UnityEngine;
using Xunit;

// The settings sections and their widgets, and the menu widgets. The settings scene is built
// here from the widgets each job looks up, as the scene would hold them.
public class SettingsTests
{
    /// <summary>
    /// Creates a new object with the given name and tag and adds one T component to it.
    /// </summary>
    static T Widget<T>(string name, string tag = "Untagged") where T : Component { return Level.Add<T>(Level.Obj(name, tag)); }
    static GameObject Find(string name) { return GameObject.Find(name); }
    // a button whose UIButtonMessage names the handler, on its own object
    static GameObject Button<T>(string name, string handler, string tag = "Untagged") where T : Component
    {
        T script = Widget<T>(name, tag);
        // The UIButtonMessage goes on the same object as the script, with functionName set to the
        // handler it should call.
        Level.Add<UIButtonMessage>(script.gameObject).functionName = handler;
        return script.gameObject;
    }
    /// <summary>
    /// Adds a UISlider and then the slider script to one object, and only afterwards sets the
    /// PlayerPrefs key in sliderName.
    /// </summary>
    static T Slider<T>(string name, string key, string tag = "Untagged") where T : actSliderBase
    {
        GameObject go = Level.Obj(name, tag);
        Level.Add<UISlider>(go);
        T slider = Level.Add<T>(go);
        slider.sliderName = key;
        return slider;
    }
    // builds the scene's widgets whenever it is loaded (the settings scene reloads itself)
    static void OnLoad(string scene, Action widgets)
    {
        // Keeps the previous builder and calls it first, so hooks added earlier keep running and
        // this widget set is added only for the named scene.
        Action<string> build = Engine.sceneBuilder;
        Engine.sceneBuilder = name => { build(name); if (name == scene) widgets(); };
    }

    [Fact]
    public void AudioSlidersAndButtonsSetTheListenerAndLastToTheNextRun()
    {
        string folder = EngineLoopTests.Folder();
        Level.Start(folder);
        OnLoad("Settings", () =>
        {
            Button<actButtonMasterEnabled>("MasterOn", "onClick", "masterButtonOn");
            Button<actButtonMasterDisabled>("MasterOff", "onClick", "masterButtonOff");
            Button<actButtonMusicEnabled>("MusicOn", "onClick", "musicButtonOn");
            Button<actButtonMusicDisabled>("MusicOff", "onClick", "musicButtonOff");
            Slider<actSliderMasterVolume>("MasterSlider", "masterVolume", "masterVolumeSlider");
            Slider<actSliderMusicVolume>("MusicSlider", "musicVolume", "musicVolumeSlider");
            Widget<UILabel>("MasterLabel", "masterVolumeLabel");
            Widget<UILabel>("MusicLabel", "musicVolumeLabel");
        });
        // One frame runs in the starting scene before the Settings scene is loaded.
        Engine.Step(0.02f);
        Application.LoadLevel("Settings");
        // Looked up after the load, since the hook builds these widgets only when Settings loads.
        GameObject masterOn = Find("MasterOn"), masterOff = Find("MasterOff"), musicOn = Find("MusicOn"), musicOff = Find("MusicOff");
        UILabel masterLabel = Find("MasterLabel").GetComponent<UILabel>();
        Engine.Step(0.02f);
        Assert.True(masterOn.activeSelf && !masterOff.activeSelf); // only one of each pair shows
        // With nothing saved, master volume shows its default of 100%.
        Assert.Equal("100%", masterLabel.text);

        Find("MasterSlider").GetComponent<UISlider>().sliderValue = 0.3f;
        Find("MusicSlider").GetComponent<UISlider>().sliderValue = 0.6f;
        // Slider changes take effect at once, without a frame: 0.3 sets the listener volume and
        // reads "30%".
        Assert.Equal(0.3f, AudioListener.volume, 3);
        Assert.Equal("30%", masterLabel.text);
        Assert.Equal("60%", Find("MusicLabel").GetComponent<UILabel>().text);
        // Clicking the visible "on" buttons switches master and music off, which pauses the
        // listener and swaps each visible button.
        Engine.Send(masterOn, "OnClick");
        Engine.Send(musicOn, "OnClick");
        Assert.True(AudioListener.pause);
        Assert.True(!masterOn.activeSelf && masterOff.activeSelf);
        Assert.True(!musicOn.activeSelf && musicOff.activeSelf);
        Engine.Send(musicOff, "OnClick");
        Assert.True(musicOn.activeSelf && !musicOff.activeSelf);
        // Music is switched back on and off again, so it ends disabled.
        Engine.Send(musicOn, "OnClick");
        Engine.Step(0.02f);

        // Resetting the engine and starting with the same folder shows what was stored: volume
        // 0.3, pause, music 0.6 and music off.
        Engine.Reset(folder);
        Level.Start(folder);
        Engine.Step(0.02f);
        Assert.Equal(0.3f, AudioListener.volume, 3);
        Assert.True(AudioListener.pause);
        Assert.Equal(0.6f, GameData.Get().settings.sound.musicVolume, 3);
        Assert.False(GameData.Get().settings.sound.musicEnabled);
        Assert.Empty(Engine.errors);
    }

    static void VideoWidgets()
    {
        // The video widgets are built on the Settings objects named Vsync, FpsLabel, FpsUp,
        // FpsDown, FpsRow, Quality, Resolution and Fullscreen; HideWhenVsync on FpsRow controls
        // the two fps buttons.
        Widget<UICheckbox>("Vsync").gameObject.AddComponent(typeof(VsyncCheckboxJS));
        Widget<UILabel>("FpsLabel").gameObject.AddComponent(typeof(TargetFpsLabelJS));
        Button<TargetFpsUpButtonJS>("FpsUp", "OnButtonClick");
        Button<TargetFpsDownButtonJS>("FpsDown", "OnButtonClick");
        Widget<HideWhenVsync>("FpsRow").objs = new[] { Find("FpsUp"), Find("FpsDown") };
        Widget<UIPopupList>("Quality").gameObject.AddComponent(typeof(actListVideoQuality));
        Widget<UIPopupList>("Resolution").gameObject.AddComponent(typeof(actListVideoResolution));
        Widget<actButtonVideoFullscreen>("Fullscreen");
    }

    /// <summary>
    /// Reads the first object HideWhenVsync controls, the FpsUp button.
    /// </summary>
    static bool FpsButtonsShown() { return Find("FpsRow").GetComponent<HideWhenVsync>().objs[0].activeSelf; }

    [Fact]
    public void VideoWidgetsChangeTheScreenAndLastToTheNextRun()
    {
        string folder = EngineLoopTests.Folder();
        Level.Start(folder);
        OnLoad("Settings", VideoWidgets);
        Engine.Step(0.02f);
        Application.LoadLevel("Settings");
        Engine.Step(0.02f);
        // By default vsync count is 2 and the fps label reads "AUTO".
        Assert.Equal(2, QualitySettings.vSyncCount);
        Assert.Equal("AUTO", Find("FpsLabel").GetComponent<UILabel>().text);
        Assert.False(FpsButtonsShown()); // the fps buttons hide while vsync is on

        Find("Vsync").GetComponent<UICheckbox>().isChecked = false; // the settings scene reloads
        // Three frames give the reloaded scene time to rebuild its widgets.
        Engine.Run(0.06f);
        Assert.Equal(0, QualitySettings.vSyncCount);
        // With vsync off the target frame rate starts at 60.
        Assert.Equal(60, Application.targetFrameRate);
        Assert.True(FpsButtonsShown());
        Engine.Send(Find("FpsUp"), "OnClick");
        Engine.Run(0.06f);
        // One FpsUp click raises the rate from 60 to 120, and the label shows it.
        Assert.Equal(120, Application.targetFrameRate);
        Assert.Equal("120 FPS", Find("FpsLabel").GetComponent<UILabel>().text);

        Find("Quality").GetComponent<UIPopupList>().selection = "Beautiful";
        // Choosing a quality or a resolution from the lists applies it at once.
        Assert.Equal((int)QualityLevel.Beautiful, QualitySettings.GetQualityLevel());
        Find("Resolution").GetComponent<UIPopupList>().selection = "1920x1080";
        Assert.Equal(1920, Screen.currentResolution.width);
        bool full = Screen.fullScreen;
        Engine.Send(Find("Fullscreen"), "OnClick");
        // Clicking Fullscreen flips the screen mode whatever it was before.
        Assert.Equal(!full, Screen.fullScreen);
        Engine.Step(0.02f);

        Engine.Reset(folder);
        Level.Start(folder);
        // The hook is installed again after the reset before the scene is opened.
        OnLoad("Settings", VideoWidgets);
        Engine.Step(0.02f);
        Assert.Equal(0, QualitySettings.vSyncCount);
        Assert.Equal(120, Application.targetFrameRate);
        Assert.Equal((int)QualityLevel.Beautiful, QualitySettings.GetQualityLevel());
        Assert.Equal(1080, Screen.currentResolution.height);
        Assert.Equal(!full, Screen.fullScreen); // the screen's mode lasts too
        Application.LoadLevel("Settings"); // opening the screen again keeps what was chosen
        Engine.Run(0.06f);
        Assert.Equal("Beautiful", Find("Quality").GetComponent<UIPopupList>().selection);
        Assert.Equal("1920x1080", Find("Resolution").GetComponent<UIPopupList>().selection);
        Assert.Equal((int)QualityLevel.Beautiful, QualitySettings.GetQualityLevel());
        Assert.Equal(1080, Screen.currentResolution.height);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void InputSettingsReachTheGamepadCursorAndAreKept()
    {
        Level.Start(EngineLoopTests.Folder());
        OnLoad("Settings", () =>
        {
            Slider<actSliderJoySenseH>("JoyH", "inputJoyThresholdH");
            Slider<actSliderJoySenseV>("JoyV", "inputJoyThresholdV");
            Widget<UICheckbox>("InvertH").gameObject.AddComponent(typeof(invertJoyH_Checkbox));
            Widget<UICheckbox>("InvertV").gameObject.AddComponent(typeof(invertJoyV_Checkbox));
            Slider<actSliderMouseSenseH>("MouseH", "mouseSenseH");
        });
        Engine.Step(0.02f);
        Application.LoadLevel("Settings");
        Engine.Step(0.02f);
        Assert.Equal(0.1f, Find("JoyH").GetComponent<UISlider>().sliderValue, 3); // the default, as stored
        Find("JoyH").GetComponent<UISlider>().sliderValue = 0.2f;
        Find("MouseH").GetComponent<UISlider>().sliderValue = 0.7f;
        Assert.Equal(0.7f, PlayerPrefs.GetFloat("mouseSenseH"), 3);
        Find("InvertH").GetComponent<UICheckbox>().isChecked = true; // the last change made

        Application.LoadLevel("E1L01"); // the input section reloads from PlayerPrefs
        Engine.Step(0.02f);
        GameSettingsInput input = GameData.Get().settings.input;
        Assert.Equal(0.2f, input.inputJoyThresholdH, 3);
        Assert.True(input.invertJoyX);
        Engine.SetMouse(new Vector3(640, 360, 0));
        Engine.SetAxis("Joy Mouse X", 0.5f);
        Engine.Step(0.02f);
        Assert.Equal(630f, Input.mousePosition.x, 1); // 0.5 deflection, inverted, 0.2 * 100 pixels
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void APersistedSliderRestoresItsValueAndShowsItsPercent()
    {
        Level.Start(EngineLoopTests.Folder());
        // A slider under a key with nothing stored starts at 0.5.
        actSliderBase slider = Slider<actSliderBase>("Slider", "someSlider");
        slider.label = Widget<UILabel>("SliderLabel").gameObject;
        Engine.Step(0.02f);
        Assert.Equal(0.5f, slider.GetComponent<UISlider>().sliderValue);
        Assert.Equal("50%", slider.label.GetComponent<UILabel>().text);
        slider.GetComponent<UISlider>().sliderValue = 0.456f;
        // 0.456 shows as "46%", rounded from 45.6.
        Assert.Equal("46%", slider.label.GetComponent<UILabel>().text);

        // Loading a scene removes the old slider; a new one under the same key is built and
        // restores 0.456.
        Application.LoadLevel("Settings");
        slider = Slider<actSliderBase>("Slider", "someSlider");
        Engine.Step(0.02f);
        Assert.Equal(0.456f, slider.GetComponent<UISlider>().sliderValue, 3);
    }

    [Fact]
    public void ConfirmingResetSettingsPutsEverySectionBackToItsDefaults()
    {
        string folder = EngineLoopTests.Folder();
        Level.Start(folder);
        // The popup panel, its label and its Yes and No buttons are wired to the level's
        // sceneController, with both buttons sending to it.
        sceneController menu = Find("sceneController").GetComponent<sceneController>();
        menu.popupPanel = Level.Obj("Popup");
        menu.popupLabel = Widget<UILabel>("PopupLabel").gameObject;
        menu.popupYesBtn = Widget<UIButtonMessage>("Yes").gameObject;
        menu.popupNoBtn = Widget<UIButtonMessage>("No").gameObject;
        foreach (string b in new[] { "Yes", "No" }) Find(b).GetComponent<UIButtonMessage>().target = menu.gameObject;
        Engine.Step(0.02f);
        GameSettings settings = GameData.Get().settings;
        // Each section is moved off its defaults and saved, so the reset below has something to
        // undo.
        settings.sound.ToggleMasterOff();
        settings.sound.OnMasterVolumeSliderChange(0.2f);
        settings.video.ToggleVsync(false);
        QualitySettings.SetQualityLevel(5);
        settings.input.invertJoyX = true;
        settings.input.inputJoyThresholdH = 0.9f;
        settings.Save();
        Engine.Step(0.02f);

        menu.PopupResetSettings();
        // The popup opens with Yes bound to ConfirmResetSettings.
        Assert.True(menu.popupPanel.activeSelf);
        Assert.Equal("ConfirmResetSettings", Find("Yes").GetComponent<UIButtonMessage>().functionName);
        Engine.Send(Find("No"), "OnClick"); // deny: the popup closes and its buttons are cleared
        Engine.Step(0.02f);
        Assert.False(menu.popupPanel.activeSelf);
        Assert.Equal("", Find("Yes").GetComponent<UIButtonMessage>().functionName);
        // Saying no leaves the settings alone, with master volume still 0.2.
        Assert.Equal(0.2f, AudioListener.volume, 3);

        menu.PopupResetSettings();
        Engine.Send(Find("Yes"), "OnClick");
        // Confirming loads MainMenu and restores the defaults: volume 1, no pause, vsync 2, target
        // frame rate -1, quality 0, no inversion and threshold 0.1.
        Engine.Run(0.1f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(AudioListener.pause);
        Assert.Equal(2, QualitySettings.vSyncCount);
        Assert.Equal(-1, Application.targetFrameRate);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(settings.input.invertJoyX);
        Assert.Equal(0.1f, settings.input.inputJoyThresholdH, 3);

        Engine.Reset(folder); // and the defaults are what the next run starts with
        Level.Start(folder);
        Engine.Step(0.02f);
        Assert.Equal(1f, AudioListener.volume);
        Assert.False(AudioListener.pause);
        Assert.True(GameData.Get().settings.video.vsyncEnabled);
        Assert.False(GameData.Get().settings.input.invertJoyX);
        Assert.Equal(0.1f, GameData.Get().settings.input.inputJoyThresholdH, 3);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void MenuWidgetsFollowTheSelectionAndTheirInputs()
    {
        // The level starts directly in the Settings scene, with every widget added before the
        // first frame.
        Level.Start(EngineLoopTests.Folder(), "Settings");
        UILabel tip = Widget<UILabel>("Tooltip");
        tooltipButton tipped = Widget<tooltipButton>("Tipped");
        tipped.label = tip;
        tipped.text = "Change the volume";
        UISprite face = Widget<UISprite>("ButtonFace");
        face.color = new Color(0.5f, 0.5f, 0.5f, 1);
        UIButton button = Widget<UIButton>("Fixed");
        button.tweenTarget = face.gameObject;
        Level.Add<buttonFixer>(button.gameObject);
        Level.Add<OnHoverSelectNGUI>(button.gameObject);
        LabelFlash flash = Widget<UILabel>("Flash").gameObject.AddComponent(typeof(LabelFlash)) as LabelFlash;
        flash.flashAlpha = true;
        rngText rng = Widget<UILabel>("Rng").gameObject.AddComponent(typeof(rngText)) as rngText;
        rng.textList = new[] { "a", "b", "c" };
        UIScrollBar bar = Widget<UIScrollBar>("Bar");
        ScrollbarAttachmentPosX knob = Widget<ScrollbarAttachmentPosX>("Knob");
        knob.scrollBar = bar.gameObject;
        knob.style = styles.horizontal;
        knob.scrollSpeed = 4;
        SettingsPanel panels = Widget<SettingsPanel>("SettingsPanel");
        panels.audioPanel = Level.Obj("AudioPanel");
        panels.inputPanel = Level.Obj("InputPanel");
        panels.videoPanel = Level.Obj("VideoPanel");
        // The video panel starts inactive; after the first frame it is the only panel showing and
        // the other two are hidden.
        panels.videoPanel.SetActive(false);
        Engine.Step(0.02f);
        Assert.True(panels.videoPanel.activeSelf && !panels.audioPanel.activeSelf && !panels.inputPanel.activeSelf);
        // The random label shows one of the three listed texts.
        Assert.Contains(rng.GetComponent<UILabel>().text, rng.textList);

        // Selecting the tipped object writes its text into the tooltip label.
        UICamera.selectedObject = tipped.gameObject;
        Engine.Step(0.02f);
        Assert.Equal("Change the volume", tip.text);
        Engine.Send(button.gameObject, "OnMouseOver"); // hovering selects the button
        Engine.Step(0.02f);
        Assert.Same(button.gameObject, UICamera.selectedObject);
        // The button has no tip, so selecting it clears the tooltip.
        Assert.Equal("", tip.text);
        // While selected, the face takes the button's hover colour; deselecting restores its
        // original grey.
        Assert.Equal(button.hover, face.color);
        UICamera.selectedObject = null;
        Engine.Step(0.02f);
        Assert.Equal(new Color(0.5f, 0.5f, 0.5f, 1), face.color);

        bar.scrollValue = 0.25f;
        Engine.Step(0.02f);
        // With scrollSpeed 4 and the horizontal style, a scroll value of 0.25 places the knob at x
        // 1.
        Assert.Equal(1f, knob.transform.position.x, 3);
        Engine.Run(1f); // the flashing label hides after showTime
        Assert.Equal(0f, flash.GetComponent<UILabel>().color.a);
        // A second later the label shows again at full alpha.
        Engine.Run(1f);
        Assert.Equal(1f, flash.GetComponent<UILabel>().color.a);
        Assert.Empty(Engine.errors);
    }
}
