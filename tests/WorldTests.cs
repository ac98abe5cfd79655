/*
 * Gameplay tests covering run data, level loading and entry points, portals, the map screen, keys
 * and doors, pickups, and the orb portal. Small static helpers build the pieces and are shared
 * with the story tests through the partial class. Data is the run asset the tests write and read
 * across scene loads, and Messages, Walker, Trigger, Link, Hud and NewDoor make the scene objects.
 * MoveTo and RunWhile move time forward until a position or a condition is reached.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public partial class WorldTests : GameTest
{
    /// <summary>
    /// Loaded on every access. The tests rely on it returning the same asset each time, writing
    /// values in one scene and reading them after others load.
    /// </summary>
    static TemporaryData Data => Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

    /// <summary>
    /// Tags the object Message and gives it its own TextMeshPro; the tests read that text to see
    /// what was shown.
    /// </summary>
    static MessageOnScreen Messages()
    {
        MessageOnScreen m = Add<MessageOnScreen>("Message");
        m.tag = "Message";
        m.textObj = new GameObject("MessageText").AddComponent<TextMeshPro>();
        return m;
    }

    /// <summary>A plain body tagged Player, for the jobs that ask no more of the player than its trigger contact.</summary>
    static GameObject Walker()
    {
        // Gravity is turned off so the body stays where MoveTo puts it instead of falling out of
        // the triggers at y = 0.
        GameObject p = new GameObject("Walker", typeof(BoxCollider2D)) { tag = "Player" };
        p.AddComponent<Rigidbody2D>().gravityScale = 0;
        return p;
    }

    /// <summary>
    /// Adds T on an object named after its type, with a trigger box of default size at (x, 0).
    /// </summary>
    static T Trigger<T>(float x) where T : Component
    {
        T t = Add<T>(typeof(T).Name);
        t.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
        t.transform.position = new Vector3(x, 0, 0);
        return t;
    }

    /// <summary>
    /// Teleports, then runs one frame so the contact and its handlers can fire before the next
    /// assertion.
    /// </summary>
    static void MoveTo(GameObject g, float x) { g.transform.position = new Vector3(x, 0, 0); Engine.Frame(); }

    static LevelLink Link(string scene, StageEnter enter)
    {
        LevelLink link = ScriptableObject.CreateInstance<LevelLink>();
        link.NextLevelName = scene;
        link.stageEnter = enter;
        return link;
    }

    static string Scene => SceneManager.GetActiveScene().name;

    /// <summary>
    /// Stops when the condition turns false or after the given number of frames, whichever comes
    /// first. It never fails on its own, so a condition that never changes is caught by the
    /// assertions that follow.
    /// </summary>
    static void RunWhile(System.Func<bool> condition, int frames = 1000)
    {
        for (int i = 0; i < frames && condition(); i++) Engine.Frame();
    }

    [Fact]
    public void ANewGameResetsTheRunAndALevelStartHandsItToThePlayerWhoWritesItBack()
    {
        TemporaryData data = Data;
        (data.Score, data.Orb_Red, data.WorldState, data.Inventory[0], data.Leben) = (900, true, 3, "RING", 2);
        PlayerRig rig = null;
        Engine.AddScene("NewGame", () => Add<Init_NewGame>("NewGame"));
        Engine.AddScene("Stage_1", () => rig = PlayerRig.Build());
        Engine.AddScene("Prologue", () => { InitGame init = Add<InitGame>("Init"); (init.Health, init.Bullets, init.Leben) = (3, 5, 4); });
        SceneManager.LoadScene("NewGame");
        Engine.Frame();
        // The reset gives health 1 of 2, three bullets, no score, no red orb, world state 0 and an
        // empty first inventory slot.
        Assert.Equal((1, 2, 3, 0, false, 0, null), (data.Health, data.MaxHealth, data.Bullets, data.Score, data.Orb_Red, data.WorldState, data.Inventory[0]));

        SceneManager.LoadScene("Stage_1");
        Engine.Frame();
        // Loading a stage hands those values to the rig, starting with combo 1 and two lives.
        Assert.Equal((1, 2, 3), (rig.Health.Health, rig.Health.MaxHealth, rig.Bullets.normalBullets));
        Assert.Equal((0, 1, 2), (rig.Progress.GetScore(), rig.Progress.GetCombo(), rig.Progress.GetLives()));

        rig.Progress.ApplyScore(50);
        rig.Health.Health = 2;
        rig.Bullets.normalBullets = 1;
        Engine.Frame();
        // A frame alone does not write stage changes back; Data still holds the old health,
        // bullets and score.
        Assert.Equal((1, 3, 0), (data.Health, data.Bullets, data.Score));
        // SetEternalSave plus a frame writes health, bullets and score back, and Leben stays at 2.
        rig.InitValues.SetEternalSave();
        Engine.Frame();
        Assert.Equal((2, 1, 50, 2), (data.Health, data.Bullets, data.Score, data.Leben));

        // With stored health 0, the rig built by the reload has 1 health right at load, before any
        // frame.
        data.Health = 0;
        SceneManager.LoadScene("Stage_1");
        Assert.Equal(1, rig.Health.Health);

        SceneManager.LoadScene("Prologue");
        Engine.Frame();
        // InitGame copies its Health, Bullets and Leben into the run and sets MaxHealth to Health.
        // It also resets score, combo, combo timer and the next-life base.
        Assert.Equal((3, 3, 5, 4, 0, 1, 200, 1000), (data.Health, data.MaxHealth, data.Bullets, data.Leben, data.Score, data.Combo, data.ComboTimer, data.NextLifeBase));
    }

    [Fact]
    public void ALevelExitOrTheMenuLoadsTheLevelWithThePlayerAndCameraAtTheChosenEntry()
    {
        PlayerRig rig = null;
        Engine.AddScene("MainMenu", () => Add<MainMenu>("Menu"));
        Engine.AddScene("Stage_1", () =>
        {
            rig = PlayerRig.Build();
            LoadLevelByContact exit = Trigger<LoadLevelByContact>(6);
            (exit.CollideWithTag, exit.LevelName, exit.EnterPos) = ("Player", "Stage_2", 1);
            exit.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
        });
        Engine.AddScene("Stage_2", () => rig = PlayerRig.Build());
        SceneManager.LoadScene("Stage_1");
        Engine.Frame();
        Assert.Equal(new Vector3(0, 1, 0), rig.Position);

        PlayerRig.Hold(1);
        // The walk ends just inside the exit. Stage_1 is still active 0.9 seconds later, and
        // Stage_2 takes over within ten more frames.
        RunWhile(() => rig.Position.x < 5.1f);
        PlayerRig.Hold(0);
        Engine.Seconds(0.9f);
        Assert.Equal("Stage_1", Scene);
        RunWhile(() => Scene == "Stage_1", 10);
        // Entry 1 places the player at x = 50, and the camera follow is already at the same x.
        Assert.Equal(("Stage_2", new Vector3(50, 1, 0), 50f), (Scene, rig.Position, rig.Follow.transform.position.x));

        SceneManager.LoadScene("MainMenu");
        Engine.Frame();
        // The menu call sets both scene and entry without a frame passing, with entry 2 placing
        // the player at x = 20.
        Object.FindObjectOfType<MainMenu>().LoadScene(2, 2);
        Assert.Equal(("Stage_2", new Vector3(20, 1, 0)), (Scene, rig.Position));
    }

    [Fact]
    public void ALevelLinkLoadsItsLevelAtItsEntryAfterItsTimerAtOnceWhenTheEnemiesAreDownOrLaterAfterTheBoss()
    {
        PlayerRig rig = null;
        LoadLevelAutomaticByTimer exit = null;
        GameObject wolf = null, bear = null;
        // Every level gets a three-second timer exit and an arena watching a wolf and a bear. The
        // levels differ only in their link and in whether the timer starts on load.
        void Level(string name, LevelLink link, bool atStart)
        {
            Engine.AddScene(name, () =>
            {
                rig = PlayerRig.Build();
                exit = Add<LoadLevelAutomaticByTimer>("Exit");
                (exit.levelLink, exit.startLevelChange, exit.secondsToChange) = (link, atStart, 3);
                LoadLevelAfterDestroyedEnemies arena = exit.gameObject.AddComponent<LoadLevelAfterDestroyedEnemies>();
                arena.loadLevelAutomaticByTimer = exit;
                arena.ArrayOfEnemies = new[] { wolf = new GameObject("Wolf"), bear = new GameObject("Bear") };
            });
        }
        Engine.AddScene("Stage_2", () => rig = PlayerRig.Build());
        Level("Passage", Link("Stage_2", StageEnter.Right), true);
        Level("Arena", Link("Stage_2", StageEnter.Center), false);
        Level("BossRoom", Link("Stage_2", StageEnter.Up), false);
        Level("EmptyRoom", null, false);

        SceneManager.LoadScene("Passage");
        // Passage starts its timer on load: it is still active at 2.9 s, and by 3.1 s Stage_2 is
        // loaded with the player at x = 50.
        Engine.Seconds(2.9f);
        Assert.Equal("Passage", Scene);
        Engine.Seconds(0.2f);
        Assert.Equal(("Stage_2", new Vector3(50, 1, 0)), (Scene, rig.Position));

        SceneManager.LoadScene("Arena");
        // The arena waits until both enemies are down. A deactivated wolf alone changes nothing,
        // but once the bear is destroyed Stage_2 loads with the player at x = 20.
        wolf.SetActive(false);
        Engine.Frames(5);
        Assert.Equal("Arena", Scene);
        Object.Destroy(bear);
        Engine.Frames(5);
        Assert.Equal(("Stage_2", new Vector3(20, 1, 0)), (Scene, rig.Position));

        SceneManager.LoadScene("BossRoom");
        Engine.Frame();
        // The boss path takes longer than the three-second timer: BossRoom is still active at 6.9
        // s, and Stage_2 is loaded at x = 0 by 7.1 s.
        exit.LoadLevelFromBoss();
        Engine.Seconds(6.9f);
        Assert.Equal("BossRoom", Scene);
        Engine.Seconds(0.2f);
        Assert.Equal(("Stage_2", new Vector3(0, 1, 0)), (Scene, rig.Position));

        SceneManager.LoadScene("EmptyRoom");
        Engine.Frame();
        // With no link attached, nothing loads within 8 seconds, and NoLevelAttachedToBoss is
        // logged instead.
        exit.LoadLevelFromBoss();
        Engine.Seconds(8);
        Assert.Equal("EmptyRoom", Scene);
        Assert.Contains((LogType.Log, "NoLevelAttachedToBoss"), Debug.messages);
    }

    [Fact]
    public void PortalsMoveThePlayerAndTheCameraToTheLinkedPlaceADoorOnUp()
    {
        PlayerRig rig = PlayerRig.Build();
        InLevelPortal portal = Trigger<InLevelPortal>(5);
        portal.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
        portal.LinkedPosition = new GameObject("Tower").transform;
        portal.LinkedPosition.position = new Vector3(30, 1, 0);
        // The sparks object becomes a template, and its clone is later expected at the portal's
        // destination.
        portal.EffectOfSpawn = Engine.Prefab(new GameObject("Sparks")).AddComponent<Rigidbody2D>();
        InLevelPortal door = Trigger<InLevelPortal>(40);
        door.GetComponent<BoxCollider2D>().size = new Vector2(1, 4);
        (door.IsDoor, door.Arrow, door.LinkedPosition) = (true, new GameObject("Arrow"), new GameObject("Cellar").transform);
        door.LinkedPosition.position = new Vector3(60, 1, 0);
        Engine.Frame();
        PlayerRig.Hold(1);
        // Walking right across the portal at x = 5 jumps the player to x = 30, which ends the
        // loop; the camera follows to between 30 and 31.
        RunWhile(() => rig.Position.x < 20, 200);
        PlayerRig.Hold(0);
        Assert.InRange(rig.Position.x, 30, 30.2f);
        Assert.InRange(rig.Follow.transform.position.x, 30, 31);
        Assert.Equal(new Vector3(30, 1, 0), GameObject.Find("Sparks(Clone)").transform.position);

        PlayerRig.Hold(1);
        // The walk stops when the door's arrow shows. A door does not move the player on contact;
        // it waits for Vertical up.
        RunWhile(() => !door.Arrow.activeSelf, 200);
        PlayerRig.Hold(0);
        Engine.Frames(5);
        Assert.InRange(rig.Position.x, 39, 41);
        Input.SetAxis("Vertical", 1);
        Engine.Frame();
        Input.SetAxis("Vertical", 0);
        Engine.Frame();
        // One frame of Vertical up moves the player to the cellar at x = 60 and hides the arrow
        // again.
        Assert.Equal((60f, false), (rig.Position.x, door.Arrow.activeSelf));

        GameObject walker = Walker();
        walker.AddComponent<Map_Movement>().speed = 3;
        MapPortal cave = Trigger<MapPortal>(100);
        Transform mapCamera = new GameObject("MapCamera").transform;
        (cave.PlayerPos, cave.CameraPos, cave.NewCameraPos) = (walker.transform, mapCamera, new Vector3(300, 50, -10));
        cave.LinkedPosition = new GameObject("CaveExit").transform;
        cave.LinkedPosition.position = new Vector3(300, 48, 0);
        walker.transform.position = new Vector3(98, 0, 0);
        Input.SetAxis("Horizontal", 1);
        RunWhile(() => walker.transform.position.x < 200, 200);
        Input.SetAxis("Horizontal", 0);
        Assert.Equal((300f, 48f), (walker.transform.position.x, walker.transform.position.y));
        Assert.Equal(new Vector3(300, 50, -10), mapCamera.position);
    }

    [Fact]
    public void WalkingOffTheMapFadesKeepsTheEntryAndValuesAndTheLoaderOpensTheLevel()
    {
        GameObject walker = null;
        Animator fade = null;
        BossHealthBar bar = null;
        PlayerRig rig = null;
        Engine.AddScene("Map_Screen", () =>
        {
            Messages();
            walker = Walker();
            walker.AddComponent<SpriteRenderer>();
            walker.AddComponent<Map_Movement>().speed = 3;
            Add<GameProgress>("GameProgress");
            InitPlayerValues values = Add<InitPlayerValues>("Values");
            (values.healthManager, values.bulletManager) = (walker.AddComponent<HealthManager>(), walker.AddComponent<BulletManager>());
            fade = new GameObject("Blende", typeof(Animator), typeof(Blende)).GetComponent<Animator>();
            MapToLevel gate = Trigger<MapToLevel>(6);
            (gate.levelLink, gate.ActivationScreen) = (Link("Stage_2", StageEnter.Center), new GameObject("Screen"));
        });
        Engine.AddScene("Stage_1");
        Engine.AddScene("Loader", () =>
        {
            bar = new GameObject("Bar", typeof(SpriteRenderer)).AddComponent<BossHealthBar>();
            (bar.maxHP, bar.Width) = (100, 4);
            Add<AsyncLoader>("Loader").healthBar = bar;
        });
        Engine.AddScene("Stage_2", () => rig = PlayerRig.Build());
        (Data.Health, Data.Bullets) = (2, 4);
        SceneManager.LoadScene("Map_Screen");

        Input.SetAxis("Horizontal", 1);
        Input.SetAxis("Vertical", 1);
        Engine.Seconds(1);
        // At speed 3, one second of right plus up moves the walker about 3 on each axis, with x
        // equal to y. Diagonal input is therefore not scaled down.
        Assert.InRange(walker.transform.position.x, 2.8f, 3f);
        Assert.Equal(walker.transform.position.x, walker.transform.position.y);
        Input.SetAxis("Horizontal", 0);
        Input.SetAxis("Vertical", -1);
        // One second of down brings y back before the walker heads right into the gate at x = 6.
        Engine.Seconds(1);
        Input.SetAxis("Vertical", 0);
        Input.SetAxis("Horizontal", 1);
        // Stops on the frame the fade-out fires. The entry point is already stored as 2 while the
        // map is still the active scene.
        RunWhile(() => !fade.IsTriggered("FadeOut"), 100);
        Assert.Equal((2, "Map_Screen"), (Data.EntryPoint, Scene));
        Assert.True(Data.ComboTimer < 200);
        // The map is still showing 0.4 s after the fade. Within ten frames Stage_2 loads by way of
        // the Loader scene, whose bar reads 100, and the nextLevel pref names Stage_2.
        Engine.Seconds(0.4f);
        Assert.Equal("Map_Screen", Scene);
        RunWhile(() => Scene != "Stage_2", 10);
        Assert.Equal(("Stage_2", 100, "Stage_2"), (Scene, bar.HP, PlayerPrefs.GetString("nextLevel")));
        // The player arrives at x = 20 with the health 2 and bullets 4 that were put in Data
        // before the map loaded.
        Assert.Equal((new Vector3(20, 1, 0), 2, 4), (rig.Position, rig.Health.Health, rig.Bullets.normalBullets));

        // With nextLevel deleted, the loader opens Stage_1 instead.
        PlayerPrefs.DeleteKey("nextLevel");
        SceneManager.LoadScene("Loader");
        Engine.Frames(2);
        Assert.Equal("Stage_1", Scene);
    }

    /// <summary>
    /// Fills the HUD's public fields by reflection. GameObject fields get new objects,
    /// SpriteRenderer and TextMeshPro fields get new components, and each SpriteRenderer array gets
    /// three renderers, so Keys becomes Keys0 to Keys2. Fields of any other type stay unset.
    /// </summary>
    static Player_Ingame_UI Hud()
    {
        Player_Ingame_UI hud = Add<Player_Ingame_UI>("HUD");
        foreach (System.Reflection.FieldInfo f in typeof(Player_Ingame_UI).GetFields())
        {
            if (f.FieldType == typeof(GameObject)) f.SetValue(hud, new GameObject(f.Name));
            else if (f.FieldType == typeof(SpriteRenderer)) f.SetValue(hud, Add<SpriteRenderer>(f.Name));
            else if (f.FieldType == typeof(TextMeshPro)) f.SetValue(hud, Add<TextMeshPro>(f.Name));
            else if (f.FieldType == typeof(SpriteRenderer[])) f.SetValue(hud, Enumerable.Range(0, 3).Select(i => Add<SpriteRenderer>(f.Name + i)).ToArray());
        }
        return hud;
    }

    static Door NewDoor(float x, KeyType type)
    {
        GameObject g = new GameObject(type + "Door", typeof(SpriteRenderer), typeof(AudioSource)) { tag = "Door" };
        g.transform.position = new Vector3(x, 1.5f, 0);
        // The door gets two colliders: a solid 1 x 3 body that blocks the player and a wider 3 x 3
        // trigger that reaches the player while it is still blocked.
        g.AddComponent<BoxCollider2D>().size = new Vector2(1, 3);
        BoxCollider2D reach = g.AddComponent<BoxCollider2D>();
        (reach.size, reach.isTrigger) = (new Vector2(3, 3), true);
        Door door = g.AddComponent<Door>();
        (door.OpenWith, door.Open, door.OpenDoorSound) = (type, new Sprite { name = "Open" }, new AudioClip { name = "Creak" });
        // The lock child is named after the key type, such as SilverLock, and the test looks it up
        // by that name to see whether it was removed.
        door.breathAndDie = new GameObject(type + "Lock").AddComponent<BreathAndDie>();
        door.breathAndDie.transform.SetParent(g.transform, false);
        return door;
    }

    [Fact]
    public void APickedKeyShowsOnTheHudAndOpensTheDoorOfItsTypeWhileAnotherDoorSaysNoKey()
    {
        PlayerRig rig = PlayerRig.Build();
        KeyManager keys = rig.Character.AddComponent<KeyManager>();
        keys.audioSource = rig.Character.GetComponent<AudioSource>();
        (keys.sound_takeKey, keys.sound_openDoor, keys.sound_DoorIsClosed) = (new AudioClip { name = "Take" }, new AudioClip { name = "Open" }, new AudioClip { name = "Shut" });
        SpriteRenderer[] slots = Hud().Keys;
        Key key = Trigger<Key>(4);
        key.tag = "Key";
        key.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "SilverKey" };
        Door gold = NewDoor(-6, KeyType.Gold), silver = NewDoor(12, KeyType.Silver);
        Engine.Frame();

        PlayerRig.Hold(-1);
        Engine.Seconds(1.5f);
        // Walking left into the gold door without a key stops the player just short of it. The
        // no-key message shows, the door stays solid and the closed sound plays.
        Assert.Equal(("You need a key", true), (rig.MessageText.text, gold.collider.enabled));
        Assert.InRange(rig.Position.x, -5.3f, -5.1f);
        Assert.Contains(keys.sound_DoorIsClosed, keys.audioSource.played);

        PlayerRig.Hold(1);
        RunWhile(() => keys.Keys.Count == 0, 300);
        Engine.Frame();
        // The silver key taken at x = 4 is listed once and fills the first HUD slot with its
        // sprite, leaving the second slot off.
        Assert.Equal(("Got a key", KeyType.Silver), (rig.MessageText.text, keys.Keys.Single().keyType));
        Assert.Equal(("SilverKey", true, false), (slots[0].sprite.name, slots[0].enabled, slots[1].enabled));
        // A destroyed Unity object compares equal to null through its overloaded operator, so ==
        // is used rather than Assert.Null.
        Assert.True(key == null);

        RunWhile(() => rig.Position.x < 14, 300);
        PlayerRig.Hold(0);
        // Reaching the silver door spends the key. The collider is disabled, the sprite becomes
        // Open, the lock is removed, the sound plays and the slot empties, while the gold lock
        // stays.
        Assert.Equal(("The door opens", false, "Open"), (rig.MessageText.text, silver.collider.enabled, silver.GetComponent<SpriteRenderer>().sprite.name));
        Assert.Null(GameObject.Find("SilverLock"));
        Assert.NotNull(GameObject.Find("GoldLock"));
        Assert.Contains(silver.OpenDoorSound, silver.GetComponent<AudioSource>().played);
        Assert.Equal((0, false), (keys.Keys.Count, slots[0].enabled));
    }

    [Fact]
    public void PickupsAreRecordedInTheRunAndStayGoneAfterAReloadUnlessTheInventoryIsFull()
    {
        GameObject walker = null;
        MessageOnScreen messages = null;
        Engine.AddScene("Cave", () =>
        {
            messages = Messages();
            InventoryElement ring = Trigger<InventoryElement>(3);
            (ring.NameOfElement, ring.NameOnScreen, ring.type) = ("SILVER_RING", "A silver ring", TypeOfInventory.Key);
            ring.EffectForDestruction = Engine.Prefab(new GameObject("Glitter")).AddComponent<Rigidbody2D>();
            Trigger<Orb>(6).Orb_Blue = true;
            walker = Walker();
        });
        // Slot 0 is taken up front, so the ring has to land in the next slot.
        Data.Inventory[0] = "OLD_MAP";
        SceneManager.LoadScene("Cave");
        MoveTo(walker, 3);
        Assert.Equal(("OLD_MAP", "SILVER_RING", "A silver ring"), (Data.Inventory[0], Data.Inventory[1], messages.textObj.text));
        // The glitter clone spawns at the ring's position.
        Assert.Equal(new Vector3(3, 0, 0), GameObject.Find("Glitter(Clone)").transform.position);
        MoveTo(walker, 6);
        Assert.Equal((true, false, "The Blue Orb"), (Data.Orb_Blue, Data.Orb_Red, messages.textObj.text));
        Engine.Frame();
        Assert.Null(Object.FindObjectOfType<InventoryElement>());
        Assert.Null(Object.FindObjectOfType<Orb>());

        // After the reload both pickups are gone at once, because the run already records them.
        SceneManager.LoadScene("Cave");
        Engine.Frame();
        Assert.Null(Object.FindObjectOfType<InventoryElement>());
        Assert.Null(Object.FindObjectOfType<Orb>());

        GameObject line = Engine.Prefab(new GameObject("Line", typeof(TextMeshProUGUI)));
        IngameMenu_Inventory page = Add<IngameMenu_Inventory>("InventoryPage");
        page.InventoryElement = line;
        Engine.Frame();
        // The inventory page builds one line from the template for each held item, in slot order.
        Assert.Equal(new[] { "OLD_MAP", "SILVER_RING" }, page.GetComponentsInChildren<TextMeshProUGUI>().Select(t => t.text));

        // With every slot filled, the ring is not taken and stays in the scene. The orb, whose
        // flag was cleared, is taken again.
        Data.Orb_Blue = false;
        for (int i = 0; i < Data.Inventory.Length; i++) Data.Inventory[i] = "ITEM_" + i;
        SceneManager.LoadScene("Cave");
        MoveTo(walker, 3);
        MoveTo(walker, 6);
        Engine.Frame();
        Assert.NotNull(Object.FindObjectOfType<InventoryElement>());
        Assert.DoesNotContain("SILVER_RING", Data.Inventory);
        Assert.Null(Object.FindObjectOfType<Orb>());
    }

    [Fact]
    public void TheOrbPortalTellsWhyItIsShutAndOpensOnceItsKeyItemIsHeld()
    {
        Add<LocalizationManager>("Localization");
        MessageOnScreen messages = Messages();
        OrbPortal portal = Add<OrbPortal>("OrbPortal");
        portal.keyName = "BLUE_ORB_KEY";
        portal.sensorBox = Trigger<SensorBox>(5);
        InventoryElement item = Trigger<InventoryElement>(10);
        item.NameOfElement = "BLUE_ORB_KEY";
        GameObject walker = Walker();
        Engine.Frame();

        MoveTo(walker, 5);
        // Without the key item, the sensor shows the sealed message. After BLUE_ORB_KEY is picked
        // up at x = 10 and the walker returns, the portal opens and its object is deactivated.
        Assert.Equal("The portal is sealed. Find the orb", messages.textObj.text);
        Assert.True(portal.gameObject.activeSelf);
        MoveTo(walker, 10);
        MoveTo(walker, 5);
        Assert.Equal("The portal opens", messages.textObj.text);
        Assert.False(portal.gameObject.activeSelf);
    }
}
