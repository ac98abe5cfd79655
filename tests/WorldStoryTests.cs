/*
 * Covers the story side of WorldTests: world-state switching, hints and signs, the credits roll
 * with its finishing flags, and cutscene lines, voices and skipping. Scenes are registered with
 * Engine.AddScene builders that assign the test's captured locals. They are then loaded through
 * SceneManager and advanced with Engine frames or seconds. BuildCutscene assembles the cutscene
 * scene shared by the last two tests.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public partial class WorldTests
{
    [Fact]
    public void WorldStateSwitchesTheObjectsOfTheStoredStateAndATriggerMovesTheWorldOn()
    {
        // The Town builder runs again on each load, so these captured locals are rebound to the
        // fresh objects every time the scene is loaded.
        GameObject calm = null, fire = null, walker = null;
        TextMeshProUGUI label = null;
        MessageOnScreen messages = null;
        Engine.AddScene("Town", () =>
        {
            messages = Messages();
            calm = new GameObject("Calm");
            fire = new GameObject("Fire");
            WorldStateManager world = Add<WorldStateManager>("World");
            world.WorldState_1_Activate = new[] { calm };
            world.WorldState_1_Deactivate = new[] { fire, null };
            world.WorldState_3_Activate = new[] { fire };
            world.WorldState_3_Deactivate = new[] { calm };
            world.DebugWorldState = label = Add<TextMeshProUGUI>("Label");
            // The trigger sits at x = 5, and reaching it is what moves the stored state to 3.
            Trigger<WorldStateTrigger>(5).nextWorldState = 3;
            walker = Walker();
        });
        SceneManager.LoadScene("Town");
        Engine.Frame();
        // On first load calm is active, fire is inactive and the debug label reads Start.
        Assert.Equal((true, false, "Start"), (calm.activeSelf, fire.activeSelf, label.text));

        MoveTo(walker, 5);
        // The trigger stores the new state, shows its message and removes itself. The objects
        // already in the scene keep their state until Town is loaded again.
        Assert.Equal(3, Data.WorldState);
        Assert.Equal("The World has changed", messages.textObj.text);
        Assert.Null(Object.FindObjectOfType<WorldStateTrigger>());
        Assert.True(calm.activeSelf);

        SceneManager.LoadScene("Town");
        Engine.Frame();
        // Only the reload applies the state-3 lists, turning calm off and fire on and setting the
        // label to Danger.
        Assert.Equal((false, true, "Danger"), (calm.activeSelf, fire.activeSelf, label.text));

        // With ChangeState set, this trigger acts on load with no contact; no walker exists in
        // Escape.
        Engine.AddScene("Escape", () => { WorldStateTrigger t = Add<WorldStateTrigger>("OnArrival"); t.nextWorldState = 4; t.ChangeState = true; });
        SceneManager.LoadScene("Escape");
        Engine.Frame();
        Assert.Equal(4, Data.WorldState);
    }

    [Fact]
    public void AHintShowsItsLocalizedTextOnEntryAndTimesOutWhileASignNeedsTheAttackButtonHeldAndStaysLitAfterAHint()
    {
        Add<LocalizationManager>("Localization");
        MessageOnScreen messages = Messages();
        TextMeshPro text = messages.textObj;
        // The hint at x = 5 shows the localized text of CHECKPOINT on entry; the sign at x = 10
        // holds a literal message.
        Trigger<HintSystem>(5).TEXT_ID = "CHECKPOINT";
        TriggerMessage sign = Trigger<TriggerMessage>(10);
        sign.messageOnScreen = messages;
        sign.message = "Beware of the wolves";
        GameObject walker = Walker();
        Engine.Frame();
        Assert.False(text.enabled);

        MoveTo(walker, 5);
        Assert.Equal(("Checkpoint", true), (text.text, text.enabled));
        // After 2.1 seconds the hint has hidden its text again.
        Engine.Seconds(2.1f);
        Assert.False(text.enabled);

        MoveTo(walker, 10);
        // Entering the sign without the attack button leaves the hint's old text in place and
        // hidden.
        Assert.Equal(("Checkpoint", false), (text.text, text.enabled));
        MoveTo(walker, 5);
        // The attack button is held before re-entering the sign. Its message then shows, is still
        // shown three seconds later, and hides once the walker leaves to x = 20.
        Input.SetButton("Player1_Attack", true);
        MoveTo(walker, 10);
        Engine.Seconds(3);
        Assert.Equal(("Beware of the wolves", true), (text.text, text.enabled));
        MoveTo(walker, 20);
        Assert.False(text.enabled);
    }

    [Fact]
    public void CreditsRollAndUnlockTheirButtonSetTheFinishedFlagAndHardModeOnlyAfterTheFirstStage()
    {
        TMP_Text credits = null;
        Button button = null;
        GameObject picture = null;
        Engine.AddScene("MainMenu", () =>
        {
            Add<MainMenu>("Menu");
            DestroyWhenPlayerPref door = Add<DestroyWhenPlayerPref>("ReplayDoor");
            door.PlayerprefName = "Durchgespielt_24";
            DestroyWhenPlayerPref badge = Add<DestroyWhenPlayerPref>("HardBadge");
            badge.PlayerprefName = "HardModeBeaten";
        });
        Engine.AddScene("Stage_1", () => Add<FirstStageVisited>("Visited"));
        Engine.AddScene("Credits", () =>
        {
            FinalCredits roll = Add<FinalCredits>("Credits");
            roll.CreditText = credits = Add<TextMeshProUGUI>("Text");
            roll.button = button = Add<Button>("Back");
            picture = roll.ThePicture = new GameObject("Picture");
            picture.SetActive(false);
        });
        Engine.AddScene("Ending", () => Add<UnlockAlternateEndingAchievement>("Ending").NameOfPlayerPref = "AlternateEnding");
        bool Present(string name) => GameObject.Find(name) != null;
        void Load(string scene) { SceneManager.LoadScene(scene); Engine.Frame(); }

        // The first credits run is made without visiting Stage_1, and it leaves HardModeBeaten
        // unset even with Mode at 1.
        PlayerPrefs.SetInt("Mode", 1);
        Load("MainMenu");
        // Neither object is present while its pref is unset; each appears on a later MainMenu load
        // only after its pref has been written.
        Assert.False(Present("ReplayDoor") || Present("HardBadge"));
        Load("Credits");
        Assert.Equal(("HEIDELBERG 1693", false), (credits.text, button.interactable));
        // Timeline checked: the second line shows at 4 s and the closing line at 22 s, with the
        // button still locked. At 26 s the text clears, the button unlocks and the picture shows.
        Engine.Seconds(4);
        Assert.Equal("A Game Created by", credits.text);
        Engine.Seconds(18);
        Assert.Equal(("Thanks For Playing!", false, false), (credits.text, button.interactable, picture.activeSelf));
        Engine.Seconds(4);
        Assert.Equal(("", true, true), (credits.text, button.interactable, picture.activeSelf));
        // The finish flag is written as 1, while HardModeBeaten has no key at all yet.
        Assert.Equal((1, false), (PlayerPrefs.GetInt("Durchgespielt_24"), PlayerPrefs.HasKey("HardModeBeaten")));

        Load("MainMenu");
        Assert.Equal((true, false), (Present("ReplayDoor"), Present("HardBadge")));
        // Visiting Stage_1 writes VisitFirstStage. After the next credits and the Ending scene,
        // both menu objects show, HardModeBeaten and AlternateEnding read 1, and VisitFirstStage
        // is back to 0.
        Load("Stage_1");
        Assert.Equal(1, PlayerPrefs.GetInt("VisitFirstStage"));
        Load("Credits");
        Load("Ending");
        Load("MainMenu");
        Assert.Equal((true, true), (Present("ReplayDoor"), Present("HardBadge")));
        Assert.Equal((1, 1, 0), (PlayerPrefs.GetInt("HardModeBeaten"), PlayerPrefs.GetInt("AlternateEnding"), PlayerPrefs.GetInt("VisitFirstStage")));
    }

    /// <summary>
    /// Builds and loads an Intro scene holding the localization and progress managers and a
    /// one-shot audio source tagged Music_OneShots. The cutscene object carries an Animator,
    /// SkipCutscene, a timed loader to Stage_1 at the right entry, and a voice with a clip only for
    /// the first of three lines. Out parameters cannot be captured by a lambda, so the builder
    /// fills the locals t, v and s, which are copied out after the load frame.
    /// </summary>
    CutsceneTextChanger BuildCutscene(out TextMeshPro text, out AudioSource voice, out AudioSource oneShots)
    {
        TextMeshPro t = null;
        AudioSource v = null, s = null;
        CutsceneTextChanger changer = null;
        Engine.AddScene("Intro", () =>
        {
            Add<LocalizationManager>("Localization");
            Add<GameProgress>("GameProgress");
            s = Add<AudioSource>("OneShots");
            s.tag = "Music_OneShots";
            new GameObject("SkipText");
            GameObject scene = new GameObject("Cutscene", typeof(Animator), typeof(SkipCutscene));
            scene.AddComponent<LoadLevelAutomaticByTimer>().levelLink = Link("Stage_1", StageEnter.Right);
            CutsceneVoice voices = scene.AddComponent<CutsceneVoice>();
            voices.voiceAudio = v = scene.AddComponent<AudioSource>();
            voices.audioClips = new[] { new AudioClip { name = "Wilhelm" }, null, null };
            changer = scene.AddComponent<CutsceneTextChanger>();
            changer.Text = new[] { "INTRO_1", "INTRO_2", "SKIP" };
            changer.textContainer = t = Add<TextMeshPro>("Line");
            changer.cutsceneVoice = voices;
        });
        Engine.AddScene("Stage_1");
        SceneManager.LoadScene("Intro");
        Engine.Frame();
        text = t; voice = v; oneShots = s;
        return changer;
    }

    [Fact]
    public void ACutsceneShowsItsLinesWithTheirVoicesAndItsSkipLineLoadsTheNextLevel()
    {
        CutsceneTextChanger cutscene = BuildCutscene(out TextMeshPro text, out AudioSource voice, out _);
        cutscene.TextDisplay(0);
        Assert.Equal(("Intro", "Wilhelm"), (text.text, voice.played.Single().name));
        cutscene.TextDisplay(1);
        Assert.Equal(("Intro: Johann Wilhelm", 1), (text.text, voice.played.Count));
        cutscene.TextClear();
        Assert.Equal("", text.text);

        // The SKIP line shows its text and loads Stage_1 between 2.9 and 3.1 seconds, with entry
        // point 1.
        cutscene.TextDisplay(2);
        Assert.Equal("Skipping...", text.text);
        Engine.Seconds(2.9f);
        Assert.Equal("Intro", SceneManager.GetActiveScene().name);
        Engine.Seconds(0.2f);
        Assert.Equal(("Stage_1", 1), (SceneManager.GetActiveScene().name, Data.EntryPoint));
    }

    [Fact]
    public void ReleasingJumpOrEscapeSkipsTheCutscene()
    {
        // Runs the same check for the jump button and the Escape key. Holding plays nothing, the
        // release plays one one-shot within two frames, and Stage_1 is active two frames after
        // that.
        foreach (System.Action<bool> hold in new System.Action<bool>[] { b => Input.SetButton("Player1_Jump", b), b => Input.SetKey(KeyCode.Escape, b) })
        {
            BuildCutscene(out _, out _, out AudioSource oneShots);
            hold(true);
            Engine.Frame();
            Assert.Empty(oneShots.played);
            hold(false);
            Engine.Frames(2);
            Assert.Single(oneShots.played);
            Engine.Frames(2);
            Assert.Equal("Stage_1", SceneManager.GetActiveScene().name);
        }
    }
}
