/*
 * Drives enemy, hazard and spawner behaviours through the Engine harness frame by frame and checks
 * the results with xUnit asserts. The helpers build objects by hand in the shape their prefabs
 * would have. Go and Child place objects, Box and Trigger add colliders, and Body adds a
 * Rigidbody2D. Foe and Still assemble a whole enemy and fill its empty public fields by
 * reflection. Shot registers a prefab whose clones the tests count by name. Each test first builds
 * a player, through Rig or its own scene, then advances time with Engine.Frame, Engine.Seconds or
 * Until, and asserts on health, tags, layers, animator triggers and clone counts.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;
using Xunit;
using static UnityEngine.Object;

/// <summary>Counts the copies made of a projectile prefab.</summary>
public class Counted : MonoBehaviour
{
    /// <summary>
    /// Shared by every instance. EnemyShot resets it to zero, so tests that read it depend on the
    /// most recent EnemyShot call.
    /// </summary>
    public static int made;
    /// <summary>
    /// Every instance that wakes after the reset adds one, so the tally is the number of shots made
    /// since then.
    /// </summary>
    void Awake() { made++; }
}

/// <summary>
/// Each test builds its own objects and advances time itself, so the tests share nothing except the
/// static helpers and Counted.made.
/// </summary>
public class EnemyTests : GameTest
{
    /// <summary>
    /// Components are passed to the GameObject constructor. The tag is set at creation, and the
    /// position is world (x, y) with z left at 0.
    /// </summary>
    static GameObject Go(string name, float x = 0, float y = 0, string tag = "Untagged", params Type[] c)
    {
        var g = new GameObject(name, c) { tag = tag };
        g.transform.position = new Vector3(x, y);
        return g;
    }
    /// <summary>
    /// The object is built at the origin, parented, and only then given localPosition, so x and y
    /// are offsets from the parent, not world coordinates.
    /// </summary>
    static GameObject Child(Component parent, string name, float x = 0, float y = 0, params Type[] c)
    {
        var g = Go(name, 0, 0, "Untagged", c);
        g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y);
        return g;
    }
    /// <summary>
    /// Solid by default. Passing trigger as true makes the box report overlaps instead of blocking.
    /// </summary>
    static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false)
    {
        var b = g.AddComponent<BoxCollider2D>();
        (b.size, b.isTrigger) = (new Vector2(w, h), trigger);
        return b;
    }
    /// <summary>
    /// The behaviour T goes on the same object as the trigger box, so T receives that box's trigger
    /// callbacks.
    /// </summary>
    static T Trigger<T>(GameObject g, float w, float h) where T : Component => Box(g, w, h, true).gameObject.AddComponent<T>();
    /// <summary>
    /// A 1 by 1.6 trigger SensorBox on a child at local offset (x, y). With x = 1 on a foe at world
    /// 3, the sensor sits near x 4, or on the other side if the parent is mirrored.
    /// </summary>
    static SensorBox Sensor(Component parent, float x, float y = 0) => Trigger<SensorBox>(Child(parent, "Sensor", x, y), 1, 1.6f);
    /// <summary>Gives the object a body, kinematic unless said, and the component.</summary>
    static T Body<T>(GameObject g, bool dynamic = false, float gravity = 1) where T : Component
    {
        // Kinematic bodies move only when code drives them. Dynamic ones fall with gravityScale,
        // and the flyers and the missile pass 0 so only their own steering moves them.
        var r = g.AddComponent<Rigidbody2D>();
        (r.bodyType, r.gravityScale) = (dynamic ? RigidbodyType2D.Dynamic : RigidbodyType2D.Kinematic, gravity);
        // Reuses T when it is already there and adds it only when it is missing. Body<Rigidbody2D>
        // returns the body just added, and Body<Flesh> returns the Flesh that Still's parts put in
        // place.
        return g.GetComponent<T>() ?? g.AddComponent<T>();
    }
    /// <summary>
    /// Shifting 1 by the layer index gives a mask with only that layer's bit set; index n gives 2
    /// to the power n.
    /// </summary>
    static LayerMask Ground => 1 << PlayerRig.GroundLayer;

    /// <summary>The player rig on its floor (player at 0,1, feet at 0), the camera kept at his height, and the shared sounds.</summary>
    static PlayerRig Rig()
    {
        // The CentralSoundEffects object carries its own AudioSource, whose plays the zone test
        // counts.
        Go("Sounds", 0, 0, "Untagged", typeof(AudioSource), typeof(CentralSoundEffects));
        var rig = PlayerRig.Build();
        rig.Follow.keepYPos = true;
        return rig;
    }

    /// <summary>A walking enemy as its prefab is: body, feet checks, flesh, a sensor ahead, and Still's parts.</summary>
    static T Foe<T>(string name, float x, params Type[] extra) where T : Component
    {
        // Stands at y = 1 so that the 2-high box, centred on the object, spans 0 to 2 and rests on
        // the floor at 0. TextMesh, Rigidbody2D and Flesh come before the extras and before
        // everything added below.
        var g = Go(name, x, 1, "Enemy", new[] { typeof(TextMesh), typeof(Rigidbody2D), typeof(Flesh) }.Concat(extra).ToArray());
        // Layer 9 is the one the squad test stops from colliding with itself, and the one the
        // zombie test expects again after rising.
        g.layer = 9;
        Box(g, 0.8f, 2f);
        // PlatformerCharacter2D from the standard 2D assets looks up children named GroundCheck
        // and CeilingCheck when it wakes, so these must exist before it is added.
        Child(g.transform, "GroundCheck", 0, -1);
        Child(g.transform, "CeilingCheck", 0, 1);
        var body = g.AddComponent<PlatformerCharacter2D>();
        // m_WhatIsGround is a private serialized field, so it is set through the rig's reflection
        // helper.
        Set(body, "m_WhatIsGround", Ground);
        g.AddComponent<Enemy_FindPlayer>().platformerCharacter2D = body;
        Sensor(g.transform, 1);
        // Still adds the shared parts and T last, then wires T's fields.
        return Still<T>(g);
    }
    /// <summary>An enemy with sprite, animator, blood, sound, a silent scream, its contact box and its links set.</summary>
    static T Still<T>(GameObject g) where T : Component
    {
        // These parts go on before T is added, so the reflection pass below can find them.
        foreach (Type t in new[] { typeof(SpriteRenderer), typeof(Animator), typeof(ParticleSystem), typeof(AudioSource), typeof(Scream) }) g.AddComponent(t);
        // A one-slot clip array whose only entry is null gives Scream an array to index without
        // any sound asset.
        g.GetComponent<Scream>().screams = new AudioClip[1];
        // A bare child. The loop below hands it to any field whose name, lower-cased, is
        // attackplayeroncontact.
        Child(g.transform, "AttackOnContact");
        var c = g.AddComponent<T>();
        // The as-cast yields null for destroyed objects and for values that are not Unity objects,
        // so only fields still empty in Unity's sense, or not Unity objects at all, are
        // considered.
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => (f.GetValue(c) as UnityEngine.Object) == null))
            if (f.Name.ToLower() == "attackplayeroncontact") f.SetValue(c, g.transform.Find("AttackOnContact").gameObject);
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform) && f.FieldType != typeof(Rigidbody2D))
                f.SetValue(c, g.GetComponentsInChildren<Component>(true).FirstOrDefault(f.FieldType.IsInstanceOfType));
        return c;
    }
    /// <summary>
    /// A bare Enemy-tagged object with only the given parts, then the same wiring. Unlike Foe, it
    /// gets no body, feet checks, walker or sensor.
    /// </summary>
    static T Still<T>(string name, float x, float y = 1, params Type[] parts) where T : Component => Still<T>(Go(name, x, y, "Enemy", parts));
    static SwordSlash Sword(Component c)
    {
        // A 1.5 by 1.5 trigger one unit in front of the wielder, doing 1 damage.
        var s = Trigger<SwordSlash>(Child(c, "Sword", 1), 1.5f, 1.5f);
        s.Damage = 1;
        return s;
    }
    static Flesh Gore(Component c)
    {
        var f = c.GetComponent<Flesh>();
        // The regular and final pieces share one prefab, so every fragment is counted as
        // Chunk(Clone).
        f.FleshElement = f.FinalElement = Shot("Chunk");
        // An empty array, not null, so there is nothing extra to release after death.
        f.ObjectsAfterDeath = new Rigidbody2D[0];
        return f;
    }
    /// <summary>An enemy's shot: a small trigger flying straight that hurts the player and passes enemies.</summary>
    static Rigidbody2D EnemyShot(string name = "Ball")
    {
        // The reset comes before the prefab is built. A second EnemyShot in the same test resets
        // the tally again.
        Counted.made = 0;
        var r = Shot(name, typeof(Bullet), typeof(Counted));
        // Zero gravity keeps the shot on its launch velocity, which tests compare with Near.
        r.gravityScale = 0;
        Box(r.gameObject, 0.2f, 0.2f, true);
        r.GetComponent<Bullet>().IgnoreEnemy = true;
        return r;
    }
    /// <summary>
    /// Rigidbody2D is appended after the requested components. Unity names instances made from the
    /// prefab with a (Clone) suffix, which Clones matches on.
    /// </summary>
    static Rigidbody2D Shot(string name, params Type[] c) => Engine.Prefab(Go(name, 0, 0, "Untagged", c.Append(typeof(Rigidbody2D)).ToArray())).GetComponent<Rigidbody2D>();
    /// <summary>
    /// Exact names only, so the prefab itself and clones of other prefabs are left out.
    /// FindObjectsOfType returns active objects only.
    /// </summary>
    static Rigidbody2D[] Clones(string name) => FindObjectsOfType<Rigidbody2D>().Where(r => r.name == name + "(Clone)").ToArray();
    /// <summary>
    /// Passes when the two vectors are within 0.01 units of each other; the failure message shows
    /// both.
    /// </summary>
    static void Near(Vector2 expected, Vector2 actual) => Assert.True((expected - actual).magnitude < 0.01f, expected + " != " + actual);
    static Animator Anim(Component c) => c.GetComponent<Animator>();
    static void Set(object o, string field, object v) => PlayerRig.Set(o, field, v);
    /// <summary>
    /// Packs the source x into x and the damage into z, with y at 0. The medusa test sends a real
    /// position in the same layout.
    /// </summary>
    static void Hit(Component c, float damage, float x = 0) => c.SendMessage("ApplyDamage", new Vector3(x, 0, damage));
    /// <summary>
    /// Steps frames of 0.02 s until done returns true or the time runs out, so 5 seconds allows 250
    /// frames. It never fails on its own; callers assert afterwards.
    /// </summary>
    static void Until(Func<bool> done, float seconds = 10) { for (int i = 0; i < seconds / 0.02f && !done(); i++) Engine.Frame(); }
    /// <summary>
    /// Fails if any message at Error level was logged.
    /// </summary>
    static void NoErrors() => Assert.DoesNotContain(Debug.messages, m => m.type == LogType.Error);

    /// <summary>
    /// Health 3 and two hits of 2. The first 100 points are expected at once; after two seconds the
    /// body is gone, and the score, combo and PlayerPrefs kill count are read again.
    /// </summary>
    [Fact]
    public void AKilledBodyBurstsScoresWithTheComboAndCountsAFleshKill()
    {
        var progress = Rig().Progress;
        var e = Go("Ghoul", 2, 0, "Enemy", typeof(SpriteRenderer), typeof(Flesh)).AddComponent<BreathAndDie>();
        // Gore returns the Ghoul's own Flesh, which is then also given to the BreathAndDie.
        var f = e.flesh = Gore(e);
        f.Score = 100; f.AmountOfExplosionTillFinal = 2; f.CentralExplosion = Shot("Spray", typeof(SprayBlood));
        Set(f.CentralExplosion.GetComponent<SprayBlood>(), "projectile", Shot("Drop"));
        // Set through reflection. It matches the three Drop clones expected later.
        Set(f.CentralExplosion.GetComponent<SprayBlood>(), "Anzahl", 3f);
        (f.TriggerCreateWhenDestroyed = Go("Grave").AddComponent<CreateWhenDestroyed>()).ObjectToCreate = Shot("Ghost");
        // Empty arrays give the death code nothing extra to create or destroy.
        e.Health = 3; e.DestroyBodyAfterKill = true; e.toCreateWhenDead = e.toDestroyWhenDead = new GameObject[0];
        // One frame first so the components wake before damage arrives. Two hits of 2 take health
        // from 3 to below zero.
        Engine.Frame(); Hit(e, 2); Hit(e, 2);
        Assert.Equal(100, progress.GetScore());
        Engine.Seconds(2);
        Assert.True(e == null);
        // Expected: 34 Chunk, 1 Ghost from the grave, 3 Drop and no Spray clones left.
        Assert.Equal(new[] { 34, 1, 3, 0 }, new[] { "Chunk", "Ghost", "Drop", "Spray" }.Select(n => Clones(n).Length));
        // The score has reached 200 with combo 2, and FleshKills reads 1.
        Assert.Equal(new[] { 200, 2, 1 }, new[] { progress.GetScore(), progress.GetCombo(), PlayerPrefs.GetInt("FleshKills") });
    }

    /// <summary>
    /// Health 2 and two hits of 3: 2 − 3 = −1, and the second hit leaves it at −1. After
    /// TimeTillAwaken of 10 seconds it should be back with HealthAfterAwaken of 5 and its parts
    /// enabled again.
    /// </summary>
    [Fact]
    public void ADeadCreatureShutsDownAndAwakesTenSecondsLater()
    {
        Rig();
        // The shooter is among the parts, so the reflection pass fills enemy_ShootAtPlayer,
        // scream, audioSource and attackPlayerOnContact used below.
        var e = Still<BreathAndDie>("Bat", 3, 2, typeof(BulletMaker), typeof(BulletPattern), typeof(Enemy_ShootAtPlayer));
        // Pointing the scream at the creature's own source lets the test count exactly one play.
        e.scream.audioSource = e.audioSource;
        // A minion linked to the bat. The test expects it to be gone after the death.
        Go("Minion").AddComponent<HaveMaster>().breathAndDie = e;
        e.Health = 2; e.HealthAfterAwaken = 5; e.TimeTillAwaken = 10; e.AutoAwaken = e.enemy_ShootAtPlayer.NoAutoFire = true;
        e.toCreateWhenDead = new[] { Shot("Soul").gameObject };
        e.toDestroyWhenDead = new[] { Go("Wing") };
        // A frame so the components wake, two hits, then a frame for deferred destruction to take
        // effect.
        Engine.Frame(); Hit(e, 3); Hit(e, 3); Engine.Frame();
        Assert.True(e.Health == -1 && e.GetIsDead() && e.audioSource.played.Count == 1 && Clones("Soul").Length == 1);
        // BulletPattern is expected removed, and the Wing and Minion objects destroyed.
        Assert.False(e.attackPlayerOnContact.activeSelf || e.audioSource.enabled || e.enemy_ShootAtPlayer.enabled || e.GetComponent<BulletPattern>() || GameObject.Find("Wing") || GameObject.Find("Minion"));
        Engine.Seconds(10);
        Assert.True(e.Health == 5 && !e.GetIsDead() && e.attackPlayerOnContact.activeSelf && e.audioSource.enabled && e.enemy_ShootAtPlayer.enabled);
    }

    /// <summary>
    /// The skull loses one per hit whatever the damage: 2 → 1 and activated, then dead. The master
    /// goes 3 → 2 and its spawner is expected to be switched off.
    /// </summary>
    [Fact]
    public void LivingThingsLoseOnePerHitExplodeAndAMasterStopsItsSpawner()
    {
        Rig();
        var skull = Go("Skull", 3, 2, "Enemy", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(SpriteFadeOut)).AddComponent<LivingThing>();
        skull.Health = 2; skull.Explosion = Shot("Boom");
        var master = Go("Master", 4, 2, "Enemy", typeof(SpriteRenderer)).AddComponent<LivingThing_Master>();
        (master.enemySpawn = Go("Spawner", 5, 2, "Untagged", typeof(SpriteRenderer)).AddComponent<EnemySpawn>()).HaveAMaster = true;
        master.Health = 3;
        // The first 5-point hit should only take one health.
        Engine.Frame(); Hit(skull, 5);
        Assert.True(skull.Health == 1 && skull.isActivated);
        Hit(skull, 5); Engine.Frame();
        // Dying disables the collider, starts the fade and spawns one Boom clone; the object is
        // gone one frame later.
        Assert.True(!skull.GetComponent<BoxCollider2D>().enabled && skull.GetComponent<SpriteFadeOut>().DoFadeOut && Clones("Boom").Length == 1);
        Engine.Frame();
        Assert.True(skull == null);
        Hit(master, 5);
        Assert.True(master.Health == 2 && !master.enemySpawn.gameObject.activeSelf);
    }

    /// <summary>
    /// A slow zombie facing the other way at start, with 2 health, short telegraph and attack
    /// times, a sword and a score of 100.
    /// </summary>
    Enemy_Zombie Zombie(float x)
    {
        var z = Foe<Enemy_Zombie>("Zombie", x);
        z.Speed_Min = z.Speed_Max = 0.2f; z.Health = 2; z.telegraphTime = 0.3f; z.attackTime = 0.2f; z.getHitTime = 0.5f; z.Pushback = 5; z.StartMirrored = true;
        z.swordSlash = Sword(z);
        z.GetComponent<Flesh>().Score = 100;
        return z;
    }

    /// <summary>
    /// Mode 1 in PlayerPrefs is set before the rig is built. The zombie at 4 lands two slashes, 3 →
    /// 2 → 1; two hits put it down, and in this mode it rises again.
    /// </summary>
    [Fact]
    public void AZombieSlashesThePlayerAgainWhileHeStaysAndRisesAgainInHardMode()
    {
        PlayerPrefs.SetInt("Mode", 1);
        var rig = Rig();
        rig.Rb.mass = 20; // heavy enough, as a scene's mass would be, that a hit leaves him beside the zombie
        var z = Zombie(4);
        // Up to 5 seconds for the zombie to reach the player at 0 and strike.
        Until(() => rig.Health.Health < 3, 5);
        Assert.Equal(2, rig.Health.Health);
        Until(() => rig.Health.Health < 2, 6);
        Assert.Equal(1, rig.Health.Health);
        // The hit comes from x = −5, left of the zombie, so its knockback is expected to point
        // right.
        Hit(z, 1, -5); Engine.Frame();
        Assert.True(z.textMesh.text == "GetHit" && z.GetComponent<Rigidbody2D>().velocity.x > 0);
        Hit(z, 1);
        // Dead as Flesh on layer 21, with the score already at 300.
        Assert.True(z.CompareTag("Flesh") && z.gameObject.layer == 21 && rig.Progress.GetScore() == 300);
        Until(() => z.CompareTag("Enemy"), 5);
        // Rising restores the Enemy tag and layer 9 and clears Death.
        Assert.True(z.gameObject.layer == 9 && !Anim(z).GetBool("Death"));
    }

    /// <summary>
    /// Zombies at 3 and 6. Once the first burns to Flesh, the second is expected to show Dead and a
    /// Burn trigger while still tagged Enemy, and then to become Flesh within 3.5 seconds.
    /// </summary>
    [Fact]
    public void ABurningZombieSetsTheNextAlightAndBothDie()
    {
        Rig();
        Enemy_Zombie a = Zombie(3), b = Zombie(6);
        // One frame so both zombies wake before the fire message.
        Engine.Frame();
        a.SendMessage("ApplyFireDamage");
        Until(() => a.CompareTag("Flesh"), 2);
        Assert.True(b.textMesh.text == "Dead" && Anim(b).IsTriggered("Burn") && b.CompareTag("Enemy"));
        Until(() => b.CompareTag("Flesh"), 3.5f);
        Assert.Equal("Flesh", b.tag);
    }

    /// <summary>
    /// Three 5-point hits leave health at 0 rather than below, with the parasite shown. After
    /// respawnAfterDeath of 2 seconds it returns armoured with 2 health and the parasite hidden.
    /// Two more hits and a hit on the parasite destroy it.
    /// </summary>
    [Fact]
    public void AKnightSlashesKneelsRisesArmouredAndDiesWithItsParasite()
    {
        var rig = Rig();
        var k = Foe<Enemy_Knight>("Knight", 3);
        k.Speed_Min = k.Speed_Max = 0.2f; k.Health = 2; k.telegraphTime = k.attackTime = 0.3f; k.respawnAfterDeath = 2;
        // Patrol bounds at 1.5 and 4, around the start at 3.
        k.LeftPosition = Go("Left", 1.5f).transform; k.RightPosition = Go("Right", 4).transform;
        k.swordSlash = Sword(k);
        k.parasite = Child(k, "Parasite", 0, 1.5f, typeof(SpriteRenderer)).AddComponent<LivingThing>();
        k.parasite.Health = 1;
        (k.parasite.flesh = Gore(k)).scriptedActivation = true;
        Until(() => rig.Health.Health < 3, 6);
        Assert.Equal(2, rig.Health.Health);
        for (int i = 0; i < 3; i++) Hit(k, 5);
        Engine.Frame();
        Assert.True(k.Health == 0 && k.CompareTag("Flesh") && k.parasite.gameObject.activeSelf);
        Engine.Seconds(2.1f);
        Assert.True(k.Health == 2 && k.CompareTag("Enemy_Armor") && !k.parasite.gameObject.activeSelf);
        // One frame separates the hits on the knight from the hit on the parasite.
        Hit(k, 1); Hit(k, 1); Engine.Frame(); Hit(k.parasite, 1); Until(() => k == null, 3);
        Assert.True(k == null);
    }

    /// <summary>
    /// The assassin at −1.6 is on the player's left. Its shot should cost one health, and when
    /// killed it should rise above y 1.2 within five frames.
    /// </summary>
    [Fact]
    public void AnAssassinShootsThePlayerAndHopsWhenKilled()
    {
        var rig = Rig();
        var a = Foe<Enemy_Assassin>("Assassin", -1.6f);
        a.GetComponent<Rigidbody2D>().mass = 5;
        a.telegraphTime = a.attackTime = 0.2f; a.Health = 1; a.projectile = EnemyShot();
        Until(() => rig.Health.Health < 3, 3);
        Assert.Equal(2, rig.Health.Health);
        Hit(a, 1); Engine.Frames(5);
        Assert.True(a.CompareTag("Flesh") && a.transform.position.y > 1.2f);
    }

    /// <summary>
    /// The first assassin is expected to play one sound within three frames. A second one, with the
    /// random seed fixed, is expected to be walking after 1.5 seconds.
    /// </summary>
    [Fact]
    public void AnAssassinJumpsOnceAndWalksTwiceInARow()
    {
        Rig();
        Enemy_Assassin Assassin()
        {
            var a = Foe<Enemy_Assassin>("Assassin", 5);
            a.GetComponent<Rigidbody2D>().mass = 5;
            // m_MaxSpeed is a private serialized field of PlatformerCharacter2D, set by
            // reflection.
            Set(a.GetComponent<PlatformerCharacter2D>(), "m_MaxSpeed", 2f);
            return a;
        }
        var a = Assassin();
        Engine.Frames(3);
        Assert.Single(a.audioSource.played);
        // Destroy takes effect at the end of the frame, so the replacement is built while the old
        // object still exists.
        Destroy(a.gameObject);
        a = Assassin();
        UnityEngine.Random.InitState(5); // the first walk is followed by a second
        Engine.Seconds(1.5f);
        Assert.Equal("Walk", a.textMesh.text);
    }

    /// <summary>
    /// Aggro from x 5: it should pass x 2 and lower its pike within 3 seconds, then one hit at
    /// health 1 destroys it.
    /// </summary>
    [Fact]
    public void APikemanMarchesOnThePlayerAndLowersHisPike()
    {
        Rig();
        var p = Foe<Enemy_Pikinier>("Pikeman", 5);
        p.AI = "Aggro"; p.Health = 1; p.PikeDownTime = 1; p.findPlayer.FlipTowardsPlayer = true;
        Gore(p);
        Until(() => p.animator.GetBool("PikeDown"), 3);
        Assert.True(p.transform.position.x < 2);
        Hit(p, 5); Until(() => p == null, 3);
        Assert.True(p == null);
    }

    /// <summary>
    /// Hit, 30 frames, hit again. Health stays 0, the pike is up, and the scream plays only once,
    /// so the second hit does not kill it again.
    /// </summary>
    [Fact]
    public void APikemanKilledOnTheMarchStopsAndDiesOnce()
    {
        Rig();
        var p = Foe<Enemy_Pikinier>("Pikeman", 5);
        p.AI = "Aggro"; p.Health = 1; p.PikeDownTime = 1; p.findPlayer.FlipTowardsPlayer = true;
        // The scream plays through the pikeman's own source, so its plays can be counted.
        p.GetComponent<Scream>().audioSource = p.GetComponent<AudioSource>();
        // Gore returns the Flesh, so the burst count can be set in the same line.
        Gore(p).AmountOfExplosionTillFinal = 3;
        Engine.Frames(3);
        Hit(p, 5); Engine.Frames(30); Hit(p, 5);
        Assert.True(p.Health == 0 && !p.animator.GetBool("PikeDown"));
        Assert.Single(p.GetComponent<AudioSource>().played);
    }

    /// <summary>
    /// A hammer at 4, with the shooter silenced and facing the player. One smash should send a
    /// chain of blasts that reaches the player, and one hit kills it.
    /// </summary>
    [Fact]
    public void AHammerSmashSendsAChainOfExplosionsAtThePlayer()
    {
        var rig = Rig();
        var h = Foe<Enemy_Hammer>("Hammer", 4, typeof(Enemy_ShootAtPlayer));
        h.GetComponent<Enemy_ShootAtPlayer>().NoAutoFire = h.findPlayer.FlipTowardsPlayer = true;
        h.standTime = h.telegraphTime = h.attackTime = 0.2f; h.Health = 1; h.Explosion = 4;
        // Set by hand because the reflection pass matches only the name attackplayeroncontact,
        // which AttackOnContact is not.
        h.AttackOnContact = h.transform.Find("AttackOnContact").gameObject;
        // The spot is at local x 1 and half a unit down; the first blast is expected at world x 3,
        // on the player's side.
        h.spawnExplosion = Child(h, "Spot", 1, -0.5f).transform;
        var chain = Go("Chain", 0, 0, "Untagged", typeof(ParticleSystem), typeof(Animator), typeof(AudioSource));
        var blast = Trigger<AttackPlayerByContact>(chain, 1.5f, 1);
        blast.Damage = 1; blast._AttackPlayer = true;
        (h.chainExplosion = chain.AddComponent<ChainExplosion>()).particles = chain.GetComponent<ParticleSystem>();
        h.chainExplosion.Time = 0.2f;
        Engine.Frame(); Until(() => chain.activeSelf, 3);
        // The contact box is also expected at double width during the smash.
        Assert.True(chain.transform.position.x == 3 && h.AttackOnContact.transform.localScale.x == 2);
        Until(() => !chain.activeSelf, 2);
        // After Explosion = 4 steps the chain should end at −1, four units past 3, having hit the
        // player at 0 once.
        Assert.True(chain.transform.position.x == -1 && rig.Health.Health == 2);
        Hit(h, 1);
        Assert.True(h.CompareTag("Flesh") && !h.GetComponent<Enemy_ShootAtPlayer>().enabled && !h.AttackOnContact.activeSelf);
    }

    /// <summary>
    /// Wolf at 4 with a wall to its right. It should turn around while still right of 4, then leap
    /// above y 1.5 once it is left of 2.5. The first hit flips it but keeps it alive; the second
    /// shows the death sprite.
    /// </summary>
    [Fact]
    public void AWolfTurnsAtWallsLeapsAtThePlayerAndDies()
    {
        Rig();
        PlayerRig.Block("Wall", new Vector2(6.5f, 1), new Vector2(1, 2));
        var w = Foe<Enemy_Wolf>("Wolf", 4, typeof(SimpleAnimation));
        // An empty sprite list and a blank death sprite let the checks below compare against
        // sprite_Death alone.
        w.speed = 0.3f; w.Health = 2; w.sprite_Death = new Sprite(); w.simpleAnimation.sprites = new Sprite[0];
        var body = w.GetComponent<PlatformerCharacter2D>();
        Until(() => !body.M_FacingRight(), 2);
        Assert.True(w.transform.position.x > 4);
        Until(() => w.transform.position.y > 1.5f, 3);
        Assert.True(w.transform.position.x < 2.5f);
        Hit(w, 1);
        Assert.True(body.M_FacingRight() && w.GetComponent<SpriteRenderer>().sprite != w.sprite_Death && w.attackPlayerOnContact.activeSelf);
        Hit(w, 1);
        Assert.True(!body.M_FacingRight() && w.GetComponent<SpriteRenderer>().sprite == w.sprite_Death && !w.attackPlayerOnContact.activeSelf);
    }

    /// <summary>
    /// The first hit triggers Die and starts the particles. Within 3 seconds the rider is gone and
    /// the shield man is sent Enarmed.
    /// </summary>
    [Fact]
    public void ARiderBurstsOnTheFirstHitAndTheShieldManGivesUp()
    {
        Rig();
        var r = Still<Enemy_Rider>("Rider", 3, 1, typeof(Flesh));
        // Set by hand because the reflection pass skips Rigidbody2D fields. The body is dynamic
        // with gravity 1.
        r.rigidBody = Body<Rigidbody2D>(r.gameObject, true);
        Gore(r);
        var shieldMan = Go("ShieldMan", 5, 1, "Enemy", typeof(Animator)).GetComponent<Animator>();
        r.gameObject.AddComponent<ShieldManHandsUp>().animator = shieldMan;
        Engine.Frame(); Hit(r, 1);
        Assert.True(Anim(r).IsTriggered("Die") && r.particleSystem.isPlaying);
        Until(() => r == null, 3);
        Assert.True(r == null && shieldMan.IsTriggered("Enarmed"));
    }

    /// <summary>
    /// The cart at −3 patrols between −5 and 5 and stops still once Attack triggers. The thrown
    /// corpse should cost the player one health and then go inert, with no errors logged, and one
    /// hit kills the cart.
    /// </summary>
    [Fact]
    public void ACorpseCartThrowsACorpseThatHurtsThePlayer()
    {
        var rig = Rig();
        var cart = Go("Cart", -3, 1, "Enemy", typeof(SpriteRenderer), typeof(Animator)).AddComponent<Leichenkarrer>();
        cart.speed = 2; cart.RightEnd = Go("RightEnd", 5).transform; cart.LeftEnd = Go("LeftEnd", -5).transform;
        cart.ThrowStartPos = Child(cart, "Throw", 0.5f).transform;
        cart.sensorBox = Sensor(cart, 1);
        // The corpse waits at −8 with gravity 8, inactive until thrown.
        var corpse = cart.leiche = Body<Leiche>(Go("Corpse", -8, 1), true, 8);
        corpse.col2D = Box(corpse.gameObject, 1, 1, true);
        corpse.GroundCheck = Child(corpse, "Feet", 0, -0.5f).transform;
        corpse.GroundcheckRadius = 0.2f;
        Set(corpse, "m_WhatIsGround", Ground);
        corpse.gameObject.SetActive(false);
        Until(() => Anim(cart).IsTriggered("Attack"), 2);
        // Records where the cart stopped, to check it does not creep during the attack.
        float stop = cart.transform.position.x;
        Engine.Frames(10);
        Assert.Equal(stop, cart.transform.position.x);
        // Called directly rather than waiting for the cart to throw.
        cart.ThrowCorpse();
        Until(() => !corpse.col2D.enabled, 3);
        // Once its collider is off, the corpse's body is also expected to no longer be simulated.
        Assert.True(rig.Health.Health == 2 && !corpse.GetComponent<Rigidbody2D>().simulated);
        NoErrors();
        Hit(cart, 1);
        Assert.Equal("Flesh", cart.tag);
    }

    /// <summary>
    /// The keeper at 1.2 thrusts with a lance one unit to its left. The heart placed under it is
    /// expected to be used up within 2 seconds, after which the keeper shows the heart on its
    /// lance, lets the player pass, and turns off its blocking box and lance box.
    /// </summary>
    [Fact]
    public void AKeeperThrustsUntilABlightedHeartLetsThemPass()
    {
        Rig();
        var k = Go("Keeper", 1.2f, 1, "Enemy_HeartEater", typeof(Animator)).AddComponent<Enemy_Keeper>();
        k.Hindernis = Box(k.gameObject, 1, 2);
        k.HitBoxOfLance = Box(Child(k, "Lance", -1), 1, 0.5f, true);
        k.sensorBox = Sensor(k, -1);
        k.KrankesHerzAufSpieß = Child(k, "HeartOnLance", -1);
        k.animator = Anim(k);
        // A kinematic body and a 0.5 trigger box, two units below the keeper's centre.
        var heart = Body<KrankesHerz>(Box(Go("Heart", 1.2f, -1), 0.5f, 0.5f, true).gameObject);
        Engine.Frame();
        Assert.True(k.animator.IsTriggered("Attack"));
        Engine.Frames(5);
        // Five frames later Attack is expected to be triggered again.
        Assert.True(k.animator.IsTriggered("Attack"));
        Until(() => heart == null, 2);
        Assert.True(k.KrankesHerzAufSpieß.activeSelf && k.animator.GetBool("LetThemPass") && !k.Hindernis.enabled && !k.HitBoxOfLance.enabled);
    }

    Enemy_Musketeer Musketeer(float x)
    {
        var m = Foe<Enemy_Musketeer>("Musketeer", x);
        // Foe has already run the reflection pass before this gun exists, so its links are set by
        // hand below.
        var gun = Child(m, "Gun", 0.3f, 0.3f, typeof(SpriteRenderer), typeof(RotateToPosition));
        (m.flipBasedOnCharacterOrientation = gun.AddComponent<FlipBasedOnCharacterOrientation>()).platformerCharacter2D = m.GetComponent<PlatformerCharacter2D>();
        m.Gun = gun.AddComponent<ShootBullet>();
        m.Gun.guns = new[] { PlayerRig.NewGun("Musket") };
        m.Gun.guns[0].ProjectileOfGun = EnemyShot();
        // Infinite ammo, so firing never waits on a reload of stock.
        m.Gun.InfiniteAmmo = true;
        m.Gun.Bulletspawn = Child(gun.transform, "Spawn", 0.5f).transform;
        // An activation distance of 5 puts a musketeer at 3 within reach of the player at 0.
        m.Health = 5; m.AimTime = 0.2f; m.ReloadTime = 0.5f; m.DistanceToPlayerForActivation = 5;
        return m;
    }

    /// <summary>
    /// It should aim, fire once the gun is on, and start reloading with the player at 2 health. One
    /// hit sets Moral to 20 and hides the gun.
    /// </summary>
    [Fact]
    public void AMusketeerShootsThePlayerAndReloads()
    {
        var rig = Rig();
        var m = Musketeer(3);
        Until(() => Anim(m).IsTriggered("Aim"), 3);
        // Switched on by hand once aiming starts.
        m.Gun.gameObject.SetActive(true);
        Until(() => Anim(m).IsTriggered("Reload"), 3);
        Assert.Equal(2, rig.Health.Health);
        Hit(m, 1);
        Assert.True(m.Moral == 20 && !m.Gun.gameObject.activeSelf);
    }

    /// <summary>
    /// Three hits take 5 → 2. With the player's input held, it is expected to surrender and turn
    /// off its contact box.
    /// </summary>
    [Fact]
    public void AMusketeerWithBrokenMoraleSurrendersUpClose()
    {
        Rig();
        var m = Musketeer(3);
        Engine.Frame();
        for (int i = 0; i < 3; i++) Hit(m, 1);
        PlayerRig.Hold(1); Until(() => Anim(m).IsTriggered("Surrender"), 3);
        Assert.True(m.Health == 2 && !m.attackPlayerOnContact.activeSelf);
    }

    [Fact]
    public void AMusketeerSquadSwapsSpotsAndTheSurvivorSurrenders()
    {
        Rig();
        // Both musketeers are on layer 9, set in Foe, so ignoring 9 against 9 lets them pass each
        // other while swapping.
        Physics2D.IgnoreLayerCollision(9, 9);
        var squad = Go("Squad", 5, 1).AddComponent<MusketeerSquad>();
        squad.TimeToChangePos = 2; squad.Pos_Left = Go("GunSpot", 3, 1).transform; squad.Pos_Right = Go("LoadSpot", 7, 1).transform;
        Enemy_Musketeer a = squad.Musketeer_1 = Musketeer(4), b = squad.Musketeer_2 = Musketeer(6);
        // The squad uses the first musketeer's finder to locate the player.
        squad.findPlayer = a.findPlayer;
        Engine.Seconds(1.5f);
        // After 1.5 seconds they hold spots 3 and 7, rounded to whole units.
        Assert.Equal(new[] { 3f, 7f }, new[] { a, b }.Select(m => Mathf.Round(m.transform.position.x)));
        Engine.Seconds(2);
        // With TimeToChangePos at 2 they have swapped two seconds later.
        Assert.Equal(new[] { 7f, 3f }, new[] { a, b }.Select(m => Mathf.Round(m.transform.position.x)));
        a.Health = 0;
        Engine.Seconds(2);
        // With the first dead, the survivor at 1 health is expected to surrender.
        Assert.True(b.Health == 1 && Anim(b).IsTriggered("Surrender"));
    }

    /// <summary>
    /// In 3.6 seconds four shots are expected, the last going straight up at 2, and the player is
    /// hurt. After the kill the count stays at 4 and the body turns cyan.
    /// </summary>
    [Fact]
    public void AScholarFiresHisVolleyUntilKilled()
    {
        var rig = Rig();
        var s = Still<Enemy_Scholar>("Scholar", 3);
        // The shot leaves from half a unit to the left.
        s.Projectile = EnemyShot(); s.ProjectilePosUp = Child(s, "Book", -0.5f).transform; s.DownTimeAfterShoot = 1; s.Health = 1;
        Engine.Seconds(3.6f);
        Assert.True(Counted.made == 4 && rig.Health.Health < 3);
        Near(new Vector2(0, 2), Clones("Ball").Last().velocity);
        Hit(s, 1); Engine.Seconds(3);
        Assert.True(Counted.made == 4 && s.CompareTag("Flesh") && s.GetComponent<SpriteRenderer>().color == Color.cyan);
    }

    /// <summary>
    /// The spitter should fire four balls in 1.6 seconds and stop after a 3-point hit. The plant's
    /// EnemyShot call resets the tally, so the later 10 counts seeds only and shows the dead
    /// spitter adds none.
    /// </summary>
    [Fact]
    public void ASpitterAndASprayPlantFireUntilKilled()
    {
        Rig();
        var spitter = Still<Enemy_Spucker>("Spitter", 3);
        spitter.Projectile = EnemyShot(); spitter.Bulletspawn = spitter.transform; spitter.attackRate = 2;
        Engine.Seconds(1.6f);
        Assert.Equal(4, Counted.made);
        // Straight left at 3, toward the player at 0.
        Near(new Vector2(-3, 0), Clones("Ball").Last().velocity);
        Hit(spitter, 3); Engine.Seconds(4);
        Assert.Equal(4, Counted.made);
        var plant = Still<Enemy_Plant_Spray>("Plant", -3);
        plant.Projectile = EnemyShot("Seed"); plant.ProjectilePosUp = plant.transform; plant.DownTimeAfterShoot = 1; plant.Health = 1;
        Engine.Seconds(1.2f);
        var seeds = Clones("Seed");
        // Ten seeds, each with some sideways motion.
        Assert.True(seeds.Length == 10 && seeds.All(b => b.velocity.x != 0));
        // (−1, 1) normalised and scaled by 5 is about (−3.54, 3.54).
        Near(new Vector2(-1, 1).normalized * 5, seeds[0].velocity);
        Hit(plant, 1); Engine.Seconds(2);
        Assert.Equal(10, Counted.made);
    }

    /// <summary>
    /// Mode 1 is set before the rig. With RadiusForStopFire at 10 nothing fires with the player 4
    /// units away; at 1 a shot leaves on the next frame, and three are expected by 1.65 seconds
    /// later.
    /// </summary>
    [Fact]
    public void AGunnerShootsAtThePlayerFasterInHardMode()
    {
        PlayerPrefs.SetInt("Mode", 1);
        var rig = Rig();
        var g = Go("Gunner", 4, 1, "Enemy", typeof(SpriteRenderer)).AddComponent<Enemy_ShootAtPlayer>();
        g.projectile = EnemyShot(); g.speed = 5; g.fireRate = 1; g.radiusBulletSpawn = 0.5f; g.RadiusForStopFire = 10;
        Engine.Seconds(1);
        Assert.Equal(0, Counted.made);
        g.RadiusForStopFire = 1;
        Engine.Frame();
        // One ball moving left at speed 5, from the gunner at 4 toward the player.
        Near(new Vector2(-5, 0), Clones("Ball").Single().velocity);
        Engine.Seconds(1.65f);
        Assert.True(Counted.made == 3 && rig.Health.Health < 3);
    }

    /// <summary>
    /// With the shooting delay at 0.3 and a telegraph of 0.2, by 0.5 seconds the attack is
    /// triggered but nothing has fired. Beats A and B follow, and after the kill the total stays at
    /// 2.
    /// </summary>
    [Fact]
    public void ABulletPatternFiresItsBeatsWhileItsCreatureLives()
    {
        Rig();
        var e = Go("Turret", 3, 1, "Enemy", typeof(SpriteRenderer), typeof(Animator), typeof(BulletMaker)).AddComponent<BreathAndDie>();
        e.Health = 1; e.toCreateWhenDead = e.toDestroyWhenDead = new GameObject[0];
        var p = e.gameObject.AddComponent<BulletPattern>();
        p.breathAndDie = e; p.XDirectionMirrored = true; p.animator = Anim(e); p.delayForShootingBulletWhenOnScreen = 0.3f;
        // Both EnemyShot calls run inside ToArray before any frame, so Counted.made covers A and B
        // together. The index i makes A's direction (1, 0) and B's (1, 1).
        p.bulletPatternBeat = new[] { "A", "B" }.Select((n, i) => new BulletPattern_Beat
            { Projectile = EnemyShot(n), Speed = 4, StartPos = e.transform, Direction = new Vector3(1, i), TelegraphTime = 0.2f, RateTillNextShot = 0.5f, playAttackAnim = true }).ToArray();
        Engine.Seconds(0.5f);
        Assert.True(p.animator.IsTriggered("Attack") && Counted.made == 0);
        Engine.Seconds(0.1f);
        // (1, 0) mirrored in x and scaled by Speed 4 gives (−4, 0).
        Near(new Vector2(-4, 0), Clones("A").Single().velocity);
        Engine.Seconds(0.8f);
        // The expected (−4, 4) means the direction (1, 1) is mirrored and scaled by 4 without
        // being normalised.
        Near(new Vector2(-4, 4), Clones("B").Single().velocity);
        Hit(e, 1); Engine.Seconds(2);
        Assert.Equal(2, Counted.made);
    }

    /// <summary>
    /// The medusa at (0, 4) sits between walls at ±3.5. It should drop two bombs 2.4 apart, pace
    /// between about ±2, and be knocked right and die when hit from the left.
    /// </summary>
    [Fact]
    public void AMedusaBombsThePlayerPatrolsAndBurstsWhenKilled()
    {
        Rig();
        PlayerRig.Block("WallL", new Vector2(-3.5f, 4), new Vector2(1, 3));
        PlayerRig.Block("WallR", new Vector2(3.5f, 4), new Vector2(1, 3));
        var m = Still<Enemy_Medusa>("Medusa", 0, 4, typeof(Flesh));
        // A kinematic body. Body returns the Flesh already among Still's parts, which Gore then
        // fills.
        Gore(Body<Flesh>(m.gameObject));
        m.bomb = Shot("Bomb"); m.speed = 2; m.Health = 1;
        // The sensor 3 units below looks for the player; the side sensors are one unit to each
        // side.
        m.sensorBox = Sensor(m, 0, -3); m.rightSensor = Sensor(m, 1); m.leftSensor = Sensor(m, -1);
        Engine.Frames(2);
        // The third argument is the number of decimal places compared.
        Assert.Equal(2.4f, Clones("Bomb")[0].transform.position.x - Clones("Bomb")[1].transform.position.x, 3);
        float min = 0, max = 0;
        // 200 frames is 4 seconds at 0.02 seconds each.
        for (int i = 0; i < 200; i++) { Engine.Frame(); min = Mathf.Min(min, m.transform.position.x); max = Mathf.Max(max, m.transform.position.x); }
        Assert.True(min < -1 && max > 1 && min > -2.1f && max < 2.1f);
        var at = m.transform.position;
        // The medusa's own position shifted one unit left with damage 1, so the hit comes from its
        // left.
        m.SendMessage("ApplyDamage", at + new Vector3(-1, 0, 1));
        Engine.Frames(10);
        Assert.True(m.transform.position.x > at.x + 1 && m.CompareTag("Flesh"));
        Until(() => m == null, 3);
        Assert.True(m == null);
    }

    /// <summary>
    /// The swan at 2 has a sensor 1.5 to its left. It should shoot the player within a second,
    /// survive one hit and die on the second.
    /// </summary>
    [Fact]
    public void ASwanShootsThePlayerItSees()
    {
        var rig = Rig();
        var s = Go("Swan", 2, 1, "Enemy", typeof(SpriteRenderer), typeof(Animator)).AddComponent<Enemy_Schwan>();
        s.Health = 2;
        s.sensorBox = Sensor(s, -1.5f);
        (s.shootBullet = s.gameObject.AddComponent<ShootBullet>()).dontDisplayMusket = true;
        s.shootBullet.projectileType0 = EnemyShot();
        Until(() => rig.Health.Health < 3, 1);
        Assert.True(Anim(s).IsTriggered("Attack") && rig.Health.Health == 2);
        Hit(s, 1); Engine.Frame();
        Assert.NotNull(s);
        Hit(s, 1); Engine.Frame();
        Assert.True(s == null);
    }

    /// <summary>
    /// Dynamic with zero gravity, so only its steering moves it. Half a second after starting at
    /// (6, 4) its up axis should lean left, toward the player, and it should hit him within 5
    /// seconds.
    /// </summary>
    [Fact]
    public void AHomingMissileTurnsAfterThePlayerAndHitsHim()
    {
        var rig = Rig();
        var h = Body<Bullet_HomingMissile>(Go("Missile", 6, 4, "Untagged", typeof(Enemy_FindPlayer), typeof(Bullet)), true, 0);
        h.rigidBody = h.GetComponent<Rigidbody2D>();
        h.findPlayer = h.GetComponent<Enemy_FindPlayer>();
        h.angleChangingSpeed = 150; h.movementSpeed = 4;
        Box(h.gameObject, 0.5f, 0.5f, true);
        Engine.Seconds(0.5f);
        Assert.True(h.transform.up.x < 0);
        Until(() => rig.Health.Health < 3, 5);
        Assert.Equal(2, rig.Health.Health);
    }

    /// <summary>
    /// From x 4, the ground marker should appear within 0.2 of the player's x, then the tentacle
    /// should rise and eat the Flesh-tagged corpse beside him. Then the spray and blood should
    /// start and the tentacle drop, and a second later the spray stops.
    /// </summary>
    [Fact]
    public void ATentacleStrikesAtThePlayerAndEatsFlesh()
    {
        Rig();
        var t = Still<Enemy_Plant_Tentacle>("Plant", 4, 1, typeof(Enemy_FindPlayer));
        t.Earth = Go("Earth");
        t.Tentacle = Go("Tentacle", 0, 0, "Untagged", typeof(SpriteRenderer), typeof(Animator));
        t.SensorTentacle = Trigger<SensorBox>(t.Tentacle, 1, 1);
        // Reuses whatever particelBlood holds after Still's wiring.
        t.BlutFontaene = t.particelBlood;
        t.bulletPattern = Go("Spray", 4, 1, "Untagged", typeof(SpriteRenderer), typeof(BulletMaker)).AddComponent<BulletPattern>();
        // Starts off; the test expects the plant to switch it on and off again.
        t.bulletPattern.AutoAttack = false;
        var corpse = Body<Rigidbody2D>(Box(Go("Corpse", 0.5f, 0.5f, "Flesh"), 1, 1, true).gameObject);
        Engine.Seconds(0.5f);
        Assert.True(t.Earth.activeSelf && Mathf.Abs(t.Earth.transform.position.x) <= 0.2f && !t.Tentacle.activeSelf);
        Engine.Seconds(0.7f);
        Assert.True(t.Tentacle.activeSelf && !t.Earth.activeSelf);
        Engine.Seconds(1);
        Assert.True(corpse == null);
        Engine.Seconds(1);
        Assert.True(t.bulletPattern.AutoAttack && t.BlutFontaene.isPlaying && !t.Tentacle.activeSelf);
        Engine.Seconds(1);
        Assert.False(t.bulletPattern.AutoAttack);
    }

    /// <summary>
    /// The bird circles (2, 3) with radius 2, the bat patrols between −4 and 4 at height 3, and the
    /// crab paces between −2 and 2.
    /// </summary>
    [Fact]
    public void MoversCirclePatrolAndPace()
    {
        Rig();
        var bird = Go("Bird", 2, 3).AddComponent<Enemy_CircleAround>();
        bird.Radius = 2;
        var bat = Go("Bat").AddComponent<AI_Patrol>();
        bat.WayPoints = new[] { Go("A", -4, 3).transform, Go("B", 4, 3).transform };
        bat.speed = 4;
        var crab = Go("Crab", 0, 0, "Enemy", typeof(SpriteRenderer)).AddComponent<LeftAndRigh>();
        crab.MoveRight = true; crab.RightEnd = Go("R", 2).transform; crab.LeftEnd = Go("L", -2).transform;
        Engine.Frames(40);
        // After 40 frames the expected angle is 1.6 radians, about (4.00, 2.94).
        Near(new Vector2(2 + 2 * Mathf.Sin(1.6f), 3 + 2 * Mathf.Cos(1.6f)), bird.transform.position);
        // The bat is expected at x −0.8, and the crab, moving right, with flipX set.
        Assert.True(Mathf.Abs(bat.transform.position.x + 0.8f) < 0.01f && crab.spriteRenderer.flipX);
        Engine.Frames(30);
        // Thirty frames later the crab has turned back left of 0 with flipX cleared.
        Assert.True(crab.transform.position.x < 0 && !crab.spriteRenderer.flipX);
        Engine.Seconds(2);
        Assert.True(bat.transform.position.x < 0);
    }

    [Fact]
    public void AFlyerHoversOverThePlayer()
    {
        var rig = Rig();
        var f = Body<AI_FlyAttackAbovePlayer>(Go("Flyer", 6, 4, "Enemy", typeof(SpriteRenderer)), true, 0);
        f.Target = rig.Character.transform; f.speed = 3;
        Engine.Seconds(0.5f);
        // Half a second in it should be active, moving toward the player and holding a height of
        // about 4.
        Assert.True(f.isActive && f.transform.position.x < 5 && Mathf.Abs(f.transform.position.y - 4) < 0.5f);
        Until(() => f.transform.position.x < 1, 3); Engine.Frames(2);
        var at = f.transform.position;
        Engine.Seconds(0.9f);
        // Once over the player it should stay exactly where it is for 0.9 seconds.
        Assert.Equal(at, f.transform.position);
    }

    /// <summary>
    /// Facing follows the player's side. At −0.4 the body turns right while the sprite stays
    /// flipped, at −3 the flip clears, and at health 0 the sprite no longer flips.
    /// </summary>
    [Fact]
    public void EnemiesTurnAndFlipToThePlayer()
    {
        Rig();
        flipSpriteBasedOnPlayerPos f = Foe<flipSpriteBasedOnPlayerPos>("Ghost", 3, typeof(BreathAndDie));
        var body = f.GetComponent<PlatformerCharacter2D>();
        f.GetComponent<Enemy_FindPlayer>().FlipTowardsPlayer = true;
        // healthManager was filled by Still's reflection pass with the BreathAndDie passed as an
        // extra.
        f.healthManager.Health = 1;
        // Teleports to (x, 5) and runs two frames so both facing and flip can update.
        void At(float x) { f.transform.position = new Vector3(x, 5); Engine.Frames(2); }
        At(3);
        Assert.True(!body.M_FacingRight() && f.spriteRenderer.flipX);
        At(-0.4f);
        Assert.True(body.M_FacingRight() && f.spriteRenderer.flipX);
        At(-3);
        Assert.False(f.spriteRenderer.flipX);
        f.healthManager.Health = 0;
        At(3);
        Assert.False(f.spriteRenderer.flipX);
    }

    [Fact]
    public void AJumperFallsLandsAndJumps()
    {
        Rig();
        // Zero engine gravity; the jumper's own gravity of 0.5 pulls it down.
        var j = Body<Enemy_GravityAndJump>(Go("Jumper", 4, 4, "Enemy", typeof(Animator)), true, 0);
        Box(j.gameObject, 1, 2);
        j.GroundChecker = Child(j, "Feet", 0, -1).transform;
        Set(j, "m_WhatIsGround", Ground);
        j.gravity = 0.5f; j.jumpEnergy = 1; j.jumpTime = 0.3f;
        Engine.Seconds(1);
        // A 2-high box resting on the floor at 0 puts the centre at 1, compared to two decimal
        // places.
        Assert.Equal(1, j.transform.position.y, 2);
        Assert.True(Anim(j).GetBool("IsGrounded"));
        j.Jump();
        Engine.Seconds(0.3f);
        Assert.True(j.transform.position.y > 1.2f);
        Engine.Seconds(2);
        // Zero decimal places, so the value only has to round to 1.
        Assert.Equal(1, j.transform.position.y, 0);
    }

    /// <summary>
    /// The test builds its own scene instead of using the rig. The infected at −2 should close in
    /// and hit the hero twice, and a second after his death the level should load again.
    /// </summary>
    [Fact]
    public void TheInfectedHitsThePlayerUntilTheLevelReloads()
    {
        int builds = 0;
        // Registers a scene whose build callback counts loads. LoadScene runs it once.
        Engine.AddScene("Proto", () => builds++);
        SceneManager.LoadScene("Proto");
        Go("Camera", 0, 0, "MainCamera", typeof(Camera)).transform.position = new Vector3(0, 0, -10);
        Go("Sounds", 0, 0, "Untagged", typeof(AudioSource), typeof(CentralSoundEffects));
        var hero = Body<Player_Movement>(Box(Go("Hero", 3, 0, "Player"), 1, 2).gameObject);
        // The hero is on layer 8, the bit the sensors' WhatIsEnemy mask, 1 << 8 = 256, selects.
        hero.gameObject.layer = 8;
        hero.Health = 2;
        Go("GameStart").AddComponent<GameStart>().playerMovement = hero;
        Box(Go("Edge", -1, 0, "Edge_Right"), 1, 1, true);
        var e = Box(Go("Infected", -2, 0, "Enemy", typeof(SpriteRenderer), typeof(Animator), typeof(TextMesh)), 1, 2).gameObject;
        Body<LivingThing>(e, true, 0).Health = 1;
        var m = e.AddComponent<Enemy_Manager>();
        m.Speed = 2; m.AttackRate = 0.5f; m.Damage = 1;
        var eyes = e.AddComponent<AI_Sensors>();
        eyes.textMeshDebug = eyes.textMeshDebugEnemy = eyes.textMeshState = e.GetComponent<TextMesh>();
        eyes.ScanPosUp = Child(e.transform, "Up", 0, 0.5f).transform;
        eyes.ScanPosDown = Child(e.transform, "Down", 0, -0.5f).transform;
        eyes.ScanLengthEnvironment = eyes.ScanLengthEnemy = 1.5f;
        // A LayerMask cast is needed because the helper takes an object and the field is a
        // LayerMask.
        Set(eyes, "WhatIsEnemy", (LayerMask)(1 << 8));
        var ai = e.AddComponent<AI_Enemy_Infected>();
        ai.attackBoxRight = Trigger<AttackBox>(Child(e.transform, "BoxR", 1, 0, typeof(SpriteRenderer)), 1.5f, 1);
        ai.attackBoxLeft = Trigger<AttackBox>(Child(e.transform, "BoxL", -1, 0, typeof(SpriteRenderer)), 1.5f, 1);
        e.AddComponent<EdgeDetector>().pM = hero;
        Until(() => hero.Health < 2, 3);
        // Zero decimal places rounds both values to whole numbers, so this only checks the gap
        // loosely.
        Assert.Equal(1.5f, hero.transform.position.x - e.transform.position.x, 0);
        Until(() => hero.Health < 1, 3);
        // At the moment of death builds is still 1, so the reload has not happened yet.
        Assert.True(hero.Health == 0 && builds == 1);
        Engine.Seconds(1.1f);
        Assert.Equal(2, builds);
        NoErrors();
    }

    /// <summary>
    /// The zone covers the player. The right spawner brings Imps at fixed points, up to 2, forever.
    /// The left one brings one Bat within 2 units along x. A ChangeSpawnPosition object cycles
    /// between two spots.
    /// </summary>
    [Fact]
    public void SpawnersBringEnemiesWhileThePlayerIsInTheirZone()
    {
        Rig();
        var zone = Trigger<SpawnTrigger>(Go("Zone", 0, 1), 4, 4);
        var s = new[] { 5, -5 }.Select(x => Go("Spawner", x, 3, "Untagged", typeof(SpriteRenderer)).AddComponent<EnemySpawn>()).ToArray();
        // Zero gravity on each prefab keeps clones at the height they spawn.
        foreach (EnemySpawn e in s) { e.spawnTrigger = zone; e.Enemy = Shot(e.transform.position.x > 0 ? "Imp" : "Bat"); e.Enemy.gravityScale = 0; }
        s[0].myOptions = EnemySpawn.Options.Spawnpoints; s[0].Max_Enemies = 2; s[0].spawnRate = 0.5f; s[0].infiniteSpawning = true;
        s[0].spawnPoints = new[] { Go("P1", 4, 3).transform, Go("P2", 6, 3).transform };
        s[1].Max_Enemies = 1; s[1].SpawnRadius = 2; s[1].X_Axis = true; s[1].spawnRate = 5;
        var mover = Go("Drop").AddComponent<ChangeSpawnPosition>();
        // Not linked to either spawner here; the test only reads its position.
        mover.Rate = 2; mover.spawnPositions = new[] { Go("D1", -5, 3).transform, Go("D2", -8, 3).transform };
        Engine.Seconds(1);
        Assert.True(s[0].GetComponent<SpriteRenderer>().enabled);
        Engine.Seconds(1.1f);
        // The first Imp is exactly at P1.
        Assert.Equal(new Vector3(4, 3), Clones("Imp").Single().transform.position);
        var bat = Clones("Bat").Single().transform.position;
        // The Bat is within 2 of −5 at height 3, and after Rate 2 the mover has moved on to −8.
        Assert.True(Mathf.Abs(bat.x + 5) <= 2 && bat.y == 3 && mover.transform.position.x == -8);
        Engine.Seconds(3);
        // Two Imps at 4 and 6, and the mover back at −5.
        Assert.Equal(new[] { 4f, 6f }, Clones("Imp").Select(i => i.transform.position.x));
        Assert.Equal(-5, mover.transform.position.x);
        Destroy(Clones("Imp")[0].gameObject); Engine.Seconds(3);
        // With infinite spawning the destroyed Imp is replaced.
        Assert.Equal(2, Clones("Imp").Length);
        // The zone is moved far away so the player is no longer inside it.
        zone.transform.position = new Vector3(50, 1);
        Engine.Frame();
        Assert.False(zone.PlayerIsTrigger);
    }

    /// <summary>
    /// Both enemies start inactive. The zone should wake them, play one shared sound, leave a Puff
    /// at each, and destroy itself. Ending the game switches the first one off again.
    /// </summary>
    [Fact]
    public void EnteringAZoneActivatesItsEnemies()
    {
        var rig = Rig();
        GameObject a = Go("A", 3, 1, "Enemy", typeof(EnemyCheckIfGameIsActive)), b = Go("B", 5, 1, "Enemy");
        a.SetActive(false); b.SetActive(false);
        var act = Go("Activator").AddComponent<TriggerEnemyActivator>();
        // A null slot between the two. Only two Puffs are expected, at 3 and 5.
        act.allEnemies = new[] { a, null, b };
        act.EffectOfSpawn = Shot("Puff").gameObject;
        var zone = Trigger<SpawnTrigger>(Go("Zone", 0, 1), 2, 2);
        zone.activator = act;
        Engine.Frames(2);
        Assert.True(a.activeSelf && b.activeSelf && act.Activated && zone == null);
        Assert.Single(FindObjectOfType<CentralSoundEffects>().GetComponent<AudioSource>().played);
        Assert.Equal(new[] { 3f, 5f }, Clones("Puff").Select(p => p.transform.position.x));
        rig.Progress.EndOfGame = true;
        Engine.Frame();
        Assert.False(a.activeSelf);
    }

    [Fact]
    public void AContactBoxHurtsOnceASecondAndAThrownOneBreaks()
    {
        var rig = Rig();
        // No invincibility time, so only the box's own timing limits damage.
        rig.Health.InvincibleSecond = 0;
        var trap = Trigger<AttackPlayerByContact>(Go("Trap", 50, 1), 1, 1);
        trap.Damage = 1; trap._AttackPlayer = true;
        // Moves the trap off the player for a frame and back on for a frame, so each call is a
        // fresh entry.
        void Touch() { trap.transform.position = new Vector3(50, 0); Engine.Frame(); trap.transform.position = rig.Position; Engine.Frame(); }
        Touch();
        Engine.Seconds(0.5f);
        Touch();
        // Half a second after the first touch the second does nothing; health stays 3 → 2.
        Assert.Equal(2, rig.Health.Health);
        Engine.Seconds(0.6f);
        Touch();
        // About 1.1 seconds after the first touch, another touch hurts.
        Assert.Equal(1, rig.Health.Health);
        var foe = Box(Go("Foe", 5, 1, "Enemy", typeof(SpriteRenderer)), 1, 2).gameObject.AddComponent<BreathAndDie>();
        foe.Health = 3;
        var rock = Body<AttackPlayerByContact>(Box(Go("Rock", 3, 1), 0.5f, 0.5f, true).gameObject, true, 0);
        // Starting at 3 and flying right at 5 units a second toward the foe at 5.
        rock.GetComponent<Rigidbody2D>().velocity = new Vector2(5, 0);
        rock.Damage = 2; rock._AttackEnemy = rock.DestroyAfterHit = true;
        rock.EffectForDamage = Shot("Dust"); rock.EffectForDestruction = Shot("Shards");
        Until(() => rock == null, 1);
        // 3 − 2 = 1, with one Dust and one Shards clone.
        Assert.True(foe.Health == 1 && Clones("Dust").Length == 1 && Clones("Shards").Length == 1);
    }

    [Fact]
    public void APlayerStayingInAContactZoneIsHurtOnceASecond()
    {
        var rig = Rig();
        rig.Health.InvincibleSecond = 0;
        // 60 by 200 around the origin, covering the player for the whole test.
        var fumes = Trigger<AttackPlayerByContact>(Go("Fumes"), 60, 200);
        fumes.Damage = 1; fumes._AttackPlayer = true;
        Engine.Seconds(1.5f);
        // 3 → 1 means two hits within 1.5 seconds.
        Assert.Equal(1, rig.Health.Health);
    }

    [Fact]
    public void AKillZoneHurtsThePlayerAndEnemies()
    {
        var rig = Rig();
        var foe = Box(Go("Foe", 2, 1, "Enemy", typeof(SpriteRenderer)), 1, 2).gameObject.AddComponent<BreathAndDie>();
        foe.Health = 3;
        // A 3-wide pit centred at 1 spans −0.5 to 2.5, covering the player at 0 and the foe at 2.
        Body<KillByContact>(Box(Go("Pit", 1, 1), 3, 1, true).gameObject).Damage = 2;
        Engine.Frames(2);
        // Each loses 2: 3 → 1.
        Assert.True(rig.Health.Health == 1 && foe.Health == 1);
        NoErrors();
    }

    [Fact]
    public void ASpikeHurtsThePlayerKillsAnEnemyAndThenIsAPlatform()
    {
        var rig = Rig();
        // Two spikes 1 wide and 0.5 tall, centred at y 0.25 so they span 0 to 0.5: one under the
        // player, one at x 4.
        var spikes = new[] { 0, 4 }.Select(x => Trigger<Spike_Bottom>(Go("Spike", x, 0.25f, "Untagged", typeof(SpriteRenderer)), 1, 0.5f)).ToArray();
        foreach (Spike_Bottom s in spikes) { s.Damage = 1; s.deadPlayer = new Sprite(); s.deadEnemy_Infected = new Sprite(); }
        // A dynamic body and a default box, dropped from y 2 onto the spike at 4.
        var victim = Body<BoxCollider2D>(Go("Victim", 4, 2, "Enemy"), true).gameObject;
        Engine.Seconds(1);
        Assert.True(rig.Health.Health == 2 && spikes[0].GetComponent<SpriteRenderer>().sprite == spikes[0].deadPlayer);
        // The Enemy-tagged victim is destroyed, and that spike becomes a Platform with the
        // dead-enemy sprite.
        Assert.True(victim == null && spikes[1].CompareTag("Platform") && spikes[1].GetComponent<SpriteRenderer>().sprite == spikes[1].deadEnemy_Infected);
        var crate = Body<BoxCollider2D>(Go("Crate", 4, 2, "Enemy"), true).gameObject;
        Engine.Seconds(1);
        // A second Enemy-tagged body now rests on the spike at 1.25 instead of being destroyed.
        Assert.Equal(1.25f, crate.transform.position.y, 2);
        NoErrors();
    }
}
