/*
 * Covers the game's persistence. Five save slots are written from the run state held in the
 * TemporaryData asset. Checkpoints record an entry point and put the player back there on reload,
 * and the save menu opens at a checkpoint. Further tests cover the unlocked-level list and its
 * level-select screen, the high-score table with name entry by stick, and the silent-movie score
 * board. Scenes are registered with setup callbacks that rebuild their objects on every load, so
 * locals captured by those callbacks are reassigned each time a scene loads.
 */
#pragma warning disable SYSLIB0011
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// The run's shared state; values written here are what saves, checkpoints and score screens
    /// read.
    /// </summary>
    static TemporaryData Run => Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

    /// <summary>
    /// Each button captures its own slot number, so clicking it saves to that slot only.
    /// </summary>
    static Button SlotButton(LoadAndSave save, int slot)
    {
        Button b = new GameObject("Save" + slot, typeof(Image)).AddComponent<Button>();
        b.onClick.AddListener(() => save.SaveSlot(slot));
        return b;
    }

    [Fact]
    public void SaveSlotsAreCreatedOnceSavedFromTheRunAndReadBack()
    {
        LoadAndSave save = null;
        TextMeshProUGUI[] shown = new TextMeshProUGUI[5];
        Button save2 = null, save4 = null;
        // Level_Kloster is the third scene added here and its saves store level 2, while in the
        // checkpoint-menu test, where it is added second, they store 1.
        Engine.AddScene("MainMenu");
        Engine.AddScene("Level_Wald_Startgebiet");
        Engine.AddScene("Level_Kloster", () =>
        {
            GameObject menu = new GameObject("SaveMenu");
            save = menu.AddComponent<LoadAndSave>();
            ShowSaveStates show = menu.AddComponent<ShowSaveStates>();
            for (int i = 0; i < 5; i++) shown[i] = new GameObject("Location" + (i + 1)).AddComponent<TextMeshProUGUI>();
            (show.Location1, show.Location2, show.Location3, show.Location4, show.Location5) = (shown[0], shown[1], shown[2], shown[3], shown[4]);
            save2 = SlotButton(save, 2);
            save4 = SlotButton(save, 4);
        });
        SceneManager.LoadScene("Level_Kloster");
        // Before any save exists, each slot label shows 0 and one File not found error is logged
        // per slot, five in all.
        Assert.All(shown, t => Assert.Equal("0", t.text));
        Assert.Equal(5, Debug.messages.Count(m => m.type == LogType.Error && m.message == "File not found"));

        // Creating the slots fills every one with the defaults: level 8, entry 1, score 1, time 1
        // and state 1.
        save.CreateAndCheckSaveGames();
        Assert.All(save.GetAllSaveGames(), d => Assert.Equal((8, 1, 1, 1f, 1), (d.levelNumber, d.entryPoint, d.score, d.timePlayed, d.gameState)));

        // Leben ends up as gameState: slot 2 stores 4 and slot 4 stores 1.
        Run.EntryPoint = 2; Run.Score = 1234; Run.Leben = 4;
        save2.Click();
        Run.EntryPoint = 1; Run.Score = 50; Run.Leben = 1;
        save4.Click();
        // A second pass finds all five files and logs Found for each instead of rewriting them, so
        // slots 2 and 4 keep what was saved.
        save.CreateAndCheckSaveGames();
        Assert.Equal(5, Debug.messages.Count(m => m.message.StartsWith("Found: ")));

        GameData[] all = save.GetAllSaveGames();
        // Slots are numbered from 1 but the array from 0, so all[1] is slot 2 and all[3] is slot
        // 4.
        Assert.Equal((2, 2, 1234, 100f, 4), (all[1].levelNumber, all[1].entryPoint, all[1].score, all[1].timePlayed, all[1].gameState));
        Assert.Equal((2, 1, 50, 1), (all[3].levelNumber, all[3].entryPoint, all[3].score, all[3].gameState));
        Assert.Equal(8, save.LoadFile(1).levelNumber);
        // Each label shows its slot's level number: 8 for untouched slots, 2 for the two saved
        // ones.
        Assert.Equal(new[] { "8", "2", "8", "2", "8" }, shown.Select(t => t.text));
    }

    [Fact]
    public void ASaveSlotHoldingAnotherTypeIsRefused()
    {
        LoadAndSave save = Add<LoadAndSave>("SaveMenu");
        Engine.Frame();
        // Writes a BinaryFormatter payload of another type straight into slot 3's file; LoadFile
        // must throw instead of returning it, and the message names the type it found.
        using (FileStream file = File.Create(Application.persistentDataPath + "/save3.txt"))
            new BinaryFormatter().Serialize(file, new System.Version(1, 2));
        SerializationException refused = Assert.Throws<SerializationException>(() => save.LoadFile(3));
        Assert.Equal("Unexpected type in save file: System.Version", refused.Message);
    }

    /// <summary>
    /// Each checkpoint is a tagged child of the system with a 1 by 3 trigger box at height 1. The
    /// enter argument becomes the StageEnterNumber it records, and number becomes its index.
    /// </summary>
    static Checkpoint NewCheckpoint(CheckpointSystem system, float x, int enter, int number)
    {
        GameObject g = new GameObject("Checkpoint" + number, typeof(SpriteRenderer), typeof(Animator)) { tag = "Checkpoint" };
        g.transform.SetParent(system.transform, false);
        g.transform.position = new Vector3(x, 1f, 0f);
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1f, 3f);
        box.isTrigger = true;
        Checkpoint cp = g.AddComponent<Checkpoint>();
        cp.StageEnterNumber = enter;
        cp.Number = number;
        return cp;
    }

    static Transform Entry(PlayerRig rig, float x)
    {
        Transform t = new GameObject("Entry" + x).transform;
        t.SetParent(rig.Level.transform, false);
        t.position = new Vector3(x, 1f, 0f);
        return t;
    }

    /// <summary>
    /// Walks toward x, in whichever direction it lies, until the player passes it, capped at 3000
    /// frames, then releases and settles 10 frames. From 8 to 2, dir is -1 and (8 - 2) * -1 = -6,
    /// so walking continues until x is at most 2.
    /// </summary>
    static void WalkTo(PlayerRig rig, float x)
    {
        float dir = Mathf.Sign(x - rig.Position.x);
        PlayerRig.Hold(dir);
        for (int i = 0; i < 3000 && (rig.Position.x - x) * dir < 0; i++) Engine.Frame();
        PlayerRig.Hold(0f);
        Engine.Frames(10);
    }

    /// <summary>
    /// A checkpoint counts as lit when its animator's Active bool is set.
    /// </summary>
    static bool Active(Checkpoint cp) => cp.GetComponent<Animator>().GetBool("Active");

    [Fact]
    public void ACheckpointStoresTheRunAndTheReloadedLevelStartsThere()
    {
        PlayerRig rig = null;
        CheckpointSystem system = null;
        Checkpoint[] cps = null;
        AudioSource sfx = null;
        AudioClip ding = new AudioClip { name = "Checkpoint" };
        Engine.AddScene("Level_Kloster", () =>
        {
            rig = PlayerRig.Build();
            // The entry points sit on the checkpoints at 8, 12 and 4. After a reload from the
            // checkpoint whose StageEnterNumber is 2, the player stands at EntryPoint_Extra's (8,
            // 1).
            rig.Enter.EntryPoint_Extra.position = new Vector3(8f, 1f, 0f);
            rig.Enter.EntryPoint_Extra2 = Entry(rig, 12f);
            rig.Enter.EntryPoint_Extra3 = Entry(rig, 4f);
            CentralSoundEffects sounds = Object.FindObjectOfType<CentralSoundEffects>();
            sounds.Hit_Checkpoint = ding;
            sfx = sounds.GetComponent<AudioSource>();
            system = new GameObject("Checkpoints").AddComponent<CheckpointSystem>();
            cps = new[] { NewCheckpoint(system, 4f, 4, 0), NewCheckpoint(system, 8f, 2, 1), NewCheckpoint(system, 12f, 3, 2) };
            system.Checkpoints = cps.Select(c => c.transform).ToArray();
        });
        SceneManager.LoadScene("Level_Kloster");
        Engine.Frames(5);
        Assert.DoesNotContain(cps, Active);

        WalkTo(rig, 6f);
        Assert.True(Active(cps[0]));
        Assert.Equal((4, 0), (Run.EntryPoint, system.CurrentActivatedCheckpoint));
        Assert.Equal("Checkpoint", rig.MessageText.text);
        Assert.True(rig.MessageText.enabled);
        // The next checkpoint copies the score and health changed since the last one into the run.
        // It also overwrites EntryPoint with its own StageEnterNumber and plays the checkpoint
        // sound once when it lights.
        rig.Progress.ApplyScore(250);
        rig.Health.Health = 2;
        WalkTo(rig, 10f);
        Assert.Equal((2, 1, 250, 2), (Run.EntryPoint, system.CurrentActivatedCheckpoint, Run.Score, Run.Health));
        Assert.Equal(new[] { ding, ding }, sfx.played);
        // The checkpoint at 12 has not been reached yet, and the message is hidden within 2 s.
        Assert.False(Active(cps[2]));
        Engine.Seconds(2f);
        Assert.False(rig.MessageText.enabled);

        // Moves the player to the current checkpoint, number 1, at x 8.
        system.SetToCurrentActivatetCheckpoint();
        Assert.Equal(8f, rig.Position.x, 2);

        // The reload reruns the scene setup, so rig, cps and sfx now refer to new objects.
        // Checkpoints up to the stored one come back lit, and score and health come back from the
        // run.
        SceneManager.LoadScene("Level_Kloster");
        Engine.Frame();
        Assert.Equal(new Vector3(8f, 1f, 0f), rig.Position);
        Assert.Equal((true, true, false), (Active(cps[0]), Active(cps[1]), Active(cps[2])));
        Assert.Equal((250, 2), (rig.Progress.GetScore(), rig.Health.Health));
        // Crossing the already lit checkpoint at 4 plays nothing and leaves EntryPoint at 2, so
        // walking back does not move the restart point.
        WalkTo(rig, 2f);
        Assert.Empty(sfx.played);
        Assert.Equal(2, Run.EntryPoint);
        WalkTo(rig, 13f);
        Assert.Equal((3, 2), (Run.EntryPoint, system.CurrentActivatedCheckpoint));
        Assert.True(Active(cps[2]));
    }

    [Fact]
    public void PushingUpAtACheckpointOpensTheSaveMenuBackGivesControlBackAndAwayFromItUpDoesNothing()
    {
        PlayerRig rig = null;
        GameObject menu = null;
        LoadAndSave save = null;
        TextMeshProUGUI slot1 = null;
        Button save1 = null, back = null;
        Engine.AddScene("MainMenu");
        Engine.AddScene("Level_Kloster", () =>
        {
            rig = PlayerRig.Build();
            // SaveViaCheckpoint on the character opens the menu when up is pressed at a
            // checkpoint; the menu starts inactive.
            rig.Character.AddComponent<SaveViaCheckpoint>();
            CheckpointSystem system = new GameObject("Checkpoints").AddComponent<CheckpointSystem>();
            system.Checkpoints = new[] { NewCheckpoint(system, 3f, 2, 0).transform };
            menu = new GameObject("SaveMenu");
            save = menu.AddComponent<LoadAndSave>();
            ShowSaveStates show = menu.AddComponent<ShowSaveStates>();
            TextMeshProUGUI[] t = Enumerable.Range(1, 5).Select(i => new GameObject("Location" + i).AddComponent<TextMeshProUGUI>()).ToArray();
            (show.Location1, show.Location2, show.Location3, show.Location4, show.Location5, slot1) = (t[0], t[1], t[2], t[3], t[4], t[0]);
            save1 = SlotButton(save, 1);
            save1.transform.SetParent(menu.transform);
            back = new GameObject("Back", typeof(Image)).AddComponent<Button>();
            back.transform.SetParent(menu.transform);
            back.onClick.AddListener(back.gameObject.AddComponent<InteractWithPlayer>().PlayerControlsAfterSaving);
            menu.SetActive(false);
        });
        SceneManager.LoadScene("Level_Kloster");
        Engine.Frames(5);
        // Up pressed before walking to the checkpoint opens nothing and keeps control.
        PlayerRig.Hold(0f, 1f);
        Engine.Frames(3);
        Assert.False(menu.activeSelf);
        Assert.True(rig.Control.enabled);

        rig.Progress.ApplyScore(300);
        WalkTo(rig, 3f);
        // Up held for one frame, then released, opens the menu and disables the player's control.
        PlayerRig.Hold(0f, 1f);
        Engine.Frame();
        PlayerRig.Hold(0f);
        Engine.Frame();
        Assert.True(menu.activeSelf);
        Assert.False(rig.Control.enabled);
        Assert.Equal("0", slot1.text);
        float x = rig.Position.x;
        // With control off, holding right leaves x unchanged at one decimal place. The input stays
        // held, so it moves the player once Back restores control.
        PlayerRig.Hold(1f);
        Engine.Seconds(0.5f);
        Assert.Equal(x, rig.Position.x, 1);

        // Slot 1 records level 1, the checkpoint's entry 2 and the score of 300, and its label
        // updates to 1.
        save1.Click();
        GameData saved = save.LoadFile(1);
        Assert.Equal((1, 2, 300), (saved.levelNumber, saved.entryPoint, saved.score));
        Assert.Equal("1", slot1.text);
        back.Click();
        Assert.False(menu.activeSelf);
        Assert.True(rig.Control.enabled);
        Engine.Seconds(0.5f);
        Assert.True(rig.Position.x > x + 1f);

        // At x 14, far from the checkpoint at 3, up opens nothing.
        WalkTo(rig, 14f);
        PlayerRig.Hold(0f, 1f);
        Engine.Frames(3);
        Assert.False(menu.activeSelf);
        Assert.True(rig.Control.enabled);
    }

    /// <summary>
    /// The unlocked list is one file of scene names, each ended by !.
    /// </summary>
    static string Unlocked() => File.ReadAllText(SaveFile("LevelUnlocked.txt")).Trim();

    [Fact]
    public void EnteringALevelUnlocksItOnceAndShowsItsTitle()
    {
        MainMenu menu = null;
        TextMeshPro title = null;
        // Each level scene gets a title text driven by MessageOnScreen and a LevelMetaData holding
        // its localization key. The localization manager is added only when localized is true, and
        // the intro without it shows no title.
        void Level(string scene, string tag, bool localized) => Engine.AddScene(scene, () =>
        {
            if (localized) new GameObject("Localization").AddComponent<LocalizationManager>();
            title = new GameObject("Message").AddComponent<TextMeshPro>();
            title.gameObject.AddComponent<MessageOnScreen>().textObj = title;
            new GameObject("Meta").AddComponent<LevelMetaData>().LevelName = tag;
        });
        Engine.AddScene("InitAndChecksAndLogo");
        Engine.AddScene("MainMenu", () => menu = Add<MainMenu>("Menu"));
        Level("Level_Kloster", "STAGE_3", true);
        Level("Level_Eiterbach", "STAGE_2", true);
        Level("Intro_Heidenloch", "INTRO_5", false);
        // Seeded with one entry. Entering a level appends its scene name once and sets a
        // PlayerPrefs flag; for Level_Eiterbach that flag's key is Schönau_2, not a name taken
        // from the scene.
        File.WriteAllText(SaveFile("LevelUnlocked.txt"), "InitAndChecksAndLogo!\n");
        SceneManager.LoadScene("Level_Kloster");
        Engine.Frames(2);
        Assert.Equal("The Monastery", title.text);
        Assert.True(title.enabled);
        Assert.Equal(1, PlayerPrefs.GetInt("Kloster_3"));
        Assert.Equal("InitAndChecksAndLogo!Level_Kloster!", Unlocked());
        Engine.Seconds(3f);
        Assert.False(title.enabled);

        SceneManager.LoadScene("Level_Eiterbach");
        Engine.Frames(2);
        Assert.Equal(1, PlayerPrefs.GetInt("Schönau_2"));
        // Re-entering Level_Kloster does not add it again, so the file keeps the order of first
        // entry.
        SceneManager.LoadScene("Level_Kloster");
        Engine.Frames(2);
        Assert.Equal("InitAndChecksAndLogo!Level_Eiterbach!Level_Kloster!", Unlocked());

        SceneManager.LoadScene("Intro_Heidenloch");
        Engine.Frames(2);
        Assert.False(title.enabled);
        Assert.Equal("InitAndChecksAndLogo!Level_Eiterbach!Level_Kloster!Intro_Heidenloch!", Unlocked());

        // DeleteData switches to InitAndChecksAndLogo, removes the level flags and resets the list
        // to MainMenu alone.
        SceneManager.LoadScene("MainMenu");
        menu.DeleteData();
        Assert.Equal("InitAndChecksAndLogo", SceneManager.GetActiveScene().name);
        Assert.False(PlayerPrefs.HasKey("Kloster_3"));
        Assert.Equal("MainMenu!", Unlocked());
    }

    [Fact]
    public void LevelSelectShowsAButtonPerUnlockedSceneAndAClickLoadsIt()
    {
        // The unknown name and the empty entry produce no button. Of the three buttons, the intro
        // scene's comes first, and Level_Eiterbach comes before Level_Kloster despite the file
        // order.
        File.WriteAllText(SaveFile("LevelUnlocked.txt"), "InitAndChecksAndLogo!Level_Kloster!Unknown_Level!!Level_Eiterbach!\n");
        Transform grid = null;
        GameObject template = null;
        Engine.AddScene("LevelSelect", () =>
        {
            new GameObject("Localization").AddComponent<LocalizationManager>();
            grid = new GameObject("Grid").transform;
            template = new GameObject("LevelButton", typeof(Image));
            template.AddComponent<Button>().image = template.GetComponent<Image>();
            new GameObject("Label").AddComponent<TextMeshProUGUI>().transform.SetParent(template.transform);
            LevelSelection select = Add<LevelSelection>("LevelSelection");
            select.LevelClickButton = template;
            select.Parent = grid;
            select.AllSprites = Enumerable.Range(0, 26).Select(i => new Sprite { name = "Stage" + i }).ToArray();
            select.AllPositions = Enumerable.Range(0, 37).Select(i => new GameObject("Pos" + i).transform).ToArray();
            // Position i sits at x = i, so each button's x shows the slot it took: 0, 8 and 11.
            // Its sprite is picked from the 26 given: Stage25, Stage2 and Stage3.
            for (int i = 0; i < 37; i++) select.AllPositions[i].position = new Vector3(i, 0f, 0f);
        });
        Engine.AddScene("Level_Kloster");
        Engine.AddScene("Level_Eiterbach");
        SceneManager.LoadScene("LevelSelect");
        Engine.Frame();

        Button[] buttons = grid.GetComponentsInChildren<Button>();
        Assert.Equal(new[] { "Back to the Beginning", "Schönau", "The Monastery" }, buttons.Select(b => b.GetComponentInChildren<TextMeshProUGUI>().text));
        Assert.Equal(new[] { "Stage25", "Stage2", "Stage3" }, buttons.Select(b => b.image.sprite.name));
        Assert.Equal(new[] { 0f, 8f, 11f }, buttons.Select(b => b.transform.position.x));
        // The template is hidden once its copies exist; clicking the second button loads its scene
        // after one frame.
        Assert.False(template.activeSelf);

        buttons[1].Click();
        Engine.Frame();
        Assert.Equal("Level_Eiterbach", SceneManager.GetActiveScene().name);
    }

    /// <summary>
    /// Set by the Highscore scene setup on every load, so they refer to the current scene's
    /// objects.
    /// </summary>
    HighScoreTable table;
    GameObject nameEntry, tableView;
    TextMeshProUGUI comment, rank, entered;
    Transform rows;

    void HighScoreScene() => Engine.AddScene("Highscore", () =>
    {
        GameObject row = new GameObject("Row");
        HighScoreEntrie_UIHandle handle = row.AddComponent<HighScoreEntrie_UIHandle>();
        TextMeshProUGUI Text(string name, GameObject parent = null)
        {
            TextMeshProUGUI t = new GameObject(name).AddComponent<TextMeshProUGUI>();
            if (parent != null) t.transform.SetParent(parent.transform);
            return t;
        }
        (handle.Name, handle.Multi, handle.Kills, handle.Score) = (Text("Name", row), Text("Multi", row), Text("Kills", row), Text("Score", row));
        Engine.Prefab(row);
        table = new GameObject("HighScore", typeof(AudioSource)).AddComponent<HighScoreTable>();
        table.EntryElementGrafix = row;
        table.Parent = rows = new GameObject("Rows").transform;
        table.HighscoreTable = tableView = new GameObject("Table");
        table.NameEintragen = nameEntry = new GameObject("EnterName");
        (table.Comment, table.YourScore, table.YourRank, table.ScoreEntry, table.TemporaryData, table.LastName) =
            (comment = Text("Comment"), Text("YourScore"), rank = Text("YourRank"), entered = Text("ScoreEntry"), Text("TemporaryData"), Text("LastName"));
    });

    /// <summary>
    /// The release gets its own frame, so back-to-back calls are seen as separate presses.
    /// </summary>
    static void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
        Engine.Frame();
    }

    /// <summary>
    /// One tap per step: a single frame with the axis pushed, then 0.3 s with the stick centred
    /// before the next tap.
    /// </summary>
    static void Stick(float horizontal, int times)
    {
        for (int i = 0; i < times; i++)
        {
            Input.SetAxis("Horizontal", horizontal);
            Engine.Frame();
            Input.SetAxis("Horizontal", 0f);
            Engine.Seconds(0.3f);
        }
    }

    static string Table() => File.ReadAllText(SaveFile("Highscore.txt")).Trim();

    /// <summary>
    /// Ten rows from 1000 down to 100 in steps of 100, each written as name,score!.
    /// </summary>
    const string DefaultTable = "XXX,1000!XXX,900!XXX,800!XXX,700!XXX,600!XXX,500!XXX,400!XXX,300!XXX,200!XXX,100!";

    [Fact]
    public void AScoreThatBeatsARowIsNamedWithTheStickSavedAndShownThenTheMenuLoads()
    {
        File.WriteAllText(SaveFile("Highscore.txt"), DefaultTable + "\n");
        Engine.AddScene("MainMenu");
        HighScoreScene();
        // 750 beats 700, so it takes rank 4 and name entry opens instead of the table.
        Run.Score = 750;
        SceneManager.LoadScene("Highscore");
        Engine.Frame();
        Assert.Equal((true, false, "Rank: 4", "Enter 1st Char"), (nameEntry.activeSelf, tableView.activeSelf, rank.text, comment.text));
        Assert.Equal("[SUBWEAPON BUTTON] for: SEX", table.LastName.text);

        // Attack does not leave the first character. Jump confirms a character, and after the
        // third the prompt becomes Okay?, where Attack steps back to the third.
        Stick(-1f, 1);
        Press(PlayerRig.Attack);
        Assert.Equal(("AXX", "Enter 1st Char"), (entered.text, comment.text));
        Stick(1f, 2);
        Press(PlayerRig.Jump);
        Stick(-1f, 2);
        Press(PlayerRig.Jump);
        Stick(1f, 1);
        Press(PlayerRig.Jump);
        Assert.Equal(("CAB", "Okay?"), (entered.text, comment.text));
        Press(PlayerRig.Attack);
        Assert.Equal("Enter 3rd Char", comment.text);
        Stick(1f, 35);
        Assert.Equal("CA9", entered.text);
        // The first Jump confirms the third character and the second accepts at Okay?. That saves
        // the name to PlayerPrefs and inserts the row at rank 4, so the 100 row drops off the ten.
        Press(PlayerRig.Jump);
        Press(PlayerRig.Jump);

        Assert.Equal("Final", comment.text);
        Assert.Equal("CA9", PlayerPrefs.GetString("LastName"));
        Assert.Equal("XXX,1000!XXX,900!XXX,800!CA9,750!XXX,700!XXX,600!XXX,500!XXX,400!XXX,300!XXX,200!", Table());
        Assert.Equal((false, true), (nameEntry.activeSelf, tableView.activeSelf));
        // After 2 s the rows are being listed; by 4.7 s all ten exist, and by 5.2 s the main menu
        // has loaded.
        Engine.Seconds(2f);
        HighScoreEntrie_UIHandle fourth = rows.GetChild(3).GetComponent<HighScoreEntrie_UIHandle>();
        Assert.Equal(("CA9", "3", "3", "750"), (fourth.Name.text, fourth.Multi.text, fourth.Kills.text, fourth.Score.text));
        Engine.Seconds(2.7f);
        Assert.Equal(10, rows.childCount);
        Engine.Seconds(0.5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TheLastNameIsReusedAndALowScoreOnlyShowsTheTable()
    {
        File.WriteAllText(SaveFile("Highscore.txt"), DefaultTable + "\n");
        PlayerPrefs.SetString("LastName", "ZED");
        Engine.AddScene("MainMenu");
        HighScoreScene();
        Run.Score = 950;
        SceneManager.LoadScene("Highscore");
        Engine.Frame();
        // With a stored last name, secondary attack fills it in and goes straight to Okay?; 950
        // takes rank 2.
        Press(PlayerRig.SecondaryAttack);
        Assert.Equal(("ZED", "Okay?"), (entered.text, comment.text));
        Press(PlayerRig.Jump);
        Assert.Equal("XXX,1000!ZED,950!XXX,900!XXX,800!XXX,700!XXX,600!XXX,500!XXX,400!XXX,300!XXX,200!", Table());

        // 100 only ties the lowest row, so it ranks as Worthless and the table shows at once. Jump
        // enters nothing, and after 5 s the menu loads with the table unchanged.
        Run.Score = 100;
        SceneManager.LoadScene("Highscore");
        Engine.Frame();
        Assert.Equal(("Worthless", "You are weak!", "To Bad!"), (rank.text, comment.text, entered.text));
        Assert.Equal((false, true), (nameEntry.activeSelf, tableView.activeSelf));
        Press(PlayerRig.Jump);
        Assert.Equal("To Bad!", entered.text);
        Engine.Seconds(5f);
        Assert.Equal("MainMenu", SceneManager.GetActiveScene().name);
        Assert.Contains("ZED,950!", Table());
    }

    [Fact]
    public void TheSilentMovieShowsScoreHighScoreAndComboAndUnlocksItsScene()
    {
        File.WriteAllText(SaveFile("LevelUnlocked.txt"), "MainMenu!\n");
        TextMeshPro score = null, hi = null, multi = null;
        Engine.AddScene("Intro_Tilly", () =>
        {
            showScoreInSilentMovie show = Add<showScoreInSilentMovie>("ScoreBoard");
            (show.score, show.hiScore, show.multi) = (score, hi, multi) =
                (new GameObject("Score").AddComponent<TextMeshPro>(), new GameObject("Hi").AddComponent<TextMeshPro>(), new GameObject("Multi").AddComponent<TextMeshPro>());
        });
        Run.Score = 1234;
        Run.Combo = 3;
        SceneManager.LoadScene("Intro_Tilly");
        Engine.Frames(2);
        // The score is padded to 8 digits and the combo to 4 digits followed by X; the high score
        // shows 8 zeros here.
        Assert.Equal(("Score:00001234", "HI: 00000000", "Combo: 0003X"), (score.text, hi.text, multi.text));
        Assert.Equal("MainMenu!Intro_Tilly!", Unlocked());

        // A 9-digit score prints in full, and both values are read again on the next frame.
        Run.Score = 123456789;
        PlayerPrefs.SetInt("NEW_Highscore", 56789);
        Engine.Frame();
        Assert.Equal(("Score:123456789", "HI: 00056789"), (score.text, hi.text));
    }
}
