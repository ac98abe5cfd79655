/*
 * Exercises the game's hazard, camera, effect and sound components by building small scenes in
 * code, stepping simulated time with Engine.Frame, Frames and Seconds, and asserting on positions,
 * sprites, flags and the clips each AudioSource recorded. Every test follows the same order:
 * create objects with the static helpers, wire fields with With, step at least one frame so
 * components can initialise, then drive input or collisions and check the outcome. Objects are
 * found again by name, such as "Shot(Clone)" for instantiated copies, and destroyed components are
 * detected by comparing them with null. Sounds are checked by clip name, and Clips names each clip
 * after the field that holds it.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;
using Object = UnityEngine.Object;

public class EffectsTests : GameTest
{
    /// <summary>Sets the fields named in values, as the scene file does.</summary>
    static T With<T>(T c, object values)
    {
        foreach (PropertyInfo p in values.GetType().GetProperties())
            typeof(T).GetField(p.Name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).SetValue(c, p.GetValue(values));
        return c;
    }

    static T At<T>(string name, float x = 0f, float y = 0f, float z = 0f) where T : Component
    {
        GameObject g = new GameObject(name);
        // For Transform this reuses the component every GameObject already has; for other types a
        // new component is added.
        T c = g.GetComponent<T>() ?? g.AddComponent<T>();
        c.transform.position = new Vector3(x, y, z);
        return c;
    }

    static GameObject Box(string name, float x, float y, string tag = "Untagged", bool trigger = false, bool body = false)
    {
        BoxCollider2D b = At<BoxCollider2D>(name, x, y);
        b.tag = tag;
        b.isTrigger = trigger;
        // Gravity is switched off so a body stays where it was placed unless a test gives it
        // velocity or restores gravity.
        if (body) b.gameObject.AddComponent<Rigidbody2D>().gravityScale = 0f;
        return b.gameObject;
    }

    static Bullet Shot(float x, float y, float vx, float vy = 0f, int damage = 1)
    {
        // Tagged "Bullet", a trigger, and carrying a body, which is the combination the hazards
        // below react to.
        GameObject g = Box("Ball", x, y, "Bullet", true, true);
        g.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, vy);
        g.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
        // Damage defaults to 1; the block test passes larger values to step through its sprites
        // faster.
        return With(g.AddComponent<Bullet>(), new { Damage = damage });
    }

    /// <summary>
    /// Engine.Prefab receives a freshly built trigger body tagged "Bullet". Tests later count
    /// copies by the "(Clone)" suffix, which Unity appends to instantiated objects.
    /// </summary>
    static Rigidbody2D Projectile(string name) => Engine.Prefab(Box(name, 0f, 0f, "Bullet", true, true)).GetComponent<Rigidbody2D>();
    /// <summary>
    /// The name match is exact, so "Shot" and "Shot(Clone)" are counted separately.
    /// </summary>
    static GameObject[] Named(string name) => Object.FindObjectsOfType<Transform>().Select(t => t.gameObject).Where(g => g.name == name).ToArray();
    static AudioClip Clip(string name) => new AudioClip { name = name };
    static Sprite Pic(string name) => new Sprite { name = name };
    /// <summary>
    /// Reads the played list of the AudioSource beside c. A null clip yields a null entry, which
    /// lets the scream test see a blank scream being played.
    /// </summary>
    static string[] Played(Component c) => c.GetComponent<AudioSource>().played.Select(a => a?.name).ToArray();
    static Camera MainCamera() { Camera c = Add<Camera>("Main Camera"); c.tag = "MainCamera"; return c; }

    /// <summary>An AudioSource beside c, and each AudioClip field of c set to a clip of the field's name.</summary>
    static T Clips<T>(T c) where T : Component
    {
        c.gameObject.AddComponent<AudioSource>();
        // GetFields() with no flags returns only public fields, so private AudioClip fields stay
        // unset. After this call the names in Played match the field names.
        foreach (FieldInfo f in typeof(T).GetFields().Where(f => f.FieldType == typeof(AudioClip))) f.SetValue(c, Clip(f.Name));
        return c;
    }

    /// <summary>
    /// Every public instance method declared on T is invoked with no arguments, so T must not
    /// declare public methods that take parameters, or Invoke throws.
    /// </summary>
    static void CallAll<T>(T c)
    {
        foreach (MethodInfo m in typeof(T).GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)) m.Invoke(c, null);
    }

    // ---- hazards ----

    [Fact]
    public void AShotBarrelSetsOffItsExplosionsOneByOneAndEachHurtsOneEnemyOnce()
    {
        CentralSoundEffects sounds = Clips(Add<CentralSoundEffects>("Sounds"));
        // The barrel is tagged "Enemy" so the bullet treats it as a target; after it goes off the
        // test expects the tag "Untagged".
        GameObject barrel = Box("Pulverfass", 5f, 0f, "Enemy");
        // Three separate explosion objects, each told to switch itself off 0.6 s after activating.
        Explosion[] blasts = Enumerable.Range(0, 3).Select(i => With(Box("Explosion", 5f, 0f, trigger: true).AddComponent<Explosion>(), new { deactivatedInSeconds = 0.6f })).ToArray();
        foreach (Explosion e in blasts) e.transform.localScale = new Vector3(4f, 4f, 1f);
        barrel.AddComponent<Animator>();
        barrel.AddComponent<Pulverfass>().explosions = blasts;
        // Both enemies sit inside the 4×4 blast area centred at x = 5, at x = 6 and x = 4, and
        // start with Health 5 each, 10 in total.
        LivingThing[] enemies = new[] { 6f, 4f }.Select(x => With(Box("Enemy", x, 0f, "Enemy", body: true).AddComponent<LivingThing>(), new { Health = 5 })).ToArray();
        foreach (LivingThing e in enemies) e.gameObject.AddComponent<SpriteRenderer>();
        Engine.Frame();

        Shot(5f, 3f, 0f, -10f);
        // The frame loop is capped at 50 so a barrel that never fires fails the assertion below
        // instead of looping for ever.
        for (int i = 0; i < 50 && !blasts[0].gameObject.activeSelf; i++) Engine.Frame();
        Assert.True(barrel.GetComponent<Animator>().GetBool("Explode") && barrel.tag == "Untagged" && !blasts[1].gameObject.activeSelf);
        // The explosions are staggered: the second must still be off right after the first and on
        // by 0.26 s later.
        Engine.Seconds(0.26f);
        Assert.True(blasts[1].gameObject.activeSelf);
        Engine.Seconds(0.3f);
        Assert.All(blasts, e => Assert.InRange(Vector3.Distance(e.transform.position, barrel.transform.position), 0f, 1.2f));
        // Three explosions each dealing one point once gives 10 − 3 = 7 total health and three
        // explosion sounds; one enemy being hit twice by the same blast would lower the sum.
        Assert.Equal((7, 3), (enemies.Sum(e => e.Health), Played(sounds).Length));
        // After 0.26 + 0.3 + 0.7 s every blast has passed its 0.6 s lifetime, so none may still be
        // active.
        Engine.Seconds(0.7f);
        Assert.DoesNotContain(blasts, e => e.gameObject.activeSelf);
    }

    [Fact]
    public void ASplitterForksTheShotAShieldSendsItBackAndAStarFansOutAwayFromTheGun()
    {
        CentralSoundEffects sounds = Clips(Add<CentralSoundEffects>("Sounds"));
        Rigidbody2D shot = Projectile("Shot"), blast = Projectile("Blast");
        // Shield appears twice so that the same mode can be checked against a normal ball (y = 10)
        // and a cannonball (y = 20).
        var modes = new[] { BulletSplitter.Mode.Splitter, BulletSplitter.Mode.Shield, BulletSplitter.Mode.Shield, BulletSplitter.Mode.Star };
        BulletSplitter[] splitters = modes.Select((mode, i) =>
        {
            // Splitters are stacked 10 units apart in y, so each ball only meets the splitter in
            // its own row.
            GameObject g = Box("Splitter", 10f, 10f * i, trigger: true);
            var create = With(g.AddComponent<CreateWhenDestroyed>(), new { ObjectToCreate = blast });
            // mode is passed by variable, so the anonymous property is named "mode" and must match
            // the field name exactly.
            return With(g.AddComponent<BulletSplitter>(), new { mode, _standardProjectile = shot, createWhenDestroyed = create });
        }).ToArray();
        // Each ball starts 0.3 units from its splitter and meets it within the single frame
        // stepped below; the last ball moves left toward its splitter.
        Bullet[] balls = { Shot(9.7f, 0f, 10f), Shot(9.7f, 10f, 10f), Shot(9.7f, 20f, 10f, 2f), Shot(10.3f, 30f, -10f) };
        balls[2]._isCannonball = true;
        // The gun position lies to the left of the star splitter, so "away from the gun" means
        // toward positive x.
        balls[3].SetGunPos(new Vector3(2f, 30f, 0f));
        Engine.Frame();

        // All four splitters are gone after one hit, each leaving one Blast copy through its
        // CreateWhenDestroyed.
        Assert.True(splitters.All(s => s == null) && Named("Blast(Clone)").Length == 4);
        // Groups spawned shots by row, within 2 units of a splitter's y.
        Rigidbody2D[] Shots(float y) => Named("Shot(Clone)").Where(g => Mathf.Abs(g.transform.position.y - y) < 2f).Select(g => g.GetComponent<Rigidbody2D>()).ToArray();
        // The splitter forks a rightward shot into two copies at y = −1 and y = 1, each keeping a
        // forward speed between 10 and 15.
        Assert.Equal(new[] { -1f, 1f }, Shots(0f).Where(r => r.velocity.x >= 10f && r.velocity.x <= 15f).Select(r => r.transform.position.y).OrderBy(y => y));
        // A shield sends a normal ball back as a single shot at x velocity −15, i.e. 1.5 times the
        // incoming 10 reversed.
        Assert.Equal(-15f, Assert.Single(Shots(10f)).velocity.x, 3);
        // A cannonball is not copied: the original survives with its x velocity reversed to −10
        // and y velocity set to 12, while the normal ball at y = 10 is destroyed.
        Assert.True(balls[1] == null && Shots(20f).Length == 0 && balls[2].GetComponent<Rigidbody2D>().velocity == new Vector2(-10f, 12f));
        // The star spawns five shots at x = 11, all with speed 10 and positive x, so none heads
        // back toward the gun at x = 2.
        Assert.Equal(5, Shots(30f).Count(r => r.transform.position.x == 11f && r.velocity.x > 0f && Mathf.Abs(r.velocity.magnitude - 10f) < 1e-3f));
        // The expected order follows the rows: splitter, two shields, then star.
        Assert.Equal(new[] { "BigShotSound", "ReflectProjectileSound", "ReflectProjectileSound", "BigShotSound" }, Played(sounds));
    }

    /// <summary>
    /// A ShootBullet with unlimited ammo that spawns at its own position and shows no musket; ball
    /// may be null when only the trigger wiring is under test.
    /// </summary>
    static ShootBullet Launcher(string name, float x, float y, Rigidbody2D ball)
    {
        ShootBullet s = Clips(At<ShootBullet>(name, x, y));
        s.gameObject.AddComponent<Animator>();
        return With(s, new { dontDisplayMusket = true, projectileType0 = ball, Bulletspawn = s.transform, InfiniteAmmo = true, audioSource = s.GetComponent<AudioSource>() });
    }

    [Fact]
    public void AHitCannonFiresThenIgnoresHitsUntilReloaded()
    {
        // The fuse object's active flag is what the test reads as "loaded".
        GameObject fuse = new GameObject("Zuender");
        ShootBullet gun = With(Launcher("Canon", 3f, 0f, null), new { guns = new[] { PlayerRig.NewGun("Canon") } });
        SimpleAnimation hit = With(Add<SpriteRenderer>("HitEffect").gameObject.AddComponent<SimpleAnimation>(), new { sprites = new Sprite[0], Play = false });
        With(Box("Trigger", 0f, 0f, "Enemy_OnlyBullet").AddComponent<TriggerCanon>(), new { shootBullet = gun, reloadTime = 1f, Zünder = fuse,
            HitEffect = hit, animatorForCanon = gun.GetComponent<Animator>(), animatorForArtillerist = fuse.AddComponent<Animator>() });

        // Starting at x = −2 and moving at 20 per second, the ball reaches the trigger at x = 0 in
        // about 0.1 s, well inside the 0.2 s stepped.
        Shot(-2f, 0f, 20f);
        Engine.Seconds(0.2f);
        Assert.True(gun.GetComponent<Animator>().IsTriggered("Shoot") && fuse.GetComponent<Animator>().IsTriggered("Reload") && hit.Play && !fuse.activeSelf);
        // This ball arrives while the 1 s reload is running, so the gun must not fire again.
        Shot(-2f, 0f, 20f);
        Engine.Seconds(0.5f);
        Assert.Single(Played(gun));
        // 0.2 + 0.5 + 0.4 = 1.1 s since the first hit, just past reloadTime 1, so the fuse is
        // back.
        Engine.Seconds(0.4f);
        Assert.True(fuse.activeSelf);
        Shot(-2f, 0f, 20f);
        Engine.Seconds(0.2f);
        Assert.Equal(2, Played(gun).Length);
    }

    [Fact]
    public void CannonsOnTheShipFireInTurnAndRocksFallFromTheTopWhileFIsHeld()
    {
        CentralSoundEffects sounds = Clips(Add<CentralSoundEffects>("Sounds"));
        Rigidbody2D ball = Projectile("CanonBall");
        BackgroundCanon[] canons = Enumerable.Range(0, 2).Select(i =>
        {
            ShootBullet s = Launcher("Canon", 0f, 20f + 10f * i, ball);
            return With(s.gameObject.AddComponent<BackgroundCanon>(), new { shootBullet = s });
        }).ToArray();
        // minTime and maxTime are both 2, which makes the ship's interval between cannon shots
        // exactly 2 s instead of random.
        With(Add<SchiffImHintergrund>("Ship"), new { minTime = 2f, maxTime = 2f, backgroundCanons = canons });
        Launcher("Sky", 0f, 10f, Projectile("Rock")).gameObject.AddComponent<ProjectileFromTop>();
        // Reads whether the cannon's Animator trigger was set; the ball itself appears later than
        // this trigger.
        bool Fired(int i) => canons[i].GetComponent<Animator>().IsTriggered("ShootCanon");

        Engine.Frames(2);
        // One rock is already falling straight down at 1 unit per second two frames in, before any
        // key is pressed.
        Assert.Equal(new Vector2(0f, -1f), Assert.Single(Named("Rock(Clone)")).GetComponent<Rigidbody2D>().velocity);
        Input.SetKey(KeyCode.F, true);
        // The first 2 s interval has passed, so only the first cannon has been triggered, and no
        // CanonBall copy exists yet while F is held.
        Engine.Seconds(2.1f);
        Assert.True(Fired(0) && !Fired(1) && Named("CanonBall(Clone)").Length == 0);
        Input.SetKey(KeyCode.F, false);
        Engine.Seconds(3f);
        // The second cannon fired in turn, four rocks exist in total and two sounds were played
        // through the central effects.
        Assert.True(Fired(1) && Named("Rock(Clone)").Length == 4 && Played(sounds).Length == 2);
        Assert.All(Named("Rock(Clone)").Concat(Named("CanonBall(Clone)")), g => Assert.InRange(g.transform.position.x, -10f, 10f));
        // Each ball appears at the height of the cannon that fired it, 20 and 30.
        Assert.Equal(new[] { 20f, 30f }, Named("CanonBall(Clone)").Select(g => g.transform.position.y).OrderBy(y => y));
        Engine.Seconds(1f);
        Assert.Equal(3, Played(sounds).Length);
    }

    /// <summary>
    /// A thin trigger strip, 1 wide and 0.3 high, that serves as a sensor.
    /// </summary>
    static SensorBox Sensor(float x, float y)
    {
        GameObject g = Box("Sensor", x, y, trigger: true);
        g.transform.localScale = new Vector3(1f, 0.3f, 1f);
        return g.AddComponent<SensorBox>();
    }

    [Fact]
    public void APlatformThePlayerLandsOnBreaksAfterItsTimeAndALadderHidesItsTopAtTheSensors()
    {
        GameObject platform = Box("Platform", 0f, 0f, "Platform"), top = Box("LadderTop", 20f, 5f);
        // The sensor sits at y = 0.6, just above the platform's top face at y = 0.5, where a
        // landing player overlaps it.
        With(platform.AddComponent<DestructablePlattform>(), new { sensorBox = Sensor(0f, 0.6f), Platform_Hit_1 = Pic("Cracked"), TimeTillBreak = 0.8f,
            spriteRenderer = platform.AddComponent<SpriteRenderer>() });
        Rigidbody2D player = Box("Character", 0f, 2f, "Player", body: true).GetComponent<Rigidbody2D>();
        player.gravityScale = 1f;
        LadderUp ladder = With(Add<LadderUp>("Ladder"), new { SensorUp = Sensor(20f, 6f), SensorDown = Sensor(20f, 0f), Ground = top, groundActivated = true });

        Engine.Seconds(0.5f);
        // The 1×1 player resting on the 1×1 platform at y = 0 has its centre at 0.5 + 0.5 = 1.
        Assert.Equal(1f, player.transform.position.y, 2);
        // The ladder hides its top and clears groundActivated even before the player reaches its
        // sensors.
        Assert.True(platform.GetComponent<SpriteRenderer>().sprite.name == "Cracked" && !top.activeSelf && !ladder.groundActivated);
        player.gravityScale = 0f;
        player.transform.position = new Vector3(20f, 0f, 0f);
        // 0.5 + 0.4 = 0.9 s already exceeds TimeTillBreak 0.8, so the platform still standing
        // shows the countdown does not start at time zero.
        Engine.Seconds(0.4f);
        Assert.True(platform != null);
        // The ladder top is shown again and groundActivated reset so that the top sensor check
        // below has something to hide.
        top.SetActive(ladder.groundActivated = true);
        player.transform.position = new Vector3(20f, 6f, 0f);
        Engine.Seconds(0.4f);
        // By now the break time has run out and the platform is destroyed; the player at the top
        // sensor hides the ladder top again.
        Assert.True(platform == null && !top.activeSelf);
    }

    [Fact]
    public void ABlockBreaksUnderShotsByTheirDamageAndGrowsBack()
    {
        GameObject block = Box("Block", 0f, 0f, "Cover");
        SpriteRenderer look = block.AddComponent<SpriteRenderer>();
        // The sprite names "4", "3", "2" and "0" are the labels the assertions use for the block's
        // stages.
        With(block.AddComponent<Nachwachser>(), new { GhostColor = Color.clear, Voll = Pic("4"), DreiViertel = Pic("3"), Halb = Pic("2"), Tot = Pic("0") });
        Engine.Frame();
        // Each hit fires a ball from x = −1 with the given damage and waits 0.2 s for it to reach
        // the block.
        void Hit(int damage, string sprite) { Shot(-1f, 0f, 10f, damage: damage); Engine.Seconds(0.2f); Assert.Equal(sprite, look.sprite.name); }

        Hit(2, "2");
        // 2 + 3 = 5 damage is past the block's full strength, so it shows "0"; a further hit
        // leaves it at "0".
        Hit(3, "0");
        Hit(1, "0");
        // The block has regrown to "4" but is still drawn in GhostColor and cannot be hit, since
        // its collider is off.
        Engine.Seconds(9.7f);
        Assert.Equal(("4", Color.clear, false), (look.sprite.name, look.color, block.GetComponent<Collider2D>().enabled));
        Engine.Seconds(0.5f);
        // After 0.5 s more it is solid again, so a single point of damage moves it from "4" to
        // "3".
        Assert.Equal(Color.white, look.color);
        Hit(1, "3");
    }

    [Fact]
    public void AHiddenPlatformShowsAndTurnsSolidWhenShot()
    {
        GameObject hidden = Box("Hidden", 0f, 0f, trigger: true), rail = new GameObject("Rail"), crate = Box("Crate", 0f, 3f, body: true);
        SpriteRenderer look = hidden.AddComponent<SpriteRenderer>();
        hidden.AddComponent<BecomePlattformWhenShot>().childObj = new[] { rail };
        Engine.Frame();
        // Before being shot the platform is invisible and its child rail is inactive.
        Assert.False(look.enabled || rail.activeSelf);

        Shot(-1f, 0f, 10f);
        Engine.Seconds(0.2f);
        // Once shot it shows, activates the rail, is tagged "Platform" and moves to layer 31.
        Assert.Equal((true, true, "Platform", 31), (look.enabled, rail.activeSelf, hidden.tag, hidden.layer));
        crate.GetComponent<Rigidbody2D>().gravityScale = 1f;
        Engine.Seconds(1f);
        // The crate, starting at y = 3, falls and rests at y = 1 on the now-solid 1×1 platform, so
        // the platform collides.
        Assert.Equal(1f, crate.transform.position.y, 2);
    }

    [Fact]
    public void ABulletOutOfViewIsDestroyedAfterItsTimerAndDecalsAfterTheirLifetime()
    {
        MainCamera();
        DestroyOutsideCamera Ball(float x, float vx)
        {
            GameObject g = Box("Ball", x, 0f, trigger: true, body: true);
            g.GetComponent<Rigidbody2D>().velocity = new Vector2(vx, 0f);
            g.AddComponent<SpriteRenderer>();
            return With(g.AddComponent<DestroyOutsideCamera>(), new { TimerForDestructionWhenOutside = 1f });
        }
        // One ball stays in view at the origin; the other starts at x = 8 moving right at 10 per
        // second.
        DestroyOutsideCamera staying = Ball(0f, 0f), leaving = Ball(8f, 10f);
        DecalDestroyer decal = With(Add<DecalDestroyer>("BloodDecal"), new { lifeTime = 2f });

        Engine.Seconds(1.15f);
        // The 1 s timer starts only once the ball is out of view, so at 1.15 s it is still alive;
        // by 1.25 s it is gone.
        Assert.True(leaving != null);
        Engine.Seconds(0.1f);
        Assert.True(leaving == null && decal != null);
        Engine.Seconds(0.8f);
        // The decal goes between 1.25 s and 2.05 s of total time, matching its 2 s lifeTime, while
        // the ball that stayed in view survives.
        Assert.True(decal == null && staying != null);
    }

    // ---- camera ----

    [Fact]
    public void TheCameraFollowsTheRunnerWithLookAheadKeepsItsHeightStaysInsideTheCornersAndCanSitAheadOfHim()
    {
        PlayerRig rig = PlayerRig.Build();
        With(rig.Follow, new { leftCorner = At<Transform>("Left", -5f), rightCorner = At<Transform>("Right", 18f), keepYPos = true, damping = 0.2f });
        // CameraPosOnPlayer is expected to sit factor units ahead of the character in the
        // direction it faces.
        Transform ahead = With(Add<CameraPosOnPlayer>("CameraPos"), new { factor = 3f, characterController = rig.Body }).transform, cam = rig.CameraMan.transform;
        Engine.Frames(5);
        // After five frames the camera rests at x = 5, z = −10, and the marker sits 3 units right
        // of the runner.
        Assert.Equal((new Vector3(5f, 0f, -10f), rig.Position + Vector3.right * 3f), (cam.position, ahead.position));

        PlayerRig.Hold(1f);
        Engine.Seconds(0.8f);
        // While running right, the camera leads the runner by 1.5 to 3 units.
        Assert.InRange(cam.position.x - rig.Position.x, 1.5f, 3f);
        Input.SetButton(PlayerRig.Jump, true);
        Engine.Seconds(0.3f);
        // With keepYPos the camera's y stays at exactly 0 even with the runner more than 2 units
        // up.
        Assert.True(rig.Position.y > 2f && cam.position.y == 0f);
        Input.SetButton(PlayerRig.Jump, false);
        Engine.Seconds(1f);
        // The runner is past x = 7 but the camera is held at exactly x = 8, the limit the test
        // expects from rightCorner at x = 18.
        Assert.True(rig.Position.x > 7f && cam.position.x == 8f);
        PlayerRig.Hold(-1f);
        Engine.Seconds(0.2f);
        // Turning left flips the marker to 3 units behind the runner's position.
        Assert.Equal(rig.Position - Vector3.right * 3f, ahead.position);
    }

    [Fact]
    public void AnExplosionShakesTheCameraForHalfASecondThenItRestsWhereItWas()
    {
        CameraShake shake = MainCamera().gameObject.AddComponent<CameraShake>();
        Vector3 rest = shake.transform.localPosition = new Vector3(2f, 3f, -10f);
        Engine.Frame();
        // The shake is expected to start when an Explosion appears in the scene, without any
        // explicit call to the camera.
        Add<Explosion>("Explosion").deactivatedInSeconds = 1f;
        Engine.Frames(2);
        // Two frames in, the camera has moved from rest, but by less than 0.7.
        Assert.InRange(Vector3.Distance(shake.transform.localPosition, rest), 1e-4f, 0.7f);
        Engine.Seconds(0.5f);
        // After half a second it is back exactly at its rest position, with the remaining
        // shakeDuration at 0.
        Assert.Equal((rest, 0f), (shake.transform.localPosition, shake.shakeDuration));
    }

    [Fact]
    public void ABackdropHangsInFrontOfTheCameraAndCanKeepItsHeight()
    {
        Transform cam = MainCamera().transform;
        cam.position = new Vector3(4f, 2f, -10f);
        Transform sky = Add<AppendToCamera>("Sky").transform, clouds = With(Add<AppendToCamera>("Clouds"), new { keep_Ypos = true }).transform;
        Engine.Frame();
        // The backdrop is parented to the camera and placed at the camera's x and y with z = 10.
        Assert.Equal((cam, new Vector3(4f, 2f, 10f)), (sky.parent, sky.position));
        cam.position = new Vector3(9f, 7f, -10f);
        Engine.Frame();
        // After the camera moves to (9, 7), sky follows both axes, while clouds with keep_Ypos
        // keep their starting y of 2.
        Assert.Equal((new Vector3(9f, 7f, 10f), new Vector3(9f, 2f, 10f)), (sky.position, clouds.position));
    }

    [Fact]
    public void BackgroundsShiftByTheirDepthAsTheCameraMovesAndTilesWrapAhead()
    {
        Camera cam = MainCamera();
        Transform far = At<Transform>("Far", 0f, 0f, 5f), near = At<Transform>("Near", 0f, 0f, -2f);
        // far is at z = 5 and near at z = −2; their z values set how far each one shifts.
        Add<Parallax>("Parallax").backgrounds = new[] { far, near };
        SpriteRenderer tile = Add<SpriteRenderer>("Tile");
        tile.sprite = new Sprite { bounds = new Bounds(Vector3.zero, new Vector3(4f, 4f, 0f)) };
        tile.gameObject.AddComponent<ParallaxLoop>();
        Engine.Frame();
        cam.transform.position = Vector3.right;
        Engine.Frames(2);
        // A camera move of 1 to the right moves each background by 1 × z: far to x = 5 and near to
        // x = −2, the opposite way.
        Assert.Equal((new Vector3(5f, 0f, 5f), new Vector3(-2f, 0f, -2f)), (far.position, near.position));
        Engine.Seconds(1.43f);
        // The 4-wide tile drifts left, reaching x = −3 at this point.
        Assert.Equal(-3f, tile.transform.position.x, 3);
        Engine.Seconds(0.1f);
        // Within the next 0.1 s it jumps ahead by nearly 8, twice the tile width, which is the
        // wrap.
        Assert.Equal(4.8f, tile.transform.position.x, 3);
    }

    [Fact]
    public void TexturesScrollWithTheCameraManOrByThemselves()
    {
        Transform man = Add<Camera2DFollow>("CameraMan").transform;
        // ScrollSpeed 1 for each layer; yAxis adds vertical scrolling and AutoScoll scrolls
        // without camera movement.
        ParallaxLayer Layer(bool y, bool auto) => new ParallaxLayer { Renderer = Add<SpriteRenderer>("Layer"), ScrollSpeed = 1f, yAxis = y, AutoScoll = auto };
        ParallaxLayer[] layers = { Layer(false, false), Layer(true, false), Layer(false, true) };
        Add<ParallaxViaOffset>("Parallax").parallaxLayers = layers;
        scrollTexture water = With(Add<MeshRenderer>("Water").gameObject.AddComponent<scrollTexture>(), new { speed = 0.5f });
        Engine.Frame();
        man.position = new Vector3(10f, 5f, 0f);
        Engine.Frames(10);

        Vector2[] offsets = layers.Select(l => l.Renderer.material.mainTextureOffset).Append(water.GetComponent<MeshRenderer>().material.mainTextureOffset).ToArray();
        // Offsets are flattened as x, y pairs in the order: layer 0, layer 1, auto layer, water,
        // and rounded to 4 places. The first two layers show a camera move of (10, 5) mapped to
        // −0.2 in x and 0.1 in y.
        Assert.Equal(new[] { -0.2f, 0f, -0.2f, 0.1f, -0.022f, 0f, 0.11f, 0f }, offsets.SelectMany(o => new[] { o.x, o.y }).Select(v => (float)Math.Round(v, 4)));
    }

    [Fact]
    public void TheCameraPixelatesItsImageAndItsLightFlickers()
    {
        Camera cam = MainCamera();
        cam.gameObject.AddComponent<PixelBoy>();
        Light light = cam.gameObject.AddComponent<Light>();
        cam.gameObject.AddComponent<CameraLightEffect>();
        cam.targetTexture = new RenderTexture();
        Engine.Frame();
        float first = light.intensity;
        cam.Render();
        // PixelBoy inserts an intermediate texture: the target was drawn from a buffer, which was
        // itself drawn from the camera's image.
        RenderTexture buffer = (RenderTexture)cam.targetTexture.drawnFrom;
        // The buffer is 720×405, and both the buffer and its source use point filtering, which
        // gives the blocky look.
        Assert.Equal((720, 405, FilterMode.Point, FilterMode.Point), (buffer.width, buffer.height, buffer.filterMode, buffer.drawnFrom.filterMode));
        Engine.Frame();
        // The light intensity stays between 2.5 and 3 and changes from one frame to the next.
        Assert.True(first >= 2.5f && first <= 3f && light.intensity >= 2.5f && light.intensity <= 3f && first != light.intensity);
    }

    // ---- effects ----

    [Fact]
    public void AnAnimationStepsItsSpritesWhileOnScreenAndPlaysItsSoundOnItsFrame()
    {
        MainCamera();
        SpriteRenderer Anim(string name, float x, bool loop) => With(At<SpriteRenderer>(name, x).gameObject.AddComponent<SimpleAnimation>(),
            new { sprites = new[] { Pic("0"), Pic("1"), Pic("2") }, animationRate = 0.15f, Loop = loop }).GetComponent<SpriteRenderer>();
        // The far torch at x = 50 is out of the camera's view, so without PlayAlways it never
        // assigns a sprite.
        SpriteRenderer torch = Anim("Torch", 0f, true), puff = Anim("Puff", 1f, false), far = Anim("FarTorch", 50f, true);
        With(torch.gameObject.AddComponent<playSoundOnFrame>(), new { Frame = 2, simpleAnimation = torch.GetComponent<SimpleAnimation>(),
            audioSource = torch.gameObject.AddComponent<AudioSource>(), audioClip = Clip("Crackle") });

        Engine.Seconds(0.9f);
        // 0.9 s is six periods of 0.15 s. The looping torch shows "1" and has reached frame 2
        // twice; the non-looping puff stops on its last sprite with Play cleared.
        Assert.Equal(("1", "2", 2, false, null), (torch.sprite.name, puff.sprite.name, Played(torch).Length, puff.GetComponent<SimpleAnimation>().Play, far.sprite));
        // PlayAlways lets the off-screen animation run, so it shows its first sprite on the next
        // step.
        far.GetComponent<SimpleAnimation>().PlayAlways = true;
        Engine.Seconds(0.1f);
        Assert.Equal("0", far.sprite.name);
    }

    [Fact]
    public void SpritesBlinkFadeOutFlickerAndFlashOnThunder()
    {
        SpriteRenderer blink = Add<SpriteRenderer>("Blink"), ghost = Add<SpriteRenderer>("Ghost"), sky = Add<SpriteRenderer>("Sky"), window = Add<SpriteRenderer>("Window");
        blink.gameObject.AddComponent<SpriteBlinking>().BlinkRate = 0.1f;
        ghost.color = Color.red;
        // Alpha drops by 0.25 each 0.15 s tick once DoFadeOut is set.
        SpriteFadeOut fade = With(ghost.gameObject.AddComponent<SpriteFadeOut>(), new { FadeOutRate = 0.25f, tick = 0.15f });
        With(Add<FarbFlackern>("Flicker"), new { Light = Color.white, Dark = Color.black, flackerTime = 0.2f, FlackerElements = new[] { window } });
        sky.color = Color.blue;
        sky.gameObject.AddComponent<Thunder>().blazeColor = Color.white;
        // Checks four things in one tuple: whether the blinker is shown, the flicker colour, the
        // ghost's red with the given alpha, and the sky colour.
        void Check(bool shown, Color flicker, float alpha, Color flash) => Assert.Equal((shown, flicker, new Color(1f, 0f, 0f, alpha), flash), (blink.enabled, window.color, ghost.color, sky.color));

        Engine.Frame();
        Check(false, Color.black, 1f, Color.blue);
        fade.DoFadeOut = true;
        // Holding B starts a thunder flash on the sky.
        Input.SetKey(KeyCode.B, true);
        Engine.Seconds(0.14f);
        // At 0.14 s no fade tick has happened yet, and the sky flashes white.
        Check(true, Color.black, 1f, Color.white);
        Engine.Seconds(0.1f);
        // At 0.24 s one tick has brought alpha to 0.75, the flicker has switched to Light after
        // its 0.2 s, and the flash is over.
        Check(false, Color.white, 0.75f, Color.blue);
        Engine.Seconds(0.2f);
        // At 0.44 s two ticks give alpha 0.5, and the flicker is back to Dark.
        Check(false, Color.black, 0.5f, Color.blue);
    }

    [Fact]
    public void ThingsBobWithTheirParentAndTheCrosshairSwingsAroundItsTarget()
    {
        Transform boat = At<Transform>("Boat", 0f, 2f);
        MoveUpAndDown bob = With(At<MoveUpAndDown>("Flag", 3f), new { speedY = 2f, height = 0.5f, Parent = boat });
        FadenkreuzUmSpieler cross = With(Add<FadenkreuzUmSpieler>("Crosshair"),
            new { AimAt = At<Transform>("Player", 7f, 1f), heightX = 2f, heightY = 1f, speedX = 3f, speedY = 4f, startYValue = 5f });
        Engine.Seconds(0.5f);
        boat.position = new Vector3(0f, 4f, 0f);
        Engine.Seconds(0.3f);
        // Both expected positions are worked out from the same Time.time, so the checks don't
        // depend on frame timing.
        float t = Time.time;
        // The flag keeps its own x of 3 but follows the boat's new y of 4, plus a sine bob of
        // height 0.5 at speed 2.
        Assert.Equal(new Vector3(3f, 4f + 0.5f * Mathf.Sin(2f * t), 0f), bob.transform.position);
        // The crosshair swings around the player's x with width 2 and speed 3, and around
        // startYValue 5 with height 1 and speed 4.
        Assert.Equal(new Vector3(7f + 2f * Mathf.Sin(3f * t), 5f + Mathf.Sin(4f * t), 0f), cross.transform.position);
    }

    [Fact]
    public void PartsMirrorWithTheirSpriteStandUprightFadeWithDistanceAndTakeTheirSortingLayer()
    {
        SpriteRenderer body = Add<SpriteRenderer>("Body"), ghost = At<SpriteRenderer>("Ghost", 2.5f);
        body.transform.rotation = Quaternion.Euler(0f, 0f, 90f);
        Transform hat = With(Add<ScaleBasedOnParentSprite>("Hat"), new { parentSprite = body }).transform, halo = Add<RotateUp>("Halo").transform;
        Transform sword = With(At<ScaleBasedOnSpriteRenderer>("Sword", 0.5f, 0.2f), new { spriteRenderer = body }).transform;
        // The children keep their local values, so the sword's local position stays (0.5, 0.2).
        foreach (Transform t in new[] { hat, sword, halo }) t.SetParent(body.transform, false);
        ghost.gameObject.AddComponent<TransperencyBasedOnDistance>().Object = body.transform;
        With(ghost.gameObject.AddComponent<SetLayer>(), new { sortingLayerName = "Foreground", sortingOrder = 7 });

        Engine.Frame();
        // RotateUp cancels the body's 90° turn, and the ghost 2.5 units away is at half opacity.
        Assert.Equal((Quaternion.identity, Vector3.one, "Foreground", 7, 0.5f), (halo.rotation, hat.localScale, ghost.sortingLayerName, ghost.sortingOrder, ghost.color.a));
        body.flipX = true;
        ghost.transform.position = new Vector3(8f, 0f, 0f);
        Engine.Frame();
        Vector3 mirrored = new Vector3(-1f, 1f, 1f);
        // With flipX, hat and sword get x scale −1 and the sword's local x becomes −0.5; at
        // distance 8 the ghost is fully transparent.
        Assert.Equal((mirrored, mirrored, new Vector3(-0.5f, 0.2f, 0f), true), (hat.localScale, sword.localScale, sword.localPosition, ghost.color.a <= 0f));
    }

    [Fact]
    public void SwitchesShowHideAndReplaceObjects()
    {
        GameObject boss = new GameObject("Boss"), lamp = new GameObject("Lamp"), gone = new GameObject("Gone"), crate = Box("Crate", 0f, 5f, "Box", body: true);
        SimpleAnimation Anim(string name) => With(Add<SpriteRenderer>(name).gameObject.AddComponent<SimpleAnimation>(), new { sprites = new Sprite[0] });
        SimpleAnimation idle = Anim("Idle"), cheer = Anim("Cheer");
        With(Add<ChangeSimpleAnimWhenNotExist>("Crowd"), new { IfExistPlayAnimOne = boss, StandardAnim = idle, SecondAnim = cheer });
        SpriteRenderer shield = Add<SpriteRenderer>("ShieldIcon");
        Add<ToggleViaSubattack>("Toggle").spriteRenderer = shield;
        Deactivate door = Add<Deactivate>("Door");
        // objs contains gone, which is destroyed below, so the zone must cope with an entry that
        // no longer exists.
        Box("Zone", 0f, 0f, trigger: true).AddComponent<DeactivateObj>().objs = new[] { lamp, gone };
        Object.Destroy(gone);
        // Pressing takes two frames: one with the button down and one with it released.
        void Press() { Input.SetButton(PlayerRig.SecondaryAttack, true); Engine.Frame(); Input.SetButton(PlayerRig.SecondaryAttack, false); Engine.Frame(); }
        // Moves the crate into the zone for one frame and back out, using the given tag.
        void Enter(string tag) { crate.tag = tag; crate.transform.position = Vector3.zero; Engine.Frame(); crate.transform.position = Vector3.up * 5f; Engine.Frame(); }

        Engine.Frame();
        // While the boss exists the crowd plays its standard animation.
        Assert.True(idle.enabled && !cheer.enabled);
        Object.Destroy(boss);
        Press();
        // Once the boss is destroyed the crowd switches to its second animation, and the first
        // press hides the shield icon.
        Assert.True(!idle.enabled && cheer.enabled && !shield.enabled);
        Press();
        door.DeactivateObj();
        Assert.True(shield.enabled && !door.gameObject.activeSelf);
        door.activateObj();
        Enter("Box");
        // A crate tagged "Box" does not switch the lamp off.
        Assert.True(lamp.activeSelf && door.gameObject.activeSelf);
        Enter("Player");
        // Only a body tagged "Player" switches the zone's objects off.
        Assert.False(lamp.activeSelf);
    }

    [Fact]
    public void WaterParticlesPutOutAFireTheyHit()
    {
        ParticleSystem hose = Add<ParticleSystem>("Hose"), flames = Add<ParticleSystem>("Flames");
        hose.gameObject.AddComponent<ParticleCollision>();
        GameObject fire = Box("Fire", 0f, 0f), wall = Box("Wall", 3f, 0f);
        ExtinguishableFire burning = fire.AddComponent<ExtinguishableFire>();
        flames.transform.SetParent(fire.transform, false);
        flames.Play();
        Engine.Frame();

        // A particle hit on the wall leaves the fire burning.
        hose.Collide(wall, Vector3.zero);
        Assert.False(burning.isExtinguished);
        hose.Collide(fire, Vector3.zero, Vector3.one);
        // A hit on the fire marks it extinguished and stops the flames parented under it.
        Assert.True(burning.isExtinguished && !flames.isPlaying);
    }

    // ---- sound ----

    [Fact]
    public void ALevelSwapsInItsMusicWhichGivesWayToBossAndVictoryMusicAndBack()
    {
        AudioSource level = Add<AudioSource>("**Music_Level"), boss = Add<AudioSource>("Music_Boss");
        boss.loop = true;
        MusicContainer music = With(Clips(Add<MusicContainer>("Music")), new { Level_Music = level.gameObject, Boss_Music = boss.gameObject });
        music.OneShots = music.GetComponent<AudioSource>();
        // The new level music carries its own pitch of 0.8, which is applied to the level source.
        With(Add<AddToMusicContainer>("LevelMusic"), new { newLevelMusic = Clip("Forest"), newLevelMusicPitch = 0.8f });
        Engine.Frame();
        bool LevelOn() => level.gameObject.activeSelf && !boss.gameObject.activeSelf;

        // After one frame the level source plays "Forest" at pitch 0.8, and only the level music
        // object is active.
        Assert.Equal(("Forest", 0.8f, true, true), (level.clip.name, level.pitch, level.isPlaying, LevelOn()));
        music.PlayBossMusic();
        Assert.True(!level.gameObject.activeSelf && boss.gameObject.activeSelf);
        music.PlayVictoryTune();
        // The victory tune plays once on the boss source, with looping switched off.
        Assert.Equal(("VictorySound", false), (Played(boss).Single(), boss.loop));
        music.PlayLevelMusic();
        music.SetnewLevelMusic(Clip("Dead"), true);
        music.OneShot(Clip("Bell"));
        Assert.True(LevelOn());
        // "Forest" and "Dead" go through the level source, while the one-shot "Bell" goes through
        // the container's own AudioSource.
        Assert.Equal(new[] { "Forest", "Dead", "Bell" }, Played(level).Concat(Played(music)));
    }

    [Fact]
    public void TheCentralSoundsPlayEachEffectOnTheirSourceOnceStarted()
    {
        CentralSoundEffects c = Clips(Add<CentralSoundEffects>("Sounds"));
        // Revive and explosion sounds work before the first frame, but the big shot sound throws
        // until a frame has run.
        c.ReviveSound();
        c.PlayExplosionSound();
        Assert.Throws<NullReferenceException>(() => c.PlayBigShotSound());
        Engine.Frame();
        CallAll(c);
        // Every public AudioClip field is played once, so a method that plays the wrong clip or
        // none fails this equality.
        Assert.Equal(typeof(CentralSoundEffects).GetFields().Where(f => f.FieldType == typeof(AudioClip)).Select(f => f.Name).OrderBy(n => n), Played(c).OrderBy(n => n));
    }

    [Fact]
    public void ThePlayersVoicesStepsAndHandSoundsPlayOnTheirOwnSources()
    {
        PlayerSoundContainer p = Clips(Add<PlayerSoundContainer>("Character"));
        With(p, new { Sound_Voices = Add<AudioSource>("Voices"), Sound_feet = Add<AudioSource>("Feet"), Sound_Sword = Add<AudioSource>("Sword"),
            Sound_Gun = Add<AudioSource>("Gun"), GrapSubweapon = (AudioClip)null });
        Engine.Frame();
        CallAll(p);
        // Eight different voice methods each play a clip whose field name starts with "Voice_".
        Assert.Equal(8, Played(p.Sound_Voices).Count(n => n.StartsWith("Voice_")));
        Assert.Equal(new[] { "ClimbEdge", "FootStep", "Landing" }, Played(p.Sound_feet).OrderBy(n => n));
        // Sword, gun, reload and pickup sounds all go through Sound_Sword; Sound_Gun is expected
        // to stay empty.
        Assert.Equal(new[] { "AimWithGun", "GrapAmmo", "GrapHeart", "GrapKrankesHerz", "Gun_FirstPowderExplosion", "ReloadGun", "SwordAttack_0" }, Played(p.Sound_Sword).OrderBy(n => n));
        Assert.Empty(Played(p.Sound_Gun));
    }

    [Fact]
    public void ScreamsBossSoundsAndCutsceneVoicesPlayTheClipAskedFor()
    {
        // A screamer without an AudioSource is built to check that PlayScream does not throw.
        Scream Screamer(bool mouth, params AudioClip[] clips) => With(Add<Scream>("Zombie"), new { screams = clips, audioSource = mouth ? Add<AudioSource>("Mouth") : null });
        Scream zombie = Screamer(true, Clip("A"), Clip("B"), Clip("C")), mute = Screamer(false, Clip("A")), blank = Screamer(true, null, Clip("B"));
        Boss_SoundContainer boss = With(Add<Boss_SoundContainer>("Boss"), new { Clips = new[] { Clip("Roar"), null } });
        boss.TheOneAudioSourceOnBoss = boss.gameObject.AddComponent<AudioSource>();
        Add<LocalizationManager>("Localization");
        CutsceneVoice voice = With(Add<CutsceneVoice>("Voice"), new { audioClips = new[] { Clip("Line0"), null } });
        voice.voiceAudio = voice.gameObject.AddComponent<AudioSource>();
        CutsceneTextChanger text = With(Add<CutsceneTextChanger>("Cutscene"), new { Text = new[] { "CHECKPOINT", "DEAD" }, cutsceneVoice = voice });
        text.textContainer = text.gameObject.AddComponent<TextMeshPro>();
        Engine.Frame();

        // Twelve rounds are enough for the random choice to have used all three of the zombie's
        // screams.
        for (int i = 0; i < 12; i++) { zombie.PlayScream(); mute.PlayScream(); blank.PlayScream(); }
        Assert.Equal(new[] { "A", "B", "C" }, Played(zombie.audioSource).Distinct().OrderBy(n => n));
        // The blank screamer's only non-null clip is never recorded, only the null entry.
        Assert.All(Played(blank.audioSource), n => Assert.Null(n));
        boss.PlaySounds(1);
        boss.PlaySounds(0);
        // Index 1 holds a null clip and records nothing, and index 2 is past the end of Clips.
        Assert.Throws<IndexOutOfRangeException>(() => boss.PlaySounds(2));
        text.TextDisplay(0);
        text.TextDisplay(1);
        // The null second voice line records nothing, and the key "DEAD" is shown as "You are
        // dead" through LocalizationManager.
        Assert.Equal(new[] { "Roar", "Line0", "You are dead" }, Played(boss).Concat(Played(voice)).Append(text.textContainer.text));
    }

    [Fact]
    public void AnAudioPlayersVolumeFollowsTheDistanceToThePlayersCharacter()
    {
        PlayerRig.Build();
        AudioSource river = new GameObject("River", typeof(AudioSource), typeof(AudioPlayerDistanceVolume)).GetComponent<AudioSource>();
        river.transform.position = new Vector3(2.5f, 1, 0);
        Engine.Frames(2);
        // At this position the volume is 0.5.
        Assert.Equal(0.5f, river.volume, 3);
        river.transform.position = new Vector3(-8, 1, 0);
        Engine.Frame();
        // At x = −8 the source is out of range and the volume is exactly 0.
        Assert.Equal(0f, river.volume);
    }
}
