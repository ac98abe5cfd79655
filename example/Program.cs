// The start: does Unity's part for the game's scripts and no more. It registers the boot scene, the main menu
// and one playable level (builders stand in for the scene files), loads the boot scene and runs frames with
// scripted input: the boot check goes to the menu, the menu's button starts the level, the player walks,
// jumps and shoots an enemy. It prints what changes.
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    static Button startButton;
    static PlayerRig rig;
    static LivingThing enemy;

    static void Main()
    {
        Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "platformer-example", "save");
        Debug.echo = false;
        Engine.AddScene("InitAndChecksAndLogo", () =>
        {
            new GameObject("Localization").AddComponent<LocalizationManager>();
            GameObject check = new GameObject("Check", typeof(AudioSource));
            check.AddComponent<CheckSystem>().systemDisplay = new GameObject("Display").AddComponent<TextMeshProUGUI>();
        });
        Engine.AddScene("MainMenu", () =>
        {
            MainMenu menu = new GameObject("MainMenu").AddComponent<MainMenu>();
            startButton = new GameObject("Start_Button").AddComponent<Button>();
            startButton.onClick.AddListener(() => menu.LoadScene("Level_1"));
        });
        Engine.AddScene("Level_1", () =>
        {
            rig = PlayerRig.Build();
            enemy = PlayerRig.Enemy("Zombie", new Vector2(8f, 1f), health: 1);
        });

        SceneManager.LoadScene("InitAndChecksAndLogo");
        Print("boot check");
        Run(() => SceneManager.GetActiveScene().name == "MainMenu");
        Print("boot check done");
        Engine.Frames(5);
        startButton.Click();
        Engine.Seconds(1f);
        Print("level start");

        Input.SetAxis(PlayerRig.Horizontal, 1f);
        Engine.Seconds(0.5f);
        Input.SetAxis(PlayerRig.Horizontal, 0f);
        Engine.Seconds(0.3f);
        Print("walked right");

        Input.SetButton(PlayerRig.Jump, true);
        Engine.Seconds(0.3f);
        Input.SetButton(PlayerRig.Jump, false);
        Print("jumping");
        Run(() => rig.Body.m_Grounded);
        Print("landed");
        Engine.Seconds(0.5f);

        Input.SetButton(PlayerRig.Aim, true);
        Engine.Frames(2);
        Input.SetButton(PlayerRig.Attack, true);
        Engine.Frame();
        Input.SetButton(PlayerRig.Attack, false);
        Engine.Seconds(0.6f);
        Input.SetButton(PlayerRig.Aim, false);
        Print("shot the enemy");
    }

    static void Run(Func<bool> until)
    {
        for (int i = 0; i < 3000 && !until(); i++) Engine.Frame();
    }

    static void Print(string step)
    {
        string line = $"{Time.time,6:F2}s  {step,-16} scene {SceneManager.GetActiveScene().name}";
        if (rig != null && rig.Character != null)
            line += $"  player {rig.Position}  health {rig.Health.Health}  ammo {rig.Bullets.normalBullets}"
                + $"  score {rig.Progress.GetScore()}  enemy health {(enemy != null ? enemy.Health.ToString() : "dead")}";
        Console.WriteLine(line);
    }
}
