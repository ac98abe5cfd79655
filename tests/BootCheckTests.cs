/*
 * Checks the boot scene, whose builder wires a CheckSystem to a text display next to a
 * LocalizationManager, and which is expected to end in MainMenu. The first test starts with no
 * prefs or files and expects default volumes, a default highscore list and the unlocked level to
 * be written; the second presets them, switches the language to German through a button in a
 * Level_1 scene, and expects them kept and German reported.
 */
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootCheckTests : GameTest
{
    /// <summary>
    /// Set by the boot scene's builder each time that scene loads, so after the second LoadScene in
    /// the later-boot test it points at the new display.
    /// </summary>
    TextMeshProUGUI display;

    void RegisterScenes()
    {
        Engine.AddScene("InitAndChecksAndLogo", () =>
        {
            new GameObject("Localization").AddComponent<LocalizationManager>();
            GameObject check = new GameObject("Check", typeof(AudioSource));
            display = new GameObject("Display").AddComponent<TextMeshProUGUI>();
            check.AddComponent<CheckSystem>().systemDisplay = display;
        });
        Engine.AddScene("MainMenu");
    }

    void RunUntilMenu()
    {
        // Stops after 2000 frames, so a boot that never reaches MainMenu fails the following
        // assertion instead of hanging.
        for (int i = 0; i < 2000 && SceneManager.GetActiveScene().name != "MainMenu"; i++) Engine.Frame();
    }

    [Fact]
    public void FirstBootWritesDefaultsAndFilesThenLoadsTheMainMenu()
    {
        RegisterScenes();
        SceneManager.LoadScene("InitAndChecksAndLogo");
        Engine.Seconds(1.6f);
        Assert.Equal("Language = English\n", display.text);
        RunUntilMenu();

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0.5f, PlayerPrefs.GetFloat("MusicVolume"));
        Assert.Equal(0.2f, PlayerPrefs.GetFloat("SoundVolume"));
        Assert.Equal(0.3f, PlayerPrefs.GetFloat("VoiceVolume"));
        Assert.Equal("XXX,1000!XXX,900!XXX,800!XXX,700!XXX,600!XXX,500!XXX,400!XXX,300!XXX,200!XXX,100!", File.ReadAllText(SaveFile("Highscore.txt")).Trim());
        Assert.Equal("InitAndChecksAndLogo!", File.ReadAllText(SaveFile("LevelUnlocked.txt")).Trim());
    }

    [Fact]
    public void ALaterBootKeepsTheFilesAndThePrefs()
    {
        PlayerPrefs.SetFloat("MusicVolume", 0.9f);
        File.WriteAllText(SaveFile("Highscore.txt"), "AAA,5!");
        File.WriteAllText(SaveFile("LevelUnlocked.txt"), "Level_1!");
        RegisterScenes();
        UnityEngine.UI.Button german = null;
        Engine.AddScene("Level_1", () =>
        {
            new GameObject("Localization").AddComponent<LocalizationManager>();
            IngameMenu menu = new GameObject("IngameMenu").AddComponent<IngameMenu>();
            german = new GameObject("Deutsch").AddComponent<UnityEngine.UI.Button>();
            german.onClick.AddListener(() => menu.SetLanguage(1));
        });
        SceneManager.LoadScene("Level_1");
        Engine.Frame();
        german.Click();
        SceneManager.LoadScene("InitAndChecksAndLogo");
        Engine.Seconds(1.6f);
        Assert.Equal("Language = German\n", display.text);
        for (int i = 0; i < 2000 && !display.text.StartsWith("Levels Found"); i++) Engine.Frame();
        RunUntilMenu();

        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("MusicVolume"));
        // Only MusicVolume was preset, and the test expects the boot not to add a SoundVolume
        // default in that case.
        Assert.False(PlayerPrefs.HasKey("SoundVolume"));
        Assert.Equal("AAA,5!", File.ReadAllText(SaveFile("Highscore.txt")));
        Assert.Equal("Level_1!", File.ReadAllText(SaveFile("LevelUnlocked.txt")));
    }
}
