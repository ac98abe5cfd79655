/*
 * Creates in code the objects a level scene would hold, so the game's scripts can run without
 * scene files. Build makes a floor, the level-wide objects (localization, message text, camera
 * man, sound effects, subweapon UI) and then the player character. It adds the character's
 * components in a fixed order and wires them to each other, using direct assignment or, for
 * private serialized fields, reflection through Set. It ends with the GameProgress object, which
 * holds LevelEnter's entry points and InitPlayerValues' reset values tied to the rig's health and
 * bullet managers. Static helpers build guns, bullet prefabs, enemies, pickups and blocks, and
 * Press and Hold drive input under the same names the rig's components read.
 */
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityStandardAssets._2D;

/// <summary>
/// Builds a playable level as the scene would: the rig "Player_1/Character" with its scripts wired, a floor
/// on the ground layer (top at y = 0), GameProgress with LevelEnter and InitPlayerValues, the message text,
/// localization, the camera man (Camera2DFollow) with the main camera, and the subweapon HUD.
/// The character's pivot is its centre: 2 units tall, feet at y - 1. It enters at EntryPoint_Left (0, 1).
/// </summary>
public class PlayerRig
{
    /// <summary>
    /// The control and shoot components are given these names in Build, and Press and Hold write to
    /// the same names, so renaming one here changes both sides at once.
    /// </summary>
    public const string Horizontal = "Player1_Horizontal", Vertical = "Player1_Vertical", Jump = "Player1_Jump",
        Attack = "Player1_Attack", SecondaryAttack = "Player1_SecondaryAttack", Aim = "Player1_Aim", Climb = "Player1_Climb";

    /// <summary>
    /// All of these stay null until Build fills them.
    /// </summary>
    public GameObject Player, Character, Gun, CrossHair, CameraMan, MainCamera, Level, Floor;
    public PlatformerCharacter2D Body;
    public Platformer2DUserControl Control;
    public HealthManager Health;
    public BulletManager Bullets;
    public StaminaManager Stamina;
    public Player_Shoot Shoot;
    public ShootBullet Musket;
    public MusketManager Muskets;
    public SubweaponManager Subweapons;
    public PlayerSoundContainer Sounds;
    public InActiveTimer Timer;
    public KeyManager Keys;
    public Rigidbody2D Rb;
    public Animator Anim;
    public SwordSlash Sword, SwordAir;
    public GameProgress Progress;
    public LevelEnter Enter;
    public InitPlayerValues InitValues;
    public MessageOnScreen Message;
    public TextMeshPro MessageText;
    public LocalizationManager Localization;
    public Camera2DFollow Follow;
    public Gun StandardGun;

    /// <summary>
    /// Looked up by layer name on every access rather than cached.
    /// </summary>
    public static int GroundLayer => LayerMask.NameToLayer("Ground");
    public static int PlayerLayer => LayerMask.NameToLayer("Player");

    /// <summary>
    /// The character's current world position. Right after Build it is (0, 1), the local offset
    /// under Player_1, which sits at the origin.
    /// </summary>
    public Vector3 Position => Character.transform.position;

    /// <summary>Sets a field the scene file would set, public or [SerializeField] private.</summary>
    public static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(target, value);

    /// <summary>A solid block of ground (layer Ground, tag Platform) with its centre and size.</summary>
    public static GameObject Block(string name, Vector2 center, Vector2 size)
    {
        GameObject g = new GameObject(name) { layer = GroundLayer, tag = "Platform" };
        g.transform.position = center;
        // The box is centred on the object, so it reaches center ± size / 2 on each axis.
        g.AddComponent<BoxCollider2D>().size = size;
        return g;
    }

    /// <summary>A musket asset; its projectile is a bullet prefab that hurts enemies and ignores the player.</summary>
    public static Gun NewGun(string name, int time = 200, bool limited = false, bool line = false, int lineElements = 0, bool spray = false)
    {
        // Speed 20 and reload time 10 are fixed for every gun built here. Carry time defaults to
        // 200, and only limited guns count it.
        Gun gun = ScriptableObject.CreateInstance<Gun>();
        gun.name = name;
        // A sprite that carries only a name, so the gun has an image to hand to whatever shows it.
        gun.ImageOfGun = new Sprite { name = name };
        // Each call builds a separate bullet template, so guns never share a projectile.
        gun.ProjectileOfGun = BulletPrefab();
        gun.bulletSpeed = 20f;
        gun.reloadTime = 10;
        gun.Time = time;
        gun.TimeIsLimited = limited;
        gun.line = line;
        gun.lineElements = lineElements;
        gun.spray = spray;
        return gun;
    }

    /// <summary>
    /// Bullet template: gravity is off so shots fly straight, and a 0.1-radius trigger circle
    /// reports hits without blocking. Bullet is set to ignore the player and to hurt objects tagged
    /// Enemy.
    /// </summary>
    public static Rigidbody2D BulletPrefab()
    {
        GameObject b = new GameObject("Bullet", typeof(SpriteRenderer));
        b.AddComponent<Rigidbody2D>().gravityScale = 0f;
        CircleCollider2D c = b.AddComponent<CircleCollider2D>();
        c.radius = 0.1f;
        c.isTrigger = true;
        Bullet bullet = b.AddComponent<Bullet>();
        bullet.IgnorePlayer = true;
        bullet.Enemy = "Enemy";
        // Gun.ProjectileOfGun expects a Rigidbody2D, so the body on the object Engine.Prefab
        // returns is handed back.
        return Engine.Prefab(b).GetComponent<Rigidbody2D>();
    }

    /// <summary>An enemy that takes hits (LivingThing: one health a hit), tag Enemy, a 1 x 2 box; it bursts as Flesh at zero.</summary>
    public static LivingThing Enemy(string name, Vector2 at, int health = 3, int score = 100)
    {
        // The tag must match the "Enemy" string that bullets and swords are given.
        GameObject g = new GameObject(name, typeof(SpriteRenderer), typeof(BoxCollider2D)) { tag = "Enemy" };
        g.transform.position = at;
        g.GetComponent<BoxCollider2D>().size = new Vector2(1f, 2f);
        LivingThing living = g.AddComponent<LivingThing>();
        living.Health = health;
        living.flesh = g.AddComponent<Flesh>();
        living.flesh.Score = score;
        // An empty array rather than null: no extra objects are listed for after death.
        living.flesh.ObjectsAfterDeath = new Rigidbody2D[0];
        GameObject chunk = new GameObject("Chunk", typeof(SpriteRenderer));
        // One chunk body serves as both the flesh element and the final element.
        living.flesh.FleshElement = living.flesh.FinalElement = chunk.AddComponent<Rigidbody2D>();
        Engine.Prefab(chunk);
        return living;
    }

    /// <summary>
    /// SetParent with worldPositionStays false keeps the local coordinates, so x and y are offsets
    /// from the parent. For example, Child(c, "GroundCheck", 0, -1) sits one unit below the
    /// character's centre.
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x, float y, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0f);
        return g;
    }

    public static PlayerRig Build()
    {
        PlayerRig r = new PlayerRig();
        // Centre (0, -0.5) and size 400 x 1 span x from -200 to 200 and y from -1 to 0. The top at
        // y = 0 is where the character's feet rest.
        r.Floor = Block("Floor", new Vector2(0f, -0.5f), new Vector2(400f, 1f));

        // ---- the level ----
        r.Localization = new GameObject("Localization").AddComponent<LocalizationManager>();
        // The TextMeshPro on this tagged object is the one MessageOnScreen gets as textObj.
        GameObject message = new GameObject("Message") { tag = "Message" };
        r.MessageText = message.AddComponent<TextMeshPro>();
        r.Message = message.AddComponent<MessageOnScreen>();
        r.Message.textObj = r.MessageText;

        // The main camera is a child at zero offset, so whatever moves CameraMan carries the
        // camera with it.
        r.CameraMan = new GameObject("CameraMan") { tag = "CameraMan" };
        r.Follow = r.CameraMan.AddComponent<Camera2DFollow>();
        r.MainCamera = Child(r.CameraMan, "Main Camera", 0f, 0f, typeof(Camera), typeof(AudioListener), typeof(CameraShake));
        r.MainCamera.tag = "MainCamera";

        new GameObject("CentralSoundEffects", typeof(AudioSource), typeof(CentralSoundEffects));
        GameObject ui = new GameObject("UI_Subweapon", typeof(SpriteRenderer));
        Child(ui, "Ammo", 0f, -0.5f, typeof(TextMeshPro));

        // ---- the player rig ----
        r.StandardGun = NewGun("Standard Musket");
        r.Player = new GameObject("Player_1");
        // One unit above Player_1, so the centre is at y 1 and the 2-unit-tall collider puts the
        // feet on the floor top at y 0.
        GameObject c = r.Character = Child(r.Player, "Character", 0f, 1f, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
        c.tag = "Player";
        c.layer = PlayerLayer;
        // in the scene's order: the control hears a hit (knockback) before HealthManager makes the player invincible
        r.Body = c.AddComponent<PlatformerCharacter2D>();
        r.Control = c.AddComponent<Platformer2DUserControl>();
        r.Health = c.AddComponent<HealthManager>();
        r.Bullets = c.AddComponent<BulletManager>();
        r.Stamina = c.AddComponent<StaminaManager>();
        r.Shoot = c.AddComponent<Player_Shoot>();
        r.Muskets = c.AddComponent<MusketManager>();
        r.Subweapons = c.AddComponent<SubweaponManager>();
        r.Sounds = c.AddComponent<PlayerSoundContainer>();
        r.Timer = c.AddComponent<InActiveTimer>();
        r.Keys = c.AddComponent<KeyManager>();
        r.Rb = c.AddComponent<Rigidbody2D>();
        // Rotation is frozen so collisions cannot tip the character over.
        r.Rb.gravityScale = 0.3f;
        r.Rb.constraints = RigidbodyConstraints2D.FreezeRotation;
        // 0.6 wide and 2 tall around the centre pivot: the bottom edge is at local y -1, where
        // GroundCheck and JumpStartPos sit.
        c.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 2f);
        r.Anim = c.GetComponent<Animator>();
        AudioSource audio = c.GetComponent<AudioSource>();

        // GroundCheck and CeilingCheck mark the collider's bottom and top edges.
        Child(c, "GroundCheck", 0f, -1f);
        Child(c, "CeilingCheck", 0f, 1f);
        r.Timer.readyForAction = true;
        r.Timer.MovementAllowed = true;
        r.Keys.audioSource = audio;

        // These fields are private, so they are written by reflection, and the names must match
        // exactly or GetField returns null and SetValue throws. The mask has one bit for the
        // Ground layer: if Ground were layer 8, it would be 256.
        Set(r.Body, "m_WhatIsGround", (LayerMask)(1 << GroundLayer));
        Set(r.Body, "m_MaxSpeed", 300f);
        Set(r.Body, "m_AirControl", true);

        // A single AudioSource is shared by all four sound slots and by the other components given
        // audio below.
        r.Sounds.Sound_Voices = r.Sounds.Sound_feet = r.Sounds.Sound_Sword = r.Sounds.Sound_Gun = audio;

        // Starts at 3 of 3, the same value InitPlayerValues restores after death.
        r.Health.Health = r.Health.MaxHealth = 3;
        r.Health.InvincibleSecond = 1f;
        r.Health.audioSource = r.Health.audioSourceVoices = audio;
        r.Health.particleBlood = Child(c, "Blood", 0f, 0f, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        r.Health.KrankesHerzObj = Engine.Prefab(new GameObject("KrankesHerzEffect", typeof(SpriteRenderer)));

        r.Bullets.normalBullets = 3;

        // gun arm: the gun turns to the crosshair, the arm picks its sprite from the gun's angle
        r.CrossHair = Child(r.Player, "CrossHair", 3f, 1.5f, typeof(SpriteRenderer));
        GameObject arm = Child(c, "Arm", 0f, 0.5f, typeof(SpriteRenderer));
        r.Gun = Child(c, "Gun", 0.2f, 0.5f, typeof(SpriteRenderer));
        RotateToPosition rotate = r.Gun.AddComponent<RotateToPosition>();
        rotate.target = r.CrossHair.transform;
        FlipBasedOnCharacterOrientation flip = r.Gun.AddComponent<FlipBasedOnCharacterOrientation>();
        flip.platformerCharacter2D = r.Body;
        arm.AddComponent<ArmForShooting>().rotator = rotate;
        // One unit along the gun's local x, so the spawn point turns with the gun as
        // RotateToPosition aims it.
        GameObject spawn = Child(r.Gun, "BulletSpawn", 1f, 0f);
        r.Musket = r.Gun.AddComponent<ShootBullet>();
        // The standard musket is the only gun listed.
        r.Musket.guns = new[] { r.StandardGun };
        r.Musket.Bulletspawn = spawn.transform;
        r.Musket.bulletManager = r.Bullets;
        r.Musket.audioSource = audio;
        r.Musket.gunShotSound = new AudioClip { name = "GunShot" };
        r.Musket.playerSoundContainer = r.Sounds;

        r.Muskets.shootBullet = r.Musket;
        // The current gun and the standard gun start as the same asset.
        r.Muskets.gun = r.Muskets.Standardgun = r.StandardGun;
        GameObject thrown = new GameObject("ThrownMusket", typeof(SpriteRenderer));
        r.Muskets.ThrowAwayWeapon = thrown.AddComponent<Rigidbody2D>();
        Engine.Prefab(thrown);

        // swords: the blade rests 10 units above its attack spot; the kneeling slash goes to SwordKneePos
        GameObject knee = Child(c, "SwordKneePos", 1f, -0.6f);
        // The ground slash is one unit in front of the centre and the air slash 1.2 above it. Both
        // share the knee spot as their second position.
        r.Sword = NewSword(c, "SwordSlash", 1f, 0f);
        r.Sword.Attackposition2 = knee.transform;
        r.SwordAir = NewSword(c, "SwordSlashDoubleJump", 0f, 1.2f);
        r.SwordAir.Attackposition2 = knee.transform;

        r.Shoot.bulletManager = r.Bullets;
        r.Shoot.Gun = r.Gun;
        r.Shoot.Arm = arm;
        r.Shoot.flipGun = flip;
        r.Shoot.CrossHair = r.CrossHair.transform;
        r.Shoot.inActiveTimer = r.Timer;
        r.Shoot.shootBullet = r.Musket;
        r.Shoot.swordSlash = r.Sword;
        r.Shoot.swordSlashDoubleJump = r.SwordAir;
        // The right and left spawns mirror each other at ±1 along x, at gun height 0.5.
        r.Shoot.BulletSpawnRight = Child(c, "BulletSpawnRight", 1f, 0.5f).transform;
        r.Shoot.BulletSpawnLeft = Child(c, "BulletSpawnLeft", -1f, 0.5f).transform;
        r.Shoot.SmallPowderExplosion = Child(r.Gun, "PowderFlash", 0.8f, 0f, typeof(SpriteRenderer)).AddComponent<SimpleAnimation>();
        r.Shoot.SmallPowderExplosion.sprites = new Sprite[0];
        r.Shoot.ReloadText = Child(c, "ReloadText", 0f, 1.5f, typeof(TextMeshPro)).GetComponent<TextMeshPro>();
        r.Shoot.audioSource = audio;
        r.Shoot.KissGirlSound = new AudioClip { name = "Kiss" };
        r.Shoot.Input_Horizontal = Horizontal;
        r.Shoot.Input_Vertical = Vertical;

        // One slot, holding null until something fills it.
        r.Subweapons.subWeapons = new Subweapon[1];
        r.Subweapons.PositionForShooting = r.Shoot.BulletSpawnRight;
        r.Subweapons.AimFor = Child(c, "SubweaponAim", 5f, 0.5f).transform;
        r.Subweapons.audioSource = audio;

        r.Control.inActiveTimer = r.Timer;
        r.Control.jumpEffect = Child(r.Player, "JumpEffect", 0f, 0f, typeof(SpriteRenderer));
        r.Control.jumpStartPos = Child(c, "JumpStartPos", 0f, -1f).transform;
        r.Control.Hitbox_SwordDown = Child(c, "Hitbox_SwordDown", 0f, -1.2f);
        // The downward sword hitbox starts inactive.
        r.Control.Hitbox_SwordDown.SetActive(false);
        // The same one-bit Ground mask as m_WhatIsGround, given here as an int.
        r.Control.WhatIsEdge = 1 << GroundLayer;
        r.Control.JumpInput = Jump;
        r.Control.AttackInput = Attack;
        r.Control.SecondaryAttackInput = SecondaryAttack;
        r.Control.ClimbInput = Climb;
        r.Control.AimInput = Aim;
        r.Control.HorizontalInput = Horizontal;
        r.Control.VerticalInput = Vertical;

        // ---- progress: GameProgress finds the player, LevelEnter places it, InitPlayerValues fills it ----
        r.Level = new GameObject("GameProgress");
        r.Enter = r.Level.AddComponent<LevelEnter>();
        // All entry points are at height 1, the character's centre height when standing on the
        // floor. Left is at x 0, Extra at x 20 and Right at x 50.
        r.Enter.EntryPoint_Left = Child(r.Level, "Entry_Left", 0f, 1f).transform;
        r.Enter.EntryPoint_Right = Child(r.Level, "Entry_Right", 50f, 1f).transform;
        r.Enter.EntryPoint_Extra = Child(r.Level, "Entry_Extra", 20f, 1f).transform;
        r.InitValues = r.Level.AddComponent<InitPlayerValues>();
        r.InitValues.healthManager = r.Health;
        r.InitValues.bulletManager = r.Bullets;
        r.InitValues.PlayerHealthAfterDeath = 3;
        r.InitValues.PlayerBulletsAfterDeath = 3;
        // Added last, once the player and the other components on this object already exist.
        r.Progress = r.Level.AddComponent<GameProgress>();
        return r;
    }

    static SwordSlash NewSword(GameObject character, string name, float x, float y)
    {
        // The trigger box is 1.5 x 1.5 and deals 1 damage to objects tagged Enemy.
        GameObject g = Child(character, name, x, y);
        BoxCollider2D box = g.AddComponent<BoxCollider2D>();
        box.size = new Vector2(1.5f, 1.5f);
        box.isTrigger = true;
        SwordSlash s = g.AddComponent<SwordSlash>();
        s.Damage = 1;
        s.Enemy = "Enemy";
        return s;
    }

    /// <summary>Holds a button for one frame.</summary>
    public static void Press(string button)
    {
        // The button is down for exactly one Engine.Frame and released before the method returns.
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
    }

    /// <summary>An object at (x, 1) with a sprite, a trigger box and the component T, as pickups are built.</summary>
    public static T Pickup<T>(float x) where T : Component
    {
        // Named after T. The trigger box lets the player pass through it while still registering
        // contact.
        GameObject g = new GameObject(typeof(T).Name, typeof(SpriteRenderer), typeof(BoxCollider2D));
        // y 1 matches the character's centre height on the floor, so walking along the floor
        // reaches the pickup.
        g.transform.position = new Vector3(x, 1f, 0f);
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        return g.AddComponent<T>();
    }

    /// <summary>Holds the movement axes at the given values.</summary>
    public static void Hold(float horizontal, float vertical = 0f)
    {
        // The values persist until set again, so Hold(0) is needed to stop moving.
        Input.SetAxis(Horizontal, horizontal);
        Input.SetAxis(Vertical, vertical);
    }
}
