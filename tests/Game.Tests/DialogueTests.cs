/*
 * Drives the conversation, narration, credits, movie and fade scripts through the engine loop and
 * checks what they show. Many tests build level E1L01 through Trigger, put a trigger holding the
 * script under test to the player's right, move the player into it with PlayerTo, and act through
 * Press and PressKey from EngineLoopTests; the menu-scene tests use Scene instead. The
 * conversation flag is static, so tests that open a conversation close it before they end. Most
 * tests finish by asserting that Engine.errors is empty.
 */
using UnityEngine;
using Xunit;
using static EngineLoopTests;

public class DialogueTests
{
    const float Dt = 0.02f;

    // The level, woken, with a trigger of the given script a few units right of the player.
    static T Trigger<T>() where T : Component
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        Engine.Step(Dt);
        GameObject go = Level.Obj("Talk", "Trigger", 4, 1);
        Level.Box(go, 1, 2, true);
        return Level.Add<T>(go);
    }

    /// <summary>
    /// Moves the player by setting its position directly, with y and z at 0, so the trigger's enter
    /// message comes from the physics pass of the next Engine.Step, once the boxes overlap.
    /// </summary>
    static void PlayerTo(float x) { GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(x, 0, 0); }

    [Fact]
    public void ConversationShowsEachLineWithItsSpeakerAndClipThenClosesForGood()
    {
        conversationDlg talk = Trigger<conversationDlg>();
        AudioClip hello = new AudioClip("hello", 5);
        talk.dialog = new[] { "Hello", "Bye" };
        talk.dialogName = new[] { "Ann", "Bob" };
        talk.scriptAudio = new[] { hello };
        talk.dialogPausesGame = true;
        talk.repeatable = false;
        gameController gc = gameController.Get();
        Engine.Step(Dt);
        // The interaction circle stays hidden until the player is inside the trigger, and shows
        // one step after PlayerTo.
        Assert.False(gc.circle.activeSelf);
        PlayerTo(4);
        Engine.Step(Dt);
        Assert.True(gc.circle.activeSelf);

        Press("Interact");
        Assert.Equal("Hello", gameController.dialogLabel.text);
        Assert.Equal("Ann", gameController.dialogNameLabel.text);
        Assert.Equal("1 of 2", gameController.dialogCountLabel.text);
        // scriptAudio holds one clip for two lines; opening the first line plays that clip through
        // the controller's narrativeAudio.
        Assert.Same(hello, gc.narrativeAudio.clip);
        Assert.True(gc.narrativeAudio.isPlaying);
        Assert.True(gameController.dialogue.activeSelf);
        // With dialogPausesGame set, opening the conversation hides the circle and stops time at
        // timeScale 0.
        Assert.False(gc.circle.activeSelf);
        Assert.Equal(0, Time.timeScale);

        Press("Interact");
        Assert.Equal("Bye", gameController.dialogLabel.text);
        Assert.Equal("Bob", gameController.dialogNameLabel.text);
        Assert.Equal("2 of 2", gameController.dialogCountLabel.text);
        Press("Interact");
        // Pressing past the last line closes the panel, clears the label and sets timeScale back
        // to 1.
        Assert.False(gameController.dialogue.activeSelf);
        Assert.Equal("", gameController.dialogLabel.text);
        Assert.Equal(1, Time.timeScale);

        // With repeatable false, a further Interact while still in range opens nothing.
        Press("Interact");
        Assert.False(gameController.dialogue.activeSelf);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ABlankLineClosesTheConversationAndTheNextStartsAtTheFirstLine()
    {
        conversationDlg talk = Trigger<conversationDlg>();
        talk.dialog = new[] { "Hello", "", "Later" };
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Step(Dt);
        Press("Interact");
        // The second press reaches the blank line, which closes the conversation; the next opening
        // starts again at line one, and the count still includes the blank, giving 1 of 3.
        Press("Interact");
        Assert.False(gameController.dialogue.activeSelf);
        Press("Interact");
        Assert.Equal("Hello", gameController.dialogLabel.text);
        Assert.Equal("1 of 3", gameController.dialogCountLabel.text);
        Press("Interact"); // closes it, as conversationActive is static
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ConversationAutoStartsOnEntryAndPauseClosesIt()
    {
        conversationDlg talk = Trigger<conversationDlg>();
        talk.dialog = new[] { "Wait", "There" };
        talk.autoStartDialog = true;
        Engine.Step(Dt);
        PlayerTo(4);
        // autoStartDialog opens the first line on entry with no key press; timeScale stays 1, as
        // dialogPausesGame is not set in this test.
        Engine.Run(0.06f);
        Assert.Equal("Wait", gameController.dialogLabel.text);
        Assert.True(gameController.conversationActive);
        Assert.Equal(1, Time.timeScale);

        // Pause closes the open conversation and clears conversationActive rather than stopping
        // time.
        Press("Pause");
        Assert.False(gameController.dialogue.activeSelf);
        Assert.False(gameController.conversationActive);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void DyingMidConversationLeavesThePauseKeyWorkingInTheReloadedLevel()
    {
        LevelFlowTests.NewGame();
        Engine.Run(0.1f);
        GameObject go = Level.Obj("Talk", "Trigger", 4, 1);
        Level.Box(go, 1, 2, true);
        Level.Add<conversationDlg>(go).dialog = new[] { "Stay a while.", "Bye" };
        PlayerTo(4);
        Engine.Step(Dt);
        Press("Interact");
        Assert.Equal("Stay a while.", gameController.dialogLabel.text);
        // Kills the player while the conversation is open; the 3.5 s run spans the level's reload,
        // after which the lives label reads 2 and the static flag is clear, so Pause still toggles
        // timeScale to 0 and back to 1.
        Engine.Send(gameController.Get().gameObject, "KillPlayer", damType.physical);
        Engine.Run(3.5f);
        Assert.Equal("2", GameObject.FindGameObjectWithTag("LivesValue").GetComponent<UILabel>().text);
        Assert.False(gameController.conversationActive);
        Press("Pause");
        Assert.Equal(0, Time.timeScale);
        Press("Pause");
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void NarrationShowsEachLineLettingAShortClipPlayAndRemovesItsTrigger()
    {
        narrativeDialogue story = Trigger<narrativeDialogue>();
        // The 0.3 s clip is shorter than the 0.5 s delay, so the asserted times follow the delay:
        // One at 0.1 s, Two by 0.6 s, Three by 1.1 s, and the script gone by 2.2 s.
        AudioClip voice = new AudioClip("voice", 0.3f);
        story.script = new[] { "One", "Two", "Three" };
        story.scriptAudio = new[] { voice };
        story.timeDelay = 0.5f;
        gameController gc = gameController.Get();
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Run(0.1f);
        Assert.True(gc.narrativePanel.activeSelf);
        Assert.True(gc.dialoging);
        Assert.Equal("One", gc.narrativeLabel.text);
        Assert.Same(voice, gc.narrativeAudio.clip);
        Assert.True(gc.narrativeAudio.isPlaying);

        Engine.Run(0.5f);
        Assert.Equal("Two", gc.narrativeLabel.text);
        Engine.Run(0.5f);
        Assert.Equal("Three", gc.narrativeLabel.text);
        Engine.Run(1.1f);
        // A destroyed component tests false, so this checks that the narration has removed its own
        // script.
        Assert.False(story);
        Assert.False(gc.narrativePanel.activeSelf);
        Assert.False(gc.dialoging);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PauseSkipsTheNarration()
    {
        narrativeDialogue story = Trigger<narrativeDialogue>();
        story.script = new[] { "One", "Two" };
        gameController gc = gameController.Get();
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Run(0.1f);
        Assert.Equal("One", gc.narrativeLabel.text);

        // Pause ends the narration at once and removes its script, without stopping time.
        Press("Pause");
        Assert.False(story);
        Assert.False(gc.narrativePanel.activeSelf);
        Assert.False(gc.dialoging);
        Assert.Equal(1, Time.timeScale);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void PauseAndLeavingRangeLeaveAnUnopenedConversation()
    {
        conversationDlg talk = Trigger<conversationDlg>();
        talk.dialog = new[] { "Hi" };
        talk.dialogPausesGame = true;
        talk.repeatable = false;
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Step(Dt);
        // Pause while a conversation is in range but not yet opened shows the pause menu at
        // timeScale 0; the second Pause resumes play.
        Press("Pause");
        Assert.Equal(0, Time.timeScale);
        Assert.True(gameController.pauseMenu.activeSelf);
        Press("Pause");
        // Leaving range and coming back must still allow the first opening, since the conversation
        // was never opened, even with repeatable false.
        PlayerTo(0);
        Engine.Run(0.06f);
        PlayerTo(4);
        Engine.Step(Dt);
        Press("Interact");
        Assert.Equal("Hi", gameController.dialogLabel.text);
        Press("Interact"); // closes it, as conversationActive is static
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void ConversationStartedBeforeTheControllerPlaysItsClip()
    {
        conversationDlg talk = null;
        Level.Start(EngineLoopTests.Folder());
        System.Action<string> build = Engine.sceneBuilder;
        // Wraps the scene builder so the conversation's object is made before the level's own
        // objects, the game controller among them; the test then checks that the clip still plays
        // when the conversation opens.
        Engine.sceneBuilder = name => { talk = Level.Add<conversationDlg>(Level.Obj("Talk", "Trigger", 4, 1)); build(name); };
        Engine.LoadScene("E1L01");
        Level.Box(talk.gameObject, 1, 2, true);
        talk.dialog = new[] { "Hello" };
        talk.scriptAudio = new[] { new AudioClip("hello", 5) };
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Step(Dt);
        Press("Interact");
        Assert.Equal("Hello", gameController.dialogLabel.text);
        Assert.True(gameController.Get().narrativeAudio.isPlaying);
        Press("Interact"); // closes it, as conversationActive is static
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void NarrationHoldsALineForItsLongClipOrTheDelayThenEnds()
    {
        narrativeDialogue story = Trigger<narrativeDialogue>();
        story.script = new[] { "One", "Two", "Three" };
        // The one-second clip outlasts the 0.5 s delay: One is still shown at 0.9 s, Two by 1.3 s,
        // Three by 1.7 s, and the script is gone by 2.1 s.
        story.scriptAudio = new[] { new AudioClip("long", 1) };
        story.timeDelay = 0.5f;
        gameController gc = gameController.Get();
        Engine.Step(Dt);
        PlayerTo(4);
        Engine.Run(0.9f);
        Assert.Equal("One", gc.narrativeLabel.text);
        Engine.Run(0.4f);
        Assert.Equal("Two", gc.narrativeLabel.text);
        Engine.Run(0.4f);
        Assert.Equal("Three", gc.narrativeLabel.text);
        Engine.Run(0.4f);
        Assert.False(story);
    }

    [Fact]
    public void NarrationShowsTheLineAfterAnEmptyLine()
    {
        narrativeDialogue story = Trigger<narrativeDialogue>();
        story.script = new[] { "First.", "", "Last." };
        story.timeDelay = 0.5f;
        gameController gc = gameController.Get();
        Engine.Step(Dt);
        PlayerTo(4);
        // At 0.7 s the empty second line leaves the panel hidden; by 1.2 s the third line has
        // shown it again.
        Engine.Run(0.7f);
        Assert.False(gc.narrativePanel.activeSelf);
        Engine.Run(0.5f);
        Assert.True(gc.narrativePanel.activeSelf);
        Assert.Equal("Last.", gc.narrativeLabel.text);
    }

    // A scene that is not a level (a menu scene with its sceneController, next scene "MainMenu").
    static GameObject Scene(string name)
    {
        Level.Start(EngineLoopTests.Folder(), name);
        return Level.Obj("Screen");
    }

    [Fact]
    public void CreditsScrollUpThenLoadTheNextScene()
    {
        creditsMover credits = Level.Add<creditsMover>(Scene("Credits"));
        credits.target = Level.Obj("Names");
        credits.speed = 2;
        credits.endTime = 1;
        // At speed 2 the names stand near y 1 after 0.5 s while the scene is unchanged; once
        // endTime 1 s has passed, by 1.1 s, the next scene, MainMenu, has been loaded.
        Engine.Run(0.5f);
        Assert.Equal("Credits", Application.loadedLevelName);
        Assert.InRange(credits.target.transform.position.y, 0.9f, 1.1f);
        Engine.Run(0.6f);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void MoviePlaysPausesOnSpaceAndSkipsToTheNextScene()
    {
        GameObject screen = Scene("Intro");
        Level.Add<AdvancedMovieTexture>(Camera.main.gameObject);
        MovieTexture film = new MovieTexture();
        Level.Add<Renderer>(screen).material.mainTexture = film;
        Level.Add<AutoplayMovie>(screen).durationTime = 1;
        Engine.Step(Dt);
        Assert.True(film.isPlaying);
        // Space pauses the film; a full second spent paused leaves the scene unchanged, and only
        // after resuming does one more second of play load MainMenu.
        PressKey(KeyCode.Space);
        Assert.False(film.isPlaying);
        Engine.Run(1);
        Assert.Equal("Intro", Application.loadedLevelName);
        PressKey(KeyCode.Space);
        Assert.True(film.isPlaying);
        Engine.Run(1);
        Assert.Equal("MainMenu", Application.loadedLevelName);
        Assert.Empty(Engine.errors);
    }

    // Counts the frames in which the movie stands stopped after the scripts' Update.
    class MovieWatch : MonoBehaviour
    {
        public MovieTexture film;
        public int stopped;
        void LateUpdate() { if (!film.isPlaying) stopped++; }
    }

    [Fact]
    public void MenuMovieRestartsEveryDurationAndKeepsPlaying()
    {
        GameObject screen = Scene("MainMenu");
        MovieTexture film = new MovieTexture();
        Level.Add<Renderer>(screen).material.mainTexture = film;
        Level.Add<AutoplayMovieMainMenu>(screen).durationTime = 0.5f;
        MovieWatch watch = Level.Add<MovieWatch>(screen);
        watch.film = film;
        // Over 2.1 s with a 0.5 s duration the film restarts about four times; the test expects
        // three or four frames seen stopped, roughly one per restart, and the film playing at the
        // end.
        Engine.Run(2.1f);
        Assert.True(film.isPlaying);
        Assert.InRange(watch.stopped, 3, 4);
        Assert.Empty(Engine.errors);
    }

    [Fact]
    public void BlackwallFadesInAfterItsDelayAndOutWhenAsked()
    {
        Level.Start(EngineLoopTests.Folder(), "E1L01");
        UISprite wall = GameObject.Find("Blackwall").GetComponent<UISprite>();
        Engine.Step(Dt);
        // After the first step the wall is opaque, still opaque 0.4 s later, and fully clear by
        // about 1.8 s.
        Assert.Equal(1, wall.color.a);
        Engine.Run(0.4f);
        Assert.Equal(1, wall.color.a);
        Engine.Run(1.4f);
        Assert.Equal(0, wall.color.a);

        // OnGoal fades the wall back in to full opacity.
        gameController.Get().OnGoal();
        Engine.Run(1.3f); // all ten steps, as the fade in
        Assert.Equal(1, wall.color.a);
        Assert.Empty(Engine.errors);
    }
}
