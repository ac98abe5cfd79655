/*
 * Tests the menu layer through a simulated engine. Each test registers scenes with
 * Engine.AddScene, and their builder lambdas create the components whenever that scene loads. The
 * test then clicks buttons, sets input axes and buttons, and advances frames or seconds. Finally
 * it checks the active scene name, labels, PlayerPrefs, the unlock save file and mixer levels.
 * Builders run again on every load, so the locals they assign always point at the newest instance
 * after a LoadScene. MenuTest adds three shared helpers: a button factory, the active scene name,
 * and a one-frame press.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public abstract class MenuTest : GameTest
{
    /// <summary>
    /// Creates the button through GameTest's Add and attaches the listener, so a later Click runs
    /// exactly the given action.
    /// </summary>
    protected static Button Button(string name, UnityAction click)
    {
        Button button = Add<Button>(name);
        button.onClick.AddListener(click);
        return button;
    }

    protected static string Active => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Holds the button for one frame and releases it for one more, so code reading either the held
    /// or the released state has had its frame before the test goes on.
    /// </summary>
    protected static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }
}

public class MenuTests : MenuTest
{
    [Fact]
    public void DifficultyButtonTogglesTheModeAndItsLabel()
    {
        // Set to 1 first, so the check after loading proves that opening the menu writes it back
        // to 0.
        PlayerPrefs.SetInt("VisitFirstStage", 1);
        TextMeshProUGUI label = null;
        Button toggle = null;
        Engine.AddScene("MainMenu", () =>
        {
            MainMenu menu = Add<MainMenu>("Menu");
            // The label and toggle are captured inside the builder because they only exist once
            // the scene has loaded.
            menu._HardMode = label = Add<TextMeshProUGUI>("Mode_Text");
            toggle = Button("Difficulty", menu.DifficultyMode);
        });
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        Assert.Equal(("Normal", 0), (label.text, PlayerPrefs.GetInt("VisitFirstStage")));

        toggle.Click();
        Assert.Equal(("Hard", 1), (label.text, PlayerPrefs.GetInt("Mode")));
        toggle.Click();
        Assert.Equal(("Normal", 0), (label.text, PlayerPrefs.GetInt("Mode")));

        // Mode is read when the scene loads: a stored 1 makes the fresh label show Hard without
        // any click.
        PlayerPrefs.SetInt("Mode", 1);
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        Assert.Equal("Hard", label.text);

        // A mode value other than 0 or 1: the click leaves both the stored 7 and the Hard label
        // unchanged.
        PlayerPrefs.SetInt("Mode", 7);
        toggle.Click();
        Assert.Equal(("Hard", 7), (label.text, PlayerPrefs.GetInt("Mode")));
    }

    [Fact]
    public void DeleteDataWipesThePrefsRewritesTheUnlocksAndGoesBackToTheBootScene()
    {
        PlayerPrefs.SetInt("Mode", 1);
        PlayerPrefs.SetFloat("MusicVolume", 0.9f);
        // The unlock file is written with three entries, so the check below shows the reset keeps
        // only the MainMenu entry.
        File.WriteAllText(SaveFile("LevelUnlocked.txt"), "MainMenu!Level_1!Level_2!");
        Button delete = null;
        // Registered without a builder, so it exists only as the target DeleteData loads.
        Engine.AddScene("InitAndChecksAndLogo");
        Engine.AddScene("MainMenu", () => delete = Button("Delete", Add<MainMenu>("Menu").DeleteData));
        SceneManager.LoadScene("MainMenu");
        Engine.Frame();

        delete.Click();
        Assert.Equal("InitAndChecksAndLogo", Active);
        // The first test shows that loading the menu writes VisitFirstStage, so its absence here
        // shows DeleteData removes that key too.
        Assert.False(PlayerPrefs.HasKey("Mode") || PlayerPrefs.HasKey("MusicVolume") || PlayerPrefs.HasKey("VisitFirstStage"));
        Assert.Equal("MainMenu!" + Environment.NewLine, File.ReadAllText(SaveFile("LevelUnlocked.txt")));
    }

    [Fact]
    public void MenuButtonsLoadScenesByNameAndByNumberWithEntryTheMapTheMenuRestartAndQuit()
    {
        var b = new Dictionary<string, Button>();
        MainMenu menu = null;
        // The same builder is registered for all four scenes, so whichever scene is loaded has a
        // MainMenu and refills the dictionary with fresh buttons. The registration order also
        // fixes the scene numbers: 0 boot, 1 menu, 2 map, 3 level.
        foreach (string scene in new[] { "InitAndChecksAndLogo", "MainMenu", "Map_Screen", "Level_1" })
            Engine.AddScene(scene, () =>
            {
                MainMenu m = menu = Add<MainMenu>("Menu");
                b["Play"] = Button("Play", () => m.LoadScene("Level_1"));
                // By the registration order, LoadScene(3, 2) opens Level_1 and stores 2 as the
                // entry point; LoadScene(2, 0) below opens Map_Screen with entry 0.
                b["Stage"] = Button("Stage", () => m.LoadScene(3, 2));
                b["MapEntry"] = Button("MapEntry", () => m.LoadScene(2, 0));
                b["Map"] = Button("Map", m.LoadMap);
                b["Menu"] = Button("Menu", m.LoadMainMenu);
                b["Restart"] = Button("Restart", m.RestartScene);
                b["Exit"] = Button("Exit", m.ExitProgram);
            });
        // No frame is advanced before the clicks, so the buttons work as soon as the builder has
        // run.
        SceneManager.LoadScene("MainMenu");

        b["Play"].Click();
        Assert.Equal("Level_1", Active);
        MainMenu before = menu;
        b["Restart"].Click();
        Assert.Equal("Level_1", Active);
        // After the restart, the old instance compares equal to null because it was destroyed,
        // while the builder has assigned a new one.
        Assert.True(before == null && menu != null);
        b["Map"].Click();
        Assert.Equal("Map_Screen", Active);
        b["Menu"].Click();
        Assert.Equal("MainMenu", Active);
        // The entry point is read from this shared TemporaryData asset after each numbered load.
        TemporaryData data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        b["Stage"].Click();
        Assert.Equal(("Level_1", 2), (Active, data.EntryPoint));
        b["MapEntry"].Click();
        Assert.Equal(("Map_Screen", 0), (Active, data.EntryPoint));
        // The simulated engine only records the quit request, so the test can observe Exit without
        // the process ending.
        Assert.False(Engine.QuitRequested);
        b["Exit"].Click();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void StickMenuMovesItsSelectionWithTheVerticalAxisAndStartsTheMap()
    {
        Engine.AddScene("Map_Screen");
        var buttons = new A_UI_Button[4];
        // Each button gets a SpriteRenderer because the check below reads the selection through
        // its colour: white when idle, red when selected.
        for (int i = 0; i < 4; i++) buttons[i] = new GameObject("B" + i, typeof(SpriteRenderer)).AddComponent<A_UI_Button>();
        A_UI_MainMenu menu = Add<A_UI_MainMenu>("Menu");
        (menu.B_StartGame, menu.B_Options, menu.B_Credits, menu.B_Exit) = (buttons[0], buttons[1], buttons[2], buttons[3]);
        int Selected() => Array.FindIndex(buttons, x => x.isSelected);
        // Holds the stick for the given frames, then centres it for two frames so the menu sees
        // the release before the next hold.
        void Hold(float axis, int frames) { Input.SetAxis("Vertical", axis); Engine.Frames(frames); Input.SetAxis("Vertical", 0); Engine.Frames(2); }

        Engine.Frame();
        Assert.Equal(0, Selected());
        // A short three-frame hold downward moves the selection exactly one step, from Start (0)
        // to Options (1).
        Hold(-1f, 3);
        Assert.Equal(1, Selected());
        Assert.Equal((Color.white, Color.red), (buttons[0].GetComponent<SpriteRenderer>().color, buttons[1].GetComponent<SpriteRenderer>().color));

        // Pressing A on Options leaves the active scene as it was, so only the start entry loads a
        // scene.
        Input.SetButton("A", true);
        Engine.Frames(2);
        Input.SetButton("A", false);
        Assert.Equal("", Active);

        // A 40-frame hold downward from Options ends on Exit, the last entry, and the hold back up
        // ends on Start.
        Hold(-1f, 40);
        Assert.Equal(3, Selected());
        Hold(1f, 40);
        Assert.Equal(0, Selected());
        Input.SetButton("A", true);
        Engine.Frames(2);
        Assert.Equal("Map_Screen", Active);
    }

    [Fact]
    public void MenuEntriesShowTheirTextGrowAndSoundOnPointerAndSelection()
    {
        // ButtonSound plays its clip through the AudioSource tagged Music_OneShots; its played
        // list is checked at the end.
        AudioSource oneShots = new GameObject("OneShots", typeof(AudioSource)) { tag = "Music_OneShots" }.GetComponent<AudioSource>();
        TextMeshProUGUI central = Add<TextMeshProUGUI>("Central");
        EventSystem events = Add<EventSystem>("EventSystem");
        GameObject list = new GameObject("List");
        AudioClip click = new AudioClip();
        // Builds one entry as a text object under the shared list, with its own
        // HighlightedShowText, an optional Image, and a ButtonSound using the shared click clip.
        HighlightedShowText Entry(string text, bool withImage)
        {
            GameObject go = new GameObject(text, typeof(TextMeshProUGUI));
            go.transform.SetParent(list.transform);
            HighlightedShowText h = go.AddComponent<HighlightedShowText>();
            h.CentralTextElement = central;
            h.localTextElement = go.GetComponent<TextMeshProUGUI>();
            h.localTextElement.text = text;
            if (withImage) h.image = go.AddComponent<Image>();
            ButtonSound sound = go.AddComponent<ButtonSound>();
            sound.UISound = click;
            return h;
        }
        HighlightedShowText play = Entry("Play", true), options = Entry("Options", false);
        central.text = "old";
        Engine.Frame();
        // The first frame clears whatever the central text held before.
        Assert.Equal("", central.text);

        // On pointer enter the entry shows its text centrally, grows to scale 3 and tints its
        // image red. It also becomes the last child of the list, index 1 of 2, so it is drawn
        // above its sibling.
        EventSystem.PointerEnter(play.gameObject);
        Assert.Equal(("Play", new Vector3(3, 3, 3), Color.red), (central.text, play.transform.localScale, play.image.color));
        Assert.Same(play.transform, list.transform.GetChild(1));
        // Pointer exit restores scale and colour but leaves the central text as it was.
        EventSystem.PointerExit(play.gameObject);
        Assert.Equal(("Play", Vector3.one, Color.white), (central.text, play.transform.localScale, play.image.color));

        events.SetSelectedGameObject(options.gameObject);
        Assert.Equal(("Options", new Vector3(3, 3, 3)), (central.text, options.transform.localScale));
        events.SetSelectedGameObject(play.gameObject);
        Assert.Equal(("Play", Vector3.one), (central.text, options.transform.localScale));
        // Three sounds in total: enter on Play, then the selections of Options and Play. The
        // pointer exit adds none.
        Assert.Equal(new[] { click, click, click }, oneShots.played);
    }

    [Fact]
    public void TextsComeInTheChosenLanguageAndSwitchingChangesLaterTexts()
    {
        LocalizationManager localization = Add<LocalizationManager>("Localization");
        // ID 1 is the language whose texts are checked as German below, and 0 is English.
        localization.currentLanguageID = 1;
        TextMeshLocalizer Localizer(string id, bool world)
        {
            TextMeshLocalizer l = Add<TextMeshLocalizer>(id);
            l.TextID = id;
            l.textUI = Add<TextMeshProUGUI>(id + "_UI");
            if (world) l.text3D = Add<TextMeshPro>(id + "_3D");
            return l;
        }
        TextMeshLocalizer play = Localizer("PLAY", true), mode = Localizer("NORMAL_MODE", false);
        IngameMenu menu = Add<IngameMenu>("IngameMenu");
        Button english = Button("English", () => menu.SetLanguage(0)), german = Button("Deutsch", () => menu.SetLanguage(1));
        Engine.Frame();
        Assert.Equal(("Spielen", "Spielen", "Normaler Modus"), (play.text3D.text, play.textUI.text, mode.textUI.text));

        // Switching to English changes what GetText returns and what newly created localizers
        // show. The earlier PLAY text keeps its German value, because switching does not refresh
        // texts already shown.
        english.Click();
        Assert.Equal("You are dead", localization.GetText("DEAD"));
        TextMeshLocalizer later = Localizer("HARD_MODE", true);
        Engine.Frame();
        Assert.Equal(("Hard mode", "Hard mode", "Spielen"), (later.text3D.text, later.textUI.text, play.textUI.text));
        // An unknown key comes back unchanged as its own text.
        Assert.Equal("NO_SUCH_KEY", localization.GetText("NO_SUCH_KEY"));

        german.Click();
        Assert.Equal("Du bist tot", localization.GetText("DEAD"));
    }

    /// <summary>
    /// Reads the mixer's exposed parameter; the success flag from GetFloat is discarded.
    /// </summary>
    static float Db(AudioMixer mixer, string name) { mixer.GetFloat(name, out float value); return value; }

    [Fact]
    public void VolumeSlidersSetTheMixersInDecibelsKeepTheValuesAndInitMusicAppliesThemAtTheNextStart()
    {
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        PlayerPrefs.SetFloat("SoundVolume", 0.2f);
        PlayerPrefs.SetFloat("VoiceVolume", 0.3f);
        AudioMixer music = new AudioMixer(), sound = new AudioMixer(), voices = new AudioMixer();
        MusicVolumeChange options = null;
        Engine.AddScene("Options", () =>
        {
            MusicVolumeChange o = options = Add<MusicVolumeChange>("Options");
            (o.audioMixer_Music, o.audioMixer_Sound, o.audioMixer_Voices) = (music, sound, voices);
            (o.MusicSlider, o.SoundSlider, o.VoiceSlider) = (Add<Slider>("Music"), Add<Slider>("Sound"), Add<Slider>("Voice"));
            // The listeners drop the new value and call the parameterless setters.
            o.MusicSlider.onValueChanged.AddListener(v => o.SetMusicLvl());
            o.SoundSlider.onValueChanged.AddListener(v => o.SetSoundLvl());
            o.VoiceSlider.onValueChanged.AddListener(v => o.SetVoiceLvl());
        });
        Engine.AddScene("Level_1", () =>
        {
            InitMusic init = Add<InitMusic>("InitMusic");
            (init.audioMixer_Music, init.audioMixer_Sound, init.audioMixer_Voices) = (music, sound, voices);
        });
        SceneManager.LoadScene("Options");
        // Checked without a frame: loading Options has already set each slider and mixer from
        // PlayerPrefs. Each level is 20·log10 of the linear value: 0.5 gives −6.021 dB, 0.2 gives
        // −13.979 and 0.3 gives −10.458.
        Assert.Equal(0.5f, options.MusicSlider.value);
        Assert.Equal(-6.021, Db(music, "MusicVolume"), 3);
        Assert.Equal(-13.979, Db(sound, "SoundVolume"), 3);
        Assert.Equal(-10.458, Db(voices, "VoiceVolume"), 3);

        // Moving a slider updates its mixer at once: 1 gives 20·log10(1) = 0 dB and 0.1 gives −20
        // dB.
        options.MusicSlider.value = 1f;
        options.SoundSlider.value = 0.1f;
        Assert.Equal(0, Db(music, "MusicVolume"), 3);
        Assert.Equal(-20, Db(sound, "SoundVolume"), 3);

        // The slider values are saved by the time the next scene loads, and the untouched voice
        // level stays at 0.3.
        SceneManager.LoadScene("Level_1");
        Assert.Equal((1f, 0.1f, 0.3f), (PlayerPrefs.GetFloat("MusicVolume"), PlayerPrefs.GetFloat("SoundVolume"), PlayerPrefs.GetFloat("VoiceVolume")));
        // The mixers are forced to −80 dB, so the values seen after the frame can only come from
        // InitMusic reapplying the saved settings.
        music.SetFloat("MusicVolume", -80);
        sound.SetFloat("SoundVolume", -80);
        Engine.Frame();
        Assert.Equal(0, Db(music, "MusicVolume"), 3);
        Assert.Equal(-20, Db(sound, "SoundVolume"), 3);
        Assert.Equal(-10.458, Db(voices, "VoiceVolume"), 3);
    }

    [Fact]
    public void GalleryStepsThroughPicturesWithCaptionsAndCounterAndMenuGoesBack()
    {
        Engine.AddScene("MainMenu");
        // The gallery object also carries a MainMenu component, created alongside it.
        GalleryMenu gallery = new GameObject("Gallery", typeof(MainMenu)).AddComponent<GalleryMenu>();
        gallery.ImageLink = Add<SpriteRenderer>("Image");
        gallery.textLink = Add<TextMeshPro>("Caption");
        gallery.textLinkCounter = Add<TextMeshPro>("Counter");
        gallery.localizationManager = Add<LocalizationManager>("Localization");
        gallery.audioSource = Add<AudioSource>("Sound");
        gallery.clickSound = new AudioClip();
        Sprite[] pictures = { new Sprite(), new Sprite(), new Sprite() };
        string[] keys = { "STAGE_3", "STAGE_6", "STAGE_7" };
        // Each element pairs a picture with a localization key, and the caption shown is that
        // key's text.
        gallery.galleryElement = Array.ConvertAll(new[] { 0, 1, 2 }, i => new GalleryElement { sprite = pictures[i], text = keys[i] });
        // Checks that the counter is one-based out of three, and that the caption and sprite match
        // picture i.
        void Shows(int i, string caption) =>
            Assert.Equal((i + 1 + "/3", caption, pictures[i]), (gallery.textLinkCounter.text, gallery.textLink.text, gallery.ImageLink.sprite));
        // After each hold the stick is centred and 0.3 seconds pass, so the next hold counts as
        // new input.
        void Hold(float axis, int frames) { Input.SetAxis("Player1_Horizontal", axis); Engine.Frames(frames); Input.SetAxis("Player1_Horizontal", 0); Engine.Seconds(0.3f); }

        Engine.Frame();
        Shows(0, "The Monastery");
        // Moving left from the first picture stays there but still plays the click sound once.
        Hold(-1f, 1);
        Shows(0, "The Monastery");
        Assert.Single(gallery.audioSource.played);
        Hold(1f, 1);
        Shows(1, "The Old Bridge");
        // A 30-frame hold to the right from the second picture ends on the third and last one.
        Hold(1f, 30);
        Shows(2, "Heidelberg");

        // Holding Menu does not change the scene; it loads MainMenu on the frame after the button
        // is released.
        Input.SetButton("Menu", true);
        Engine.Frame();
        Assert.Equal("", Active);
        Input.SetButton("Menu", false);
        Engine.Frame();
        Assert.Equal("MainMenu", Active);
    }

    [Fact]
    public void IdleDemoReloadsAfterThirtySecondsShowsTheLastTenAndInputRestartsTheCountdown()
    {
        int loads = 0;
        TextMeshPro text = null;
        Engine.AddScene("Demo", () =>
        {
            // Counts every load of the Demo scene, since each load runs the builder again.
            loads++;
            Add<DemoTimer>("DemoTimer").text = text = Add<TextMeshPro>("Countdown");
        });
        SceneManager.LoadScene("Demo");
        // With 15 of the 30 seconds left the countdown stays hidden. At 22.5 s the remaining 7.5
        // shows as 8.
        Engine.Seconds(15);
        Assert.Equal("", text.text);
        Engine.Seconds(7.5f);
        Assert.Equal("Refresh in Seconds: 8", text.text);

        // A 0.3 deflection does not count as activity, but −0.8 does and hides the countdown
        // again.
        Input.SetAxis("Player1_Horizontal", 0.3f);
        Engine.Frame();
        Assert.Equal("Refresh in Seconds: 8", text.text);
        Input.SetAxis("Player1_Horizontal", -0.8f);
        Engine.Frame();
        Input.SetAxis("Player1_Horizontal", 0);
        Engine.Frame();
        Assert.Equal("", text.text);

        // 25 seconds after the reset the text shows 5, which is 30 − 25, and no reload has
        // happened yet.
        Engine.Seconds(25);
        Assert.Equal(("Refresh in Seconds: 5", 1), (text.text, loads));
        // A jump press restarts the countdown: 29 seconds later there is still only one load, and
        // the reload follows once the full 30 seconds have passed.
        Press("Player1_Jump");
        Engine.Seconds(29);
        Assert.Equal(1, loads);
        Engine.Seconds(1.5f);
        Assert.Equal((2, ""), (loads, text.text));
    }
}
