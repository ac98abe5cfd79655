/*
 * Builds versus, flight, horse-riding and squad-command setups by hand from GameObjects and
 * components, then drives them with simulated input and time. Child places a named child at a
 * local position. VersusScene and FlightScene store the parts they build in fields, so each test
 * must call its scene builder before using them. Engine.Prefab turns a built object into a
 * template that the code under test instantiates. Shots and ZombiesOnStage count what is active in
 * the scene.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityStandardAssets._2D;
using Xunit;

public class ModeTests : GameTest
{
    /// <summary>
    /// The transform is parented with worldPositionStays false, then given its local position, so x
    /// and y are relative to the parent.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x = 0f, float y = 0f, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    // ---- versus mode ----

    PlayerRig rig;
    /// <summary>
    /// Filled by VersusScene for the versus tests; xUnit creates a new instance for each test, so
    /// these fields are never shared between tests.
    /// </summary>
    VSModeManager vs;
    HealthManager p2;
    Slider healthSlider, rateSlider;
    Button startButton;
    TextMeshProUGUI[] stats;

    /// <summary>
    /// Player 1 comes from PlayerRig.Build. Player 2 is a bare character with health and bullets,
    /// and the zombie template is wired for the pool.
    /// </summary>
    void VersusScene()
    {
        rig = PlayerRig.Build();
        GameObject c2 = Child(new GameObject("Player_2"), "Character", 0f, 0f, typeof(SpriteRenderer), typeof(Animator), typeof(InActiveTimer), typeof(ParticleSystem));
        p2 = c2.AddComponent<HealthManager>();
        p2.particleBlood = c2.GetComponent<ParticleSystem>();

        // the zombie prefab is kept inactive: the pool wakes each one when it first comes on stage
        GameObject zombie = new GameObject("Zombie", typeof(SpriteRenderer), typeof(Animator), typeof(Rigidbody2D), typeof(ParticleSystem)) { tag = "Enemy", layer = 9 };
        Child(zombie, "AttackOnContact");
        Child(zombie, "GroundCheck", 0f, -1f);
        Child(zombie, "CeilingCheck", 0f, 1f);
        Enemy_FindPlayer find = zombie.AddComponent<Enemy_FindPlayer>();
        find.platformerCharacter2D = zombie.AddComponent<PlatformerCharacter2D>();
        zombie.AddComponent<Flesh>().Score = 10;
        Enemy_Zombie z = zombie.AddComponent<Enemy_Zombie>();
        z.findPlayer = find;
        z.particelBlood = zombie.GetComponent<ParticleSystem>();
        z.HitBox = zombie.AddComponent<BoxCollider2D>();
        // Minimum and maximum speed are equal, so every zombie moves at the same fixed speed.
        z.Speed_Min = z.Speed_Max = 1f;
        zombie.SetActive(false);

        GameObject manager = new GameObject("VSModeManager");
        vs = manager.AddComponent<VSModeManager>();
        vs.messageOnScreen = rig.Message;
        vs.healthManagerP1 = rig.Health;
        vs.bulletManagerP1 = rig.Bullets;
        vs.healthManagerP2 = p2;
        vs.bulletManagerP2 = c2.AddComponent<BulletManager>();
        vs.StartPosP1 = Child(manager, "StartP1", -3f, 1f).transform;
        vs.StartPosP2 = Child(manager, "StartP2", 3f, 1f).transform;
        vs.ZombieSpawn = Child(manager, "ZombieSpawn", 60f, 1f).transform;
        vs.zombiePrefab = Engine.Prefab(zombie).GetComponent<Rigidbody2D>();
        // Caps the pool: the first test sees at most two zombies on stage at once.
        vs.Zombies_NR = 2;
        vs.PowerUp_Ammo = Engine.Prefab(new GameObject("AmmoPickup", typeof(SpriteRenderer)));

        GameObject canvas = new GameObject("Canvas");
        // Eight labels in the order lives, HP, ammo, bombs, first for player 1 and then for player
        // 2.
        stats = Enumerable.Range(0, 8).Select(i => Child(canvas, "Stat" + i).AddComponent<TextMeshProUGUI>()).ToArray();
        (vs.Lives_P1, vs.HP_P1, vs.AMMO_P1, vs.BOMBS_P1, vs.Lives_P2, vs.HP_P2, vs.AMMO_P2, vs.BOMBS_P2) = (stats[0], stats[1], stats[2], stats[3], stats[4], stats[5], stats[6], stats[7]);
        vs.SetUpMenu = Child(canvas, "SetUp").AddComponent<Image>();
        vs.OptionsMenu = Child(canvas, "Options").AddComponent<Image>();
        vs.VictoryScreen_P1 = Child(canvas, "VictoryP1").AddComponent<Image>();
        vs.VictoryScreen_P2 = Child(canvas, "VictoryP2").AddComponent<Image>();
        healthSlider = vs.EnemyHealthSlider = Child(vs.SetUpMenu.gameObject, "EnemyHealth").AddComponent<Slider>();
        rateSlider = vs.EnemyRateSlider = Child(vs.SetUpMenu.gameObject, "EnemyRate").AddComponent<Slider>();
        healthSlider.maxValue = rateSlider.maxValue = 10f;
        healthSlider.value = 3f;
        // The rate slider reports its value to SetZombieSpawnRate; the first test sets it to 1
        // before starting.
        rateSlider.onValueChanged.AddListener(vs.SetZombieSpawnRate);
        startButton = Child(vs.SetUpMenu.gameObject, "Start").AddComponent<Button>();
        startButton.onClick.AddListener(vs.StartBattle);
    }

    /// <summary>
    /// FindObjectsOfType returns only active objects, so pooled zombies waiting inactive and the
    /// template itself are not counted.
    /// </summary>
    static Enemy_Zombie[] ZombiesOnStage() => Object.FindObjectsOfType<Enemy_Zombie>();

    [Fact]
    public void VersusBattleSpawnsPooledZombiesAtTheSliderRateAndShowsTheStatistics()
    {
        VersusScene();
        Engine.Frame();
        // Before the battle only the setup menu is shown: both characters are inactive and no
        // zombie is on stage.
        Assert.True(vs.SetUpMenu.gameObject.activeSelf);
        Assert.False(rig.Character.activeSelf || p2.gameObject.activeSelf);
        Assert.Empty(ZombiesOnStage());

        rateSlider.value = 1f;
        startButton.Click();
        Engine.Frame();
        Assert.False(vs.SetUpMenu.gameObject.activeSelf);
        Assert.Equal(new Vector3(-3f, 1f, 0f), rig.Character.transform.position);
        Assert.Equal(new Vector3(3f, 1f, 0f), p2.transform.position);
        // Each player starts with 3 lives, 2 HP, 5 ammo and 0 bombs.
        Assert.Equal(new[] { "3", "2", "5", "0", "3", "2", "5", "0" }, stats.Select(t => t.text));
        Assert.Equal("Fight!", rig.MessageText.text);
        Enemy_Zombie first = Assert.Single(ZombiesOnStage());
        Assert.Equal(2, first.Health);

        // At rate 1 a second zombie arrives within 1.1 s. Another second adds none, because the
        // cap of two holds.
        Engine.Seconds(1.1f);
        Assert.Equal(2, ZombiesOnStage().Length);
        Engine.Seconds(1f);
        Assert.Equal(2, ZombiesOnStage().Length);

        // A damage vector with z of 2 takes the zombie off stage and drops an ammo pickup where it
        // stood.
        first.SendMessage("ApplyDamage", new Vector3(0f, 0f, 2f));
        Engine.Frame();
        Assert.Single(ZombiesOnStage());
        Assert.Equal(first.transform.position, GameObject.Find("AmmoPickup(Clone)").transform.position);
        // A second later the same instance is back with its health restored, because the pool
        // reuses it rather than creating a new one.
        Engine.Seconds(1f);
        Assert.Contains(first, ZombiesOnStage());
        Assert.Equal(2, first.Health);
    }

    [Fact]
    public void VersusLivesChosenInSetupRespawnAndVictoryOfThePlayerLeftStandingThenBackToSetup()
    {
        VersusScene();
        Button fourLives = Child(vs.SetUpMenu.gameObject, "FourLives").AddComponent<Button>();
        // Lives are chosen in setup before StartBattle, so both players start with 4.
        fourLives.onClick.AddListener(() => vs.SetPlayerLives(4));
        Engine.Frame();
        fourLives.Click();
        startButton.Click();
        Engine.Frame();

        // Each pass kills player 2 once, so four passes take its lives from 4 down to 0.
        for (int life = 3; life >= 0; life--)
        {
            p2.ApplyDamage(new Vector3(0f, 0f, 2f));
            Engine.Frames(3);
            Assert.Equal(life, vs.LivesP2);
            Assert.False(p2.gameObject.activeSelf);
            Assert.Equal("Player 2 killed", rig.MessageText.text);
            if (life == 0) break;
            // Moved away first, so the position check after respawning proves it returns to
            // StartP2 at x = 3.
            p2.transform.position = Vector3.zero;
            // Player 1's jump does not revive player 2; only player 2's own jump does.
            PlayerRig.Press("Player1_Jump");
            Assert.False(p2.gameObject.activeSelf);
            PlayerRig.Press("Player2_Jump");
            Assert.True(p2.gameObject.activeSelf);
            Assert.Equal((2, false, 3f), (p2.Health, p2.isDead, p2.transform.position.x));
        }
        // With no lives left, player 2's jump no longer revives it, and player 1's victory screen
        // is shown.
        PlayerRig.Press("Player2_Jump");
        Assert.False(p2.gameObject.activeSelf);
        Assert.True(vs.VictoryScreen_P1.gameObject.activeSelf);
        Assert.False(vs.VictoryScreen_P2.gameObject.activeSelf);
        Assert.Equal(4, vs.LivesP1);

        // Five seconds after the victory the game returns to setup, hides the characters and
        // clears the zombies.
        Engine.Seconds(5f);
        Assert.True(vs.SetUpMenu.gameObject.activeSelf);
        Assert.False(vs.VictoryScreen_P1.gameObject.activeSelf || rig.Character.activeSelf);
        Assert.Empty(ZombiesOnStage());
        // The second round uses the health slider value of 3 for zombies and keeps the 4 lives
        // chosen earlier.
        startButton.Click();
        Engine.Frame();
        Assert.Equal(3, Assert.Single(ZombiesOnStage()).Health);
        Assert.Equal((4, 4), (vs.LivesP1, vs.LivesP2));
    }

    // ---- flight level ----

    static Rigidbody2D Projectile(string name)
    {
        // Gravity scale is 0, so a fired shot keeps the velocity it is given.
        GameObject g = new GameObject(name, typeof(SpriteRenderer));
        g.AddComponent<Rigidbody2D>().gravityScale = 0f;
        g.AddComponent<Bullet>();
        return Engine.Prefab(g).GetComponent<Rigidbody2D>();
    }

    /// <summary>
    /// Instantiate names clones with a "(Clone)" suffix, so matching that name excludes the
    /// template.
    /// </summary>
    static Rigidbody2D[] Shots(string name) => Object.FindObjectsOfType<Rigidbody2D>().Where(r => r.name == name + "(Clone)").ToArray();

    AirCraft craft;
    Rigidbody2D craftBody;
    GameObject[] hud;
    AirArmy army;

    void FlightScene()
    {
        new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" }.transform.position = new Vector3(0f, 0f, -10f);
        GameObject message = new GameObject("Message", typeof(TextMeshPro)) { tag = "Message" };
        message.AddComponent<MessageOnScreen>().textObj = message.GetComponent<TextMeshPro>();

        GameObject plane = new GameObject("AirCraft", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(ParticleSystem)) { tag = "Player" };
        craftBody = plane.AddComponent<Rigidbody2D>();
        HealthManager health = plane.AddComponent<HealthManager>();
        health.Health = health.MaxHealth = 3;
        health.particleBlood = plane.GetComponent<ParticleSystem>();
        craft = plane.AddComponent<AirCraft>();
        craft.audioSource = plane.GetComponent<AudioSource>();
        craft.sound_flappflapp = new AudioClip { name = "Flap" };
        craft.sound_DropBomb = new AudioClip { name = "DropBomb" };
        // FlapForce and ShootRate set here are the values behind the velocity and firing checks
        // below.
        craft.FlapForce = 400f;
        craft.ShootRate = 0.5f;
        craft.bulletMaker = plane.AddComponent<BulletMaker>();
        craft.Projectile = Projectile("Bomb");

        FlugPlayerUI_HACK ui = Add<FlugPlayerUI_HACK>("PlayerUI");
        // Five HUD children are made but only four are handed to the UI; the unassigned Health
        // child stays active.
        hud = new[] { "Bullets", "Key1", "Key2", "SubWeapon", "Health" }.Select(n => Child(ui.gameObject, n, 0f, 0f, typeof(Image))).ToArray();
        (ui.BulletObj, ui.KeyObj_1, ui.KeyObj_2, ui.SubWeaponObj) = (hud[0], hud[1], hud[2], hud[3]);

        army = Add<AirArmy>("AirArmy");
        army.speed = 5f;
        // The destination sits at (4, 3) while the container starts at (20, 3), which is where the
        // army returns.
        army.Destination = Child(army.gameObject, "Destination", 4f, 3f).transform;
        army.AirArmy_Container = new GameObject("Container");
        army.AirArmy_Container.transform.position = new Vector3(20f, 3f, 0f);
        army.enemy_ShootAtPlayer = Child(army.AirArmy_Container, "Musketeer", 0f, 0f, typeof(SpriteRenderer)).AddComponent<Enemy_ShootAtPlayer>();
        army.enemy_ShootAtPlayer.projectile = Projectile("EnemyBullet");
        army.enemy_ShootAtPlayer.fireRate = 0.5f;
        army.enemy_ShootAtPlayer.speed = 5f;
    }

    [Fact]
    public void FlightAircraftFlapsKeepsItsSpeedCapAndDropsBombsAndTheHudHidesWhatDoesNotBelong()
    {
        FlightScene();
        Engine.Frame();
        Assert.Equal(new[] { false, false, false, false, true }, hud.Select(h => h.activeSelf));
        // The first frame flaps on its own, firing the Flap trigger and giving an upward speed of
        // 4.5 to 5.
        Assert.True(craft.GetComponent<Animator>().IsTriggered("Flap"));
        Assert.InRange(craftBody.velocity.y, 4.5f, 5f);

        // After two seconds the fall speed stays near −5, within −5.2 to −4.5.
        Engine.Seconds(2f);
        Assert.InRange(craftBody.velocity.y, -5.2f, -4.5f);
        // A small leftward input flips the sprite, and the flap carries that input into the
        // horizontal velocity.
        Input.SetAxis("Horizontal", -0.2f);
        PlayerRig.Press("Player1_Jump");
        Engine.Frame();
        Assert.True(craft.GetComponent<SpriteRenderer>().flipX);
        Assert.InRange(craftBody.velocity.y, 2.5f, 3.1f);
        Assert.InRange(craftBody.velocity.x, -0.2f, -0.1f);

        // With no horizontal input the bomb is dropped 2.5 below the craft at velocity (1, 0). A
        // second press within the 0.5 s shoot rate adds none.
        Input.SetAxis("Horizontal", 0f);
        PlayerRig.Press("Player1_Attack");
        Rigidbody2D bomb = Assert.Single(Shots("Bomb"));
        Assert.Equal(craft.transform.position + Vector3.down * 2.5f, bomb.transform.position);
        Assert.Equal(Vector2.right, bomb.velocity);
        PlayerRig.Press("Player1_Attack");
        Assert.Single(Shots("Bomb"));

        // After the shoot rate has passed and with full right input, the bomb is thrown 2 to the
        // right at velocity (5, 0).
        Engine.Seconds(0.5f);
        Input.SetAxis("Horizontal", 1f);
        PlayerRig.Press("Player1_Attack");
        Rigidbody2D thrown = Shots("Bomb").Single(b => b != bomb);
        Assert.Equal(craft.transform.position + Vector3.right * 2f, thrown.transform.position);
        Assert.Equal(new Vector2(5f, 0f), thrown.velocity);
        // Holding mouse button 0 for 1.1 s adds two more bombs, four in all.
        Input.SetMouseButton(0, true);
        Engine.Seconds(1.1f);
        Assert.Equal(4, Shots("Bomb").Length);
        // One flap clip followed by one drop clip per bomb, four drops in all.
        Assert.Equal(new[] { "Flap", "DropBomb", "DropBomb", "DropBomb", "DropBomb" }, craft.audioSource.played.Select(c => c.name));

        // At zero health, holding fire adds no more bombs.
        craft.GetComponent<HealthManager>().Health = 0;
        Engine.Seconds(1f);
        Assert.Equal(4, Shots("Bomb").Length);
    }

    [Fact]
    public void FlightAirArmyFliesInFiresAndLeaves()
    {
        FlightScene();
        // The craft is frozen, so its position, which the aim check uses, stays fixed.
        craftBody.constraints = RigidbodyConstraints2D.FreezeAll;
        Engine.Seconds(1f);
        Assert.Empty(Shots("EnemyBullet"));

        // Before this call the army stays still and does not fire; one second after it, the
        // container has reached about x = 4 but has not yet fired.
        army.SetAirArmyToDestination();
        Engine.Seconds(1f);
        Assert.InRange(army.AirArmy_Container.transform.position.x, 4f, 4.2f);
        Assert.Empty(Shots("EnemyBullet"));

        Engine.Seconds(2f);
        Rigidbody2D[] shots = Shots("EnemyBullet");
        Assert.Equal(3, shots.Length);
        Vector2 toPlayer = (craft.transform.position - army.enemy_ShootAtPlayer.transform.position).normalized;
        // A dot product above 0.99 keeps each shot within about 8° of the direction to the craft.
        Assert.All(shots, s => Assert.True(Vector2.Dot(s.velocity.normalized, toPlayer) > 0.99f));

        // Around five seconds after the call the army is back at its start position (20, 3) and
        // has stopped firing, with still 3 shots.
        Engine.Seconds(1.9f);
        Assert.InRange(army.AirArmy_Container.transform.position.x, 19f, 20f);
        Engine.Seconds(0.2f);
        Assert.Equal(new Vector3(20f, 3f, 0f), army.AirArmy_Container.transform.position);
        Assert.Equal(3, Shots("EnemyBullet").Length);
    }

    // ---- horse ----

    [Fact]
    public void HorseRiderShootsAimsAndSwingsTheSwordOnTheirKeys()
    {
        GameObject rider = new GameObject("PlayerOnHorse", typeof(Animator));
        PlayerOnHorse horse = rider.AddComponent<PlayerOnHorse>();
        horse.animator = rider.GetComponent<Animator>();
        horse.ShoottingArm = Child(rider, "Arm", 0.5f, 1f, typeof(SpriteRenderer));
        horse.shootBullet = horse.ShoottingArm.AddComponent<ShootBullet>();
        horse.shootBullet.guns = new[] { PlayerRig.NewGun("Horse Musket") };
        horse.shootBullet.Bulletspawn = Child(horse.ShoottingArm, "BulletSpawn", 1f, 0f).transform;
        Animator anim = horse.animator;
        Engine.Frame();

        // Holding K for three frames fires only one bullet, at (20, 0), and records the arm's
        // position as GunPos.
        Input.SetKey(KeyCode.K, true);
        Engine.Frames(3);
        Rigidbody2D bullet = Object.FindObjectsOfType<Bullet>().Single().GetComponent<Rigidbody2D>();
        Assert.Equal(new Vector2(20f, 0f), bullet.velocity);
        Assert.Equal(horse.ShoottingArm.transform.position, bullet.GetComponent<Bullet>().GunPos);

        // S held together with an aim key does not trigger the sword.
        Input.SetKey(KeyCode.D, true);
        Input.SetKey(KeyCode.S, true);
        Engine.Frame();
        Assert.Equal((true, false, false), (anim.GetBool("AimRight"), anim.GetBool("AimLeft"), anim.IsTriggered("SwordAttack")));
        Input.SetKey(KeyCode.D, false);
        Input.SetKey(KeyCode.A, true);
        Engine.Frame();
        Assert.Equal((false, true), (anim.GetBool("AimRight"), anim.GetBool("AimLeft")));
        Input.ReleaseAll();
        Engine.Frame();
        Assert.Equal((false, false, false), (anim.GetBool("AimRight"), anim.GetBool("AimLeft"), anim.IsTriggered("SwordAttack")));
        // S on its own triggers the sword, and no further bullet is fired.
        Input.SetKey(KeyCode.S, true);
        Engine.Frame();
        Assert.True(anim.IsTriggered("SwordAttack"));
        Assert.Single(Object.FindObjectsOfType<Bullet>());
    }

    // ---- squad command ----

    [Fact]
    public void SquadCommandPlacesTheLineSendsTheFormationRegroupsAndTheMusketeersFire()
    {
        Command commander = Add<Command>("Commander");
        commander.Line = new GameObject("Line").transform;
        Rigidbody2D ball = Projectile("MusketBall");
        Musketeer[] units = Enumerable.Range(0, 3).Select(i => Add<Musketeer>("Musketeer" + i)).ToArray();
        foreach (Musketeer m in units)
        {
            m.Target = commander.transform;
            m.projectile = ball;
            m.transform.position = new Vector3(-6f, 0f, 0f);
        }
        commander.Units = units.Select(m => m.transform).ToArray();

        // After three seconds each musketeer has gathered 0.45 to 2.05 units from the commander at
        // the origin.
        Engine.Seconds(3f);
        Assert.All(units, m => Assert.InRange(Vector2.Distance(m.transform.position, Vector2.zero), 0.45f, 2.05f));

        // While the right bumper is held, the line follows the stick times 3, giving (1, 0.5) →
        // (3, 1.5), and no unit gets a destination yet.
        Input.SetAxis("Rightstick Horizontal", 1f);
        Input.SetAxis("Rightstick Vertical", 0.5f);
        Input.SetButton("Right Bumper", true);
        Engine.Frames(2);
        Assert.Equal(new Vector3(3f, 1.5f, 0f), commander.Line.position);
        Assert.All(units, m => Assert.Equal(Vector3.zero, m.DestinationPos));
        // Releasing the bumper sends the units into formation at the line. Moving the line
        // afterwards to (0, 1.5) does not send them again.
        Input.SetButton("Right Bumper", false);
        Engine.Frame();
        Input.SetAxis("Rightstick Horizontal", 0f);
        Engine.Seconds(5f);
        Assert.Equal(new Vector3(0f, 1.5f, 0f), commander.Line.position);
        Assert.Equal(new[] { new Vector3(3f, 1.5f, 0f), new Vector3(3f, 0.5f, 0f), new Vector3(4f, 0.5f, 0f) }, units.Select(m => m.transform.position));

        // One press of A makes all three musketeers fire, with velocity pointing left and almost
        // horizontal.
        PlayerRig.Press("A");
        Engine.Frame();
        Rigidbody2D[] shots = Shots("MusketBall");
        Assert.Equal(3, shots.Length);
        Assert.All(shots, s => Assert.True(s.velocity.x < -0.99f && Mathf.Abs(s.velocity.y) < 0.06f));

        // Holding the left bumper regroups the units around the commander's new position.
        commander.transform.position = new Vector3(10f, 0f, 0f);
        Input.SetButton("Left Bumper", true);
        Engine.Seconds(5f);
        Assert.All(units, m => Assert.InRange(Vector2.Distance(m.transform.position, commander.transform.position), 0.45f, 2.05f));
    }
}
