/*
 * Drives the pause menu, its toggle, the statistics and inventory pages and the in-game cursor
 * through frames, key presses and button clicks. The tests check the active scene, Time.timeScale,
 * Cursor.visible and PlayerPrefs. PauseMenu builds a menu by hand and records its buttons by name
 * in the shared buttons field. It is also passed as the setup for level scenes, so menu and
 * buttons refer to the most recently loaded level's objects. Tests call Engine.Frame before acting
 * so the components have started.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class MenuPauseTests : MenuTest
{
    /// <summary>
    /// Reassigned by each PauseMenu call, including each level load in the scene test.
    /// </summary>
    GameObject menu;
    EventSystem events;
    readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    void PauseMenu()
    {
        events = Add<EventSystem>("EventSystem");
        menu = new GameObject("Ingame_Menu") { tag = "IngameMenu" };
        IngameMenu ingame = menu.AddComponent<IngameMenu>();
        ingame.IngameMenuObj = menu;
        // Wires a button to an IngameMenu method and parents it under the menu, so it appears and
        // hides with the menu.
        void Entry(string name, UnityAction click)
        {
            buttons[name] = Button(name, click);
            buttons[name].transform.SetParent(menu.transform);
        }
        Entry("Play_Button", ingame.PlayGame);
        Entry("Restart", ingame.RestartScene);
        Entry("Next", ingame.NextScene);
        Entry("Previous", ingame.PreviousScene);
        Entry("Map", ingame.LoadMap);
        Entry("MainMenu", ingame.LoadMainMenu);
        Entry("Delete", ingame.DeleteData);
        Add<IngameMenuAppear>("MenuAppear");
    }

    [Fact]
    public void MenuButtonOpensThePauseMenuStopsTimeAndPlayResumes()
    {
        PauseMenu();
        Engine.Frame();
        // The menu is created active but must hide itself on the first frame.
        Assert.False(menu.activeSelf);

        // Two rounds show that resuming leaves the menu able to pause again.
        for (int round = 0; round < 2; round++)
        {
            Press("Menu");
            Assert.Equal((true, true, 0f), (menu.activeSelf, Cursor.visible, Time.timeScale));
            Assert.Same(buttons["Play_Button"].gameObject, events.currentSelectedGameObject);
            // With timeScale at 0, ten frames must leave Time.time unchanged.
            float paused = Time.time;
            Engine.Frames(10);
            Assert.Equal(paused, Time.time);

            buttons["Play_Button"].Click();
            Assert.Equal((false, false, 1f), (menu.activeSelf, Cursor.visible, Time.timeScale));
            Engine.Frame();
            Assert.True(Time.time > paused);
        }
    }

    [Fact]
    public void ToggleMenuShowsAndHidesTheCanvasTheMenuAndTheCursor()
    {
        EventSystem system = Add<EventSystem>("EventSystem");
        GameObject canvas = new GameObject("Canvas"), panel = new GameObject("Panel"), plain = new GameObject("PlainCanvas");
        Button resume = Add<Button>("Resume");
        resume.transform.SetParent(canvas.transform);
        ToggleIngameMenu toggle = Add<ToggleIngameMenu>("Toggle");
        (toggle.Canvas, toggle.IngameMenu, toggle.eventsystem, toggle.selectedButton) = (canvas, panel, system, resume);
        // A second toggle with only Canvas set must react to the same key press, even without the
        // panel, event system or button.
        Add<ToggleIngameMenu>("PlainToggle").Canvas = plain;
        Engine.Frame();
        Assert.False(canvas.activeSelf || plain.activeSelf);

        Press("Menu");
        Assert.True(canvas.activeSelf && panel.activeSelf && plain.activeSelf && Cursor.visible);
        Assert.Same(resume.gameObject, system.currentSelectedGameObject);
        Press("Menu");
        Assert.False(canvas.activeSelf || panel.activeSelf || plain.activeSelf || Cursor.visible);
    }

    [Fact]
    public void PauseMenuButtonsRestartStepScenesOpenTheMapTheMainMenuAndDeleteDataWithTimeRunningAgain()
    {
        foreach (string scene in new[] { "InitAndChecksAndLogo", "MainMenu", "Map_Screen", "Level_1", "Level_2", "Level_3" })
            Engine.AddScene(scene, scene.StartsWith("Level") ? PauseMenu : null);
        void Choose(string button, string scene)
        {
            Press("Menu");
            Assert.Equal(0f, Time.timeScale);
            buttons[button].Click();
            // Checks both the new scene and that timeScale is back to 1, because the press had
            // paused the game.
            Assert.Equal((scene, 1f), (Active, Time.timeScale));
            Engine.Frame();
        }
        SceneManager.LoadScene("Level_2");
        Engine.Frame();

        Choose("Next", "Level_3");
        Choose("Previous", "Level_2");
        GameObject before = menu;
        Choose("Restart", "Level_2");
        // Unity's == null is true for a destroyed object, so this shows Restart reloaded the scene
        // and PauseMenu built a new menu.
        Assert.True(before == null && menu != null);
        Choose("Previous", "Level_1");
        Choose("Map", "Map_Screen");
        // Map_Screen has no pause menu, so a level is loaded again before the next choice; the
        // same holds after MainMenu.
        SceneManager.LoadScene("Level_1");
        Choose("MainMenu", "MainMenu");
        SceneManager.LoadScene("Level_1");
        PlayerPrefs.SetInt("Mode", 1);
        PlayerPrefs.SetInt("FleshKills", 40);
        Choose("Delete", "InitAndChecksAndLogo");
        Assert.False(PlayerPrefs.HasKey("Mode") || PlayerPrefs.HasKey("FleshKills"));
    }

    [Fact]
    public void StatisticsPageShowsKillsDeathsHumanWorthWithNoDeathsAsOneAndModeAndRefreshesWhilePaused()
    {
        PlayerPrefs.SetInt("FleshKills", 10);
        Add<LocalizationManager>("Localization");
        IngameMenu_UltraMachine page = Add<IngameMenu_UltraMachine>("UltraMachine");
        (page.OptionMenu, page.SynopsisMenu, page.DebugMenu) = (new GameObject("Options"), new GameObject("Synopsis"), new GameObject("Debug"));
        page.Text_FleshKills = Add<TextMeshProUGUI>("Kills");
        page.Text_Deaths = Add<TextMeshProUGUI>("Deaths");
        page.Text_HumanWorth = Add<TextMeshProUGUI>("Worth");
        page.Text_Mode = Add<TextMeshProUGUI>("Mode");
        Button synopsis = Button("Synopsis", page.ToggleSynopsisMenu);
        // Human worth reads "<number> Human Worth"; the number must lie between 0.1 and 1 above
        // worthFrom, which is kills divided by deaths.
        void Shows(string kills, string deaths, float worthFrom, string mode)
        {
            Assert.Equal((kills, deaths, mode), (page.Text_FleshKills.text, page.Text_Deaths.text, page.Text_Mode.text));
            string[] worth = page.Text_HumanWorth.text.Split(' ', 2);
            Assert.Equal("Human Worth", worth[1]);
            Assert.InRange(float.Parse(worth[0]), worthFrom + 0.1f, worthFrom + 1f);
        }

        Engine.Frame();
        Assert.False(page.DebugMenu.activeSelf);
        // With no deaths saved, 10 kills give a base of 10, the same as with one death.
        Shows("10 Flesh Kills", "0 Deaths", 10f, "Normal mode");

        Time.timeScale = 0f;
        PlayerPrefs.SetInt("FleshKills", 21);
        PlayerPrefs.SetInt("PlayerDeaths", 3);
        PlayerPrefs.SetInt("Mode", 1);
        // One frame after the change the old kills still show, so the page does not refresh every
        // frame. After half a second, even at timeScale 0, it shows 21 / 3 = 7 and hard mode.
        Engine.Frame();
        Assert.Equal("10 Flesh Kills", page.Text_FleshKills.text);
        Engine.Seconds(0.5f);
        Shows("21 Flesh Kills", "3 Deaths", 7f, "Hard mode");

        // The synopsis starts shown: the first click hides it and the second shows it again.
        synopsis.Click();
        Assert.False(page.SynopsisMenu.activeSelf);
        synopsis.Click();
        Assert.True(page.SynopsisMenu.activeSelf);
    }

    [Fact]
    public void InventoryPageListsTheItemsTemporaryDataHoldsAfterANewGame()
    {
        TemporaryData data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        Add<Init_NewGame>("NewGame");
        // The first frame lets Init_NewGame reset TemporaryData before slots 0 and 4 are filled.
        Engine.Frame();
        data.Inventory[0] = "KEY_RED";
        data.Inventory[4] = "ORB_BLUE";
        GameObject element = Engine.Prefab(new GameObject("InventoryElement", typeof(TextMeshProUGUI)));
        IngameMenu_Inventory page = Add<IngameMenu_Inventory>("Inventory");
        page.InventoryElement = element;
        // Nothing is listed while the page is inactive, even across a frame.
        page.gameObject.SetActive(false);
        Engine.Frame();
        Assert.Equal(0, page.transform.childCount);

        data.Inventory[2] = "KEY_GOLD";
        page.gameObject.SetActive(true);
        Engine.Frame();
        // Slot 2 was filled before activation. The list follows slot order and leaves out empty
        // slots, which gives three entries.
        Assert.Equal(new[] { "KEY_RED", "KEY_GOLD", "ORB_BLUE" }, page.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));
    }

    [Fact]
    public void IngameCursorFollowsTheMouseAndShowsOnceMovedWhileMouseScenesShowTheSystemCursor()
    {
        Add<Camera>("Camera").tag = "MainCamera";
        GameObject.Find("Camera").transform.position = new Vector3(10, 5, -10);
        mouseCursor cursor = new GameObject("Cursor", typeof(SpriteRenderer)) { tag = "Cursor" }.AddComponent<mouseCursor>();
        SpriteRenderer sprite = cursor.GetComponent<SpriteRenderer>();
        Cursor.visible = true;
        Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
        Engine.Frame();
        // With the mouse at the screen centre, the cursor sits at the camera's x and y with z set
        // to 0. The system cursor is hidden, and the sprite stays off until the mouse moves.
        Assert.False(Cursor.visible || sprite.enabled);
        Assert.True(cursor.transform.position == new Vector3(10, 5, 0));

        Input.mousePosition = new Vector3(Screen.width, Screen.height / 2f, 0);
        // A Mouse X movement of 0.05 does not reveal the sprite, while 0.5 does.
        Input.SetAxis("Mouse X", 0.05f);
        Engine.Frame();
        Assert.False(sprite.enabled);
        Input.SetAxis("Mouse X", 0.5f);
        Engine.Frame();
        Assert.True(sprite.enabled);
        // The right edge is half a screen from the centre: a half-height of 5 world units times
        // the 16/9 aspect adds about 8.89 to x.
        Assert.True(cursor.transform.position == new Vector3(10 + 5 * 16f / 9f, 5, 0));

        // Adding ActivateMouse, the component for scenes that use the mouse, turns the system
        // cursor back on.
        Add<ActivateMouse>("MouseScene");
        Engine.Frame();
        Assert.True(Cursor.visible);
    }
}
