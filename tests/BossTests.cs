/*
 * Drives boss fights through a player rig and checks their timing, health, health bar, texts,
 * spawns and bullets. Level builds the rig, a HUD with the boss bar and name, a music container
 * and the player bullet prefab; Boss builds a tagged enemy with a collider and Boss_RootManger,
 * calling Level first when no rig exists, and each test then attaches one boss's components. Fire
 * launches player bullets and lets 0.3 s pass, and Shots steps frames and reports rounded
 * velocities of bullets not seen before. Both share the seen set, so the player's own shots never
 * show up in Shots.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BossTests : GameTest
{
    PlayerRig rig;
    MusicContainer music;
    GameObject hudBar, boss;
    BossHealthBar bar;
    TextMeshPro bossName;
    Boss_RootManger root;
    Rigidbody2D shot;
    /// <summary>
    /// Every bullet body already counted or fired by the player; Shots reports a bullet only on the
    /// frame it is first added here.
    /// </summary>
    readonly HashSet<Rigidbody2D> seen = new HashSet<Rigidbody2D>();

    void Level()
    {
        rig = PlayerRig.Build();
        rig.Character.AddComponent<KeyManager>();
        Player_Ingame_UI hud = rig.MainCamera.AddComponent<Player_Ingame_UI>();
        hud.Blende = new GameObject("Blende");
        hud.FinalBloodSplatterOnCamera = new GameObject("BloodSplatter");
        hud.WhiteScreen = new GameObject("WhiteScreen");
        hud.BlutScreen = new GameObject("BlutScreen");
        // One sprite renderer fills the face, musket and sick-heart slots and one text all four
        // HUD text slots; no test here reads them.
        hud.FaceOfHero = hud.musketSpriteRenderer = hud.KrankesHerz = Add<SpriteRenderer>("HudSprite");
        hud.Herzen = new[] { Add<SpriteRenderer>("Heart"), Add<SpriteRenderer>("Heart"), Add<SpriteRenderer>("Heart") };
        hud.Keys = hud.PulverLadungen = new SpriteRenderer[0];
        hud.scoreText = hud.multiplierText = hud.nextLifeText = hud.LebenText = Add<TextMeshPro>("HudText");
        hudBar = hud.BossHealthBar = new GameObject("BossHealthBar");
        bar = Child(hudBar, "Bar", 0, 0, typeof(SpriteRenderer)).AddComponent<BossHealthBar>();
        bar.gameObject.tag = "BossHealthBar";
        bar.Width = 4f;
        bossName = Child(hudBar, "BossName", 0, 1).AddComponent<TextMeshPro>();
        bossName.gameObject.tag = "BossName";

        music = Add<MusicContainer>("Music");
        music.Level_Music = Child(music.gameObject, "Level_Music", 0, 0, typeof(AudioSource));
        music.Boss_Music = Child(music.gameObject, "Boss_Music", 0, 0, typeof(AudioSource));
        music.VictorySound = new AudioClip { name = "Victory" };
        shot = PlayerRig.BulletPrefab();
    }

    /// <summary>
    /// Parents without keeping the world position and then sets the local position, so x and y are
    /// offsets from the parent: with the boss at (10, 1), a child at (-1, 0.5) sits at (9, 1.5).
    /// </summary>
    static GameObject Child(GameObject parent, string name, float x, float y, params System.Type[] components)
    {
        GameObject g = new GameObject(name, components);
        g.transform.SetParent(parent.transform, false);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }

    void Boss(string name, float x, int health, bool takesHits = true)
    {
        // Builds the level lazily, so tests that call Boss first still get the rig, HUD and music.
        if (rig == null) Level();
        boss = new GameObject(name, typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource)) { tag = "Enemy" };
        boss.transform.position = new Vector3(x, 1, 0);
        boss.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
        root = boss.AddComponent<Boss_RootManger>();
        root.Health = health;
        root.destroyWhenDead = root.deactivateInFiveSeconds = new GameObject[0];
        // Without hits no Boss_ApplyDamage is added; the tree test passes false and adds Boss_Tree
        // to the same boss.
        if (!takesHits) return;
        Boss_ApplyDamage damage = boss.AddComponent<Boss_ApplyDamage>();
        damage.spriteRenderer = new[] { boss.GetComponent<SpriteRenderer>() };
        damage.SetInactiveWhenDead = new GameObject[0];
    }

    void Fire(float x, float y, float vx, int count = 1)
    {
        for (int i = 0; i < count; i++)
        {
            Rigidbody2D b = Object.Instantiate(shot, new Vector3(x, y, 0), Quaternion.identity);
            b.AddForce(new Vector2(vx, 0), ForceMode2D.Impulse);
            seen.Add(b);
        }
        // A boss bullet made during these 0.3 s is not added to seen, so if it still exists the
        // next Shots call reports it on its first frame.
        Engine.Seconds(0.3f);
    }

    EnemySpawn Spawner(string name)
    {
        EnemySpawn spawn = Child(boss, name, 0, 0, typeof(SpriteRenderer)).AddComponent<EnemySpawn>();
        // The enemy prefab is named after the spawner, so its copies can be found by name, for
        // example HalfSoldier(Clone).
        spawn.Enemy = Engine.Prefab(new GameObject(name + "Soldier", typeof(Rigidbody2D))).GetComponent<Rigidbody2D>();
        spawn.Max_Enemies = 3;
        spawn.HaveAMaster = true;
        return spawn;
    }

    List<Vector2> Shots(float seconds)
    {
        List<Vector2> shots = new List<Vector2>();
        // Counts steps of 0.02 s rounded up: 3.1 s gives 155 frames and 4.85 s gives 243;
        // subtracting 1e-4 keeps a quotient pushed just above a whole number by float error from
        // adding a frame.
        for (int i = Mathf.CeilToInt(seconds / 0.02f - 1e-4f); i > 0; i--)
        {
            Engine.Frame();
            // Looks at every Rigidbody2D each frame; only those with a Bullet that seen.Add
            // accepts for the first time are reported, so each bullet appears once, in the order
            // found.
            foreach (Rigidbody2D b in Object.FindObjectsOfType<Rigidbody2D>())
                if (b.GetComponent<Bullet>() != null && seen.Add(b))
                    shots.Add(R(b.velocity));
        }
        return shots;
    }

    static Vector2 V(float x, float y) => new Vector2(x, y);
    /// <summary>
    /// Rounds to two decimals so velocities computed in floats compare equal to the exact vectors
    /// in the assertions, for example -4.9999995 becomes -5.
    /// </summary>
    static Vector2 R(Vector2 v) => new Vector2((float)System.Math.Round(v.x, 2), (float)System.Math.Round(v.y, 2));

    [Fact]
    public void EnteringTheArenaStartsTheFightHitsLowerTheBarAndTheDefeatReturnsToTheLevelAndLoadsTheNext()
    {
        // Three health; each later Fire at x 7 flies right into the boss box at x 10, which spans
        // 9 to 11.
        Boss("Tilly", 10, 3);
        root.NameOfBoss = "INTRO_8";
        root.NameOfBossWhenDead = "INTRO_9";
        LevelLink next = ScriptableObject.CreateInstance<LevelLink>();
        next.NextLevelName = "Level_2";
        next.stageEnter = StageEnter.Right;
        boss.AddComponent<LoadLevelAutomaticByTimer>().levelLink = next;
        Engine.AddScene("Level_2");

        // The player crosses this trigger gate at x 3 on the way to x 5; the walls at -3 and 14
        // are among the objects it is expected to activate.
        GameObject gate = PlayerRig.Block("ArenaGate", new Vector2(3, 2), new Vector2(1, 6));
        gate.tag = "Untagged";
        gate.GetComponent<BoxCollider2D>().isTrigger = true;
        GameObject left = PlayerRig.Block("LeftWall", new Vector2(-3, 3), new Vector2(1, 6));
        GameObject right = PlayerRig.Block("RightWall", new Vector2(14, 3), new Vector2(1, 6));
        ActivateObj activate = gate.AddComponent<ActivateObj>();
        // The list holds a null slot as well; the test still expects the boss and both walls to
        // become active.
        activate.objs = new[] { left, right, boss, null };
        activate.DeactivateObjs = new GameObject[0];
        SetNewCameraPos cameraPos = gate.AddComponent<SetNewCameraPos>();
        cameraPos.newTarget = Child(gate, "ArenaView", 5, 1).transform;
        ReturnFromBossFight back = gate.AddComponent<ReturnFromBossFight>();
        back.activateObj = activate;
        back.setNewCameraPos = cameraPos;
        back.LeftWall = left;
        back.RightWall = right;
        root.returnFromBossFight = back;

        SpawnTrigger inArena = gate.AddComponent<SpawnTrigger>();
        EnemySpawn soldiers = Spawner("Soldiers");
        // Detached from the boss and driven by the gate's SpawnTrigger instead of a master, with a
        // spawn rate of 100 and a wave at 100 percent of boss health.
        soldiers.transform.SetParent(null);
        soldiers.HaveAMaster = false;
        soldiers.spawnTrigger = inArena;
        soldiers.spawnRate = 100f;
        root.spawneEnemies = boss.AddComponent<Boss_SpawnEnemies>();
        root.spawneEnemies.spawner = new[] { new EnemySpawnBasedOnBossHealth { enemySpawn = soldiers, PercentageOfBossHealth = 100 } };

        // Before the player moves, the test expects only level music, a hidden boss, walls and
        // bar, and the camera on the character.
        Engine.Frames(5);
        Assert.True(music.Level_Music.activeSelf);
        Assert.False(music.Boss_Music.activeSelf);
        Assert.False(boss.activeSelf || left.activeSelf || hudBar.activeSelf);
        Assert.Same(rig.Character.transform, rig.Follow.target);

        PlayerRig.Hold(1f);
        for (int i = 0; i < 500 && rig.Position.x < 5f; i++) Engine.Frame();
        PlayerRig.Hold(0f);
        Engine.Frames(2);
        Assert.True(boss.activeSelf && left.activeSelf && right.activeSelf && hudBar.activeSelf);
        Assert.True(music.Boss_Music.activeSelf);
        Assert.False(music.Level_Music.activeSelf);
        Assert.Same(cameraPos.newTarget, rig.Follow.target);
        // INTRO_8 is expected to show as "Intro: Tilly", and INTRO_9 later as "Tilly's End".
        Assert.Equal("Intro: Tilly", bossName.text);

        Fire(7, 1, 20);
        Assert.Equal(2, root.Health);
        Assert.Equal(2f / 3f, bar.transform.localScale.x, 3);
        // With Width 4 the bar keeps its left edge at -2: scale 2/3 gives local x 4 × 2/3 / 2 - 2
        // ≈ -0.667.
        Assert.Equal(2f * 2f / 3f - 2f, bar.transform.localPosition.x, 3);
        Engine.Seconds(2f);
        GameObject minion = GameObject.Find("SoldiersSoldier(Clone)");
        Assert.NotNull(minion);

        // Three shots for the two health left; health is expected to stop at 0, the minion to be
        // switched off and the victory clip played once on the boss music.
        Fire(7, 1, 20);
        Fire(7, 1, 20);
        Fire(7, 1, 20);
        Assert.Equal(0, root.Health);
        Assert.Equal(0f, bar.transform.localScale.x);
        Assert.Equal("Tilly's End", bossName.text);
        Assert.False(minion.activeSelf);
        Assert.Single(music.Boss_Music.GetComponent<AudioSource>().played, music.VictorySound);
        Assert.True(music.Boss_Music.activeSelf);

        // Counted from the end of the last Fire, the teardown is expected in stages: level music
        // by 3 s, walls, bar and camera reset by 5 s, and Level_2 only after 7 s.
        Engine.Seconds(3f);
        Assert.True(music.Level_Music.activeSelf);
        Assert.True(left.activeSelf);
        Engine.Seconds(2f);
        Assert.False(left.activeSelf || right.activeSelf || hudBar.activeSelf);
        Assert.Same(rig.Character.transform, rig.Follow.target);
        Assert.NotEqual("Level_2", SceneManager.GetActiveScene().name);
        Engine.Seconds(2f);
        Assert.Equal("Level_2", SceneManager.GetActiveScene().name);
        // The TemporaryData asset is expected to hold entry point 1 for the link's Right stage
        // entry.
        Assert.Equal(1, Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData").EntryPoint);
    }

    EnemySpawnBasedOnBossHealth Wave(string name, int percentage) =>
        new EnemySpawnBasedOnBossHealth { enemySpawn = Spawner(name), PercentageOfBossHealth = percentage };

    [Fact]
    public void JohannWilhelmFiresHisVolleysAndAimedShotsCallsSoldierWavesByHisHealthAndSubAttacksBelowSixtyPercent()
    {
        Boss("JohannWilhelm", 10, 10);
        Boss_Shoot gun = boss.AddComponent<Boss_Shoot>();
        gun.projectile = shot;
        gun.PositionForShooting = Child(boss, "Muzzle", -1, 0.5f).transform;
        gun.AimFor = rig.Character.transform;
        gun.speed = 6;
        Boss_SpawnEnemies waves = boss.AddComponent<Boss_SpawnEnemies>();
        waves.boss_RootManager = root;
        // Waves tied to 100, 50 and 30 percent of boss health; after five hits at 50 percent the
        // test expects the first two to have spawned and the last not.
        waves.spawner = new[] { Wave("Always", 100), Wave("Half", 50), Wave("Last", 30) };
        boss.AddComponent<Boss_JohannWilhelm_Attack>();
        boss.AddComponent<Boss_Shoot_AutoBullet>();
        boss.AddComponent<Boss_SubAttack>().animator = boss.GetComponent<Animator>();

        // Computed before any frame from the muzzle at (9, 1.5) towards the player, scaled to the
        // gun speed 6 and rounded like Shots.
        Vector2 aimed = R((rig.Position - gun.PositionForShooting.position).normalized * 6);

        // Expected cycle: one aimed shot within 3.1 s, six level shots at (-5, 0) in 1.2 s with
        // the Attack trigger, then six shots whose y rises from -4 to -1.5 in steps of 0.5.
        Assert.Equal(new[] { aimed }, Shots(3.1f));
        Assert.Equal(Enumerable.Repeat(new Vector2(-5, 0), 6), Shots(1.2f));
        Assert.True(boss.GetComponent<Animator>().IsTriggered("Attack"));
        Assert.Equal(new[] { V(-5, -4), V(-5, -3.5f), V(-5, -3), V(-5, -2.5f), V(-5, -2), V(-5, -1.5f) }, Shots(3.2f));
        // Five hits take health from 10 to 5 over 1.5 s; the next window then starts with an aimed
        // shot followed by five shots whose x falls by 0.5 while y rises by 1.
        Fire(7, 1, 20, 5);
        Assert.Equal(50f, root.GetHealthPercentage());
        Assert.Equal(new[] { aimed, V(-1.5f, -5), V(-2, -4), V(-2.5f, -3), V(-3, -2), V(-3.5f, -1) }, Shots(3.7f));
        Assert.Equal(new[] { aimed, aimed }, Shots(4.85f));
        Assert.Null(GameObject.Find("AlwaysSoldier(Clone)"));

        // Three shots in 2.1 s go straight left with a y between -5 and 5, checked only by range.
        List<Vector2> random = Shots(2.1f);
        Assert.Equal(3, random.Count);
        Assert.All(random, v => Assert.True(v.x == -5 && Mathf.Abs(v.y) <= 5));
        Assert.NotNull(GameObject.Find("AlwaysSoldier(Clone)"));
        Assert.NotNull(GameObject.Find("HalfSoldier(Clone)"));
        Assert.Null(GameObject.Find("LastSoldier(Clone)"));
        Assert.False(boss.GetComponent<Animator>().IsTriggered("SubAttack"));
        Engine.Seconds(5f);
        Assert.True(boss.GetComponent<Animator>().IsTriggered("SubAttack"));
    }

    [Fact]
    public void HardModeDoublesTheBossHealthAndTheBarCountsFromIt()
    {
        // Mode 1 is set before the boss exists; two frames later its health of 3 is expected
        // doubled to 6, and the bar shows 5 of 6 after one hit.
        PlayerPrefs.SetInt("Mode", 1);
        Boss("Tilly", 6, 3);
        Engine.Frames(2);
        Assert.Equal(6, root.Health);
        Fire(3, 1, 20);
        Assert.Equal(5, root.Health);
        Assert.Equal(5, bar.HP);
        Assert.Equal(6, bar.maxHP);
        Assert.Equal(5f / 6f, bar.transform.localScale.x, 3);
    }

    [Fact]
    public void LutherWarnsThenAimsFiveShotsThenSpraysDownAndSidewaysInALoop()
    {
        Boss("Luther", 10, 10);
        // Raised to y 6; atPlayer is taken from this centre towards the player at speed 7 and
        // rounded like Shots.
        boss.transform.position = new Vector3(10, 6, 0);
        Enemy_ShootAtPlayer aim = boss.AddComponent<Enemy_ShootAtPlayer>();
        aim.NoAutoFire = true;
        aim.projectile = shot;
        aim.speed = 7;
        aim.radiusBulletSpawn = 1.5f;
        Boss_Shoot gun = boss.AddComponent<Boss_Shoot>();
        gun.projectile = shot;
        gun.PositionForShooting = Child(boss, "Pulpit", 0, -1.5f).transform;
        gun.speed = 4;
        Boss_LutherAttack luther = boss.AddComponent<Boss_LutherAttack>();
        luther.Vorankuendiger = Child(boss, "Warning", 0, 2, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
        luther.Nothing = new Sprite { name = "Nothing" };
        luther.ShootPlayer = new Sprite { name = "ShootPlayer" };
        luther.ShootSpray = new Sprite { name = "ShootSpray" };

        // Expected loop: silence with the blank warning for 2.9 s, the aim warning by 3.1 s, five
        // aimed shots in 3.8 s, then blank again and 3 s of silence before the spray warning.
        Assert.Empty(Shots(2.9f));
        Assert.Same(luther.Nothing, luther.Vorankuendiger.sprite);
        Shots(0.2f);
        Assert.Same(luther.ShootPlayer, luther.Vorankuendiger.sprite);
        Vector2 atPlayer = R((rig.Position - boss.transform.position).normalized * 7);
        Assert.Equal(Enumerable.Repeat(atPlayer, 5), Shots(3.8f));
        Assert.Same(luther.Nothing, luther.Vorankuendiger.sprite);
        Assert.Empty(Shots(3f));
        Assert.Same(luther.ShootSpray, luther.Vorankuendiger.sprite);
        // Nine shots straight down at speed 4, then twelve in the repeated order right 4, right 8,
        // left 4, left 8, each falling at 4.
        Assert.Equal(Enumerable.Repeat(V(0, -4), 9), Shots(2.7f));
        Vector2[] sideways = { V(4, -4), V(8, -4), V(-4, -4), V(-8, -4) };
        Assert.Equal(sideways.Concat(sideways).Concat(sideways), Shots(4.3f));
        Assert.Same(luther.Nothing, luther.Vorankuendiger.sprite);
    }

    [Fact]
    public void TillyStandsAimsAndReloadsInTurnOnlyWhileSeen()
    {
        Level();
        GameObject tilly = new GameObject("Tilly", typeof(SpriteRenderer), typeof(Animator));
        tilly.transform.position = new Vector3(30, 2, 0);
        tilly.AddComponent<Boss_Tilly>().DeathExplosion = new GameObject("DeathExplosion");
        Animator anim = tilly.GetComponent<Animator>();
        Engine.Seconds(6f);
        Assert.False(anim.IsTriggered("Reload"));

        PlayerRig.Hold(1f);
        for (int i = 0; i < 1000 && !tilly.GetComponent<SpriteRenderer>().isVisible; i++) Engine.Frame();
        PlayerRig.Hold(0f);
        // The first Reload is expected between 4.7 and 4.9 s after Tilly is seen, and after the
        // reset the next one between 7.6 and 8.0 s later.
        Engine.Seconds(4.7f);
        Assert.False(anim.IsTriggered("Reload"));
        Engine.Seconds(0.2f);
        Assert.True(anim.IsTriggered("Reload"));
        anim.ResetTrigger("Reload");
        Engine.Seconds(7.6f);
        Assert.False(anim.IsTriggered("Reload"));
        Engine.Seconds(0.4f);
        Assert.True(anim.IsTriggered("Reload"));
    }

    [Fact]
    public void TheTreeLosesOneHealthAHitOfItsHardModeHealthAndDiesOnceInItsExplosions()
    {
        // The test expects hard mode to double the root health 2 to 4, so the first hit leaves 3
        // and the fourth reaches 0.
        PlayerPrefs.SetInt("Mode", 1);
        Boss("Tree", 6, 2, false);
        root.NameOfBoss = "The Tree";
        root.NameOfBossWhenDead = "Felled";
        Boss_Tree tree = boss.AddComponent<Boss_Tree>();
        tree.Health = 2;
        tree.particelBlood = Child(boss, "Blood", 0, 0).AddComponent<ParticleSystem>();
        GameObject explosion = tree.DeathExplosion = new GameObject("DeathExplosion");

        Fire(3, 1, 20);
        Assert.Equal(3, root.Health);
        Assert.True(tree.particelBlood.isPlaying);
        Fire(3, 1, 20);
        Fire(3, 1, 20);
        Assert.False(explosion.activeSelf);
        Fire(3, 1, 20);
        Assert.Equal(0, root.Health);
        Assert.Equal("Felled", bossName.text);
        Engine.Seconds(0.1f);
        // From 0.1 s after the last hit, the explosion is checked nine times 0.25 s apart, each
        // time active and within -3 to 2 of the boss on both axes, then expected off 0.2 s later.
        for (int i = 0; i < 9; i++)
        {
            Assert.True(explosion.activeSelf);
            Vector3 offset = explosion.transform.position - boss.transform.position;
            Assert.True(offset.x >= -3 && offset.x <= 2 && offset.y >= -3 && offset.y <= 2);
            Engine.Seconds(0.25f);
        }
        Engine.Seconds(0.2f);
        Assert.False(explosion.activeSelf);
        // A hit after death lowers Boss_Tree's Health to -1 but is expected not to restart the
        // explosion.
        Fire(3, 1, 20);
        Assert.Equal(-1, tree.Health);
        Assert.False(explosion.activeSelf);
    }

    /// <summary>
    /// Builds an enemy with Health 1 and HealthAfterAwaken 2, a Flesh component and a Bite child;
    /// the Moon King test expects Health 2 after the heal.
    /// </summary>
    BreathAndDie Zombie(string name, float x)
    {
        GameObject z = new GameObject(name, typeof(SpriteRenderer)) { tag = "Enemy" };
        z.transform.position = new Vector3(x, 1, 0);
        z.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
        BreathAndDie body = z.AddComponent<BreathAndDie>();
        body.Health = 1;
        body.HealthAfterAwaken = 2;
        body.flesh = z.AddComponent<Flesh>();
        body.attackPlayerOnContact = Child(z, "Bite", 0, 0);
        body.toCreateWhenDead = body.toDestroyWhenDead = new GameObject[0];
        return body;
    }

    [Fact]
    public void TheMoonKingFliesToTheFirstDeadEnemyRaisesItWithAPillCirclesInPlaceThenWarpsAndShootsWhenHit()
    {
        Level();
        BreathAndDie dead = Zombie("Dead", 7);
        Zombie("Zombie", 4);
        GameObject king = new GameObject("MoonKing", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource)) { tag = "Enemy" };
        king.transform.position = new Vector3(12, 5, 0);
        king.AddComponent<BoxCollider2D>().size = new Vector2(1.5f, 1.5f);
        king.AddComponent<MoonKingIntro>();
        MoonKingGhost ghost = king.AddComponent<MoonKingGhost>();
        ghost.Health = 3;
        ghost.findPlayer = king.AddComponent<Enemy_FindPlayer>();
        GameObject phantom = ghost.MoonKingPhantom = new GameObject("Phantom");
        ghost.FinaleSwords = new GameObject("FinaleSwords");
        ghost.FinaleSwords.SetActive(false);
        ghost.particleSystem = Child(king, "Glow", 0, 0).AddComponent<ParticleSystem>();
        ghost.particleSystemBlood = Child(king, "Blood", 0, 0).AddComponent<ParticleSystem>();
        ghost.MoveToHealingSound = new AudioClip { name = "Fly" };
        ghost.HealSound = new AudioClip { name = "Heal" };
        ghost.shootBullet = Child(king, "Hands", 0, 0).AddComponent<ShootBullet>();
        ghost.shootBullet.dontDisplayMusket = true;
        ghost.shootBullet.projectileType0 = PlayerRig.BulletPrefab();
        ghost.shootBullet.projectileType0.GetComponent<Bullet>().IgnoreEnemy = true;
        GameObject pill = new GameObject("HealthPill", typeof(Rigidbody2D), typeof(HealthBullet));
        CircleCollider2D drop = pill.AddComponent<CircleCollider2D>();
        drop.radius = 0.2f;
        drop.isTrigger = true;
        ghost.HealthPill = Engine.Prefab(pill).GetComponent<Rigidbody2D>();
        AudioSource voice = king.GetComponent<AudioSource>();

        Engine.Frames(2);
        // One ApplyDamage message kills the one-health zombie at x 7, which is expected to be
        // retagged Flesh.
        dead.SendMessage("ApplyDamage", new Vector3(0, 0, 1));
        Assert.Equal("Flesh", dead.tag);
        // The phantom is expected at (7, 3), two units above the dead zombie at (7, 1), with the
        // flying sound as the only clip so far.
        Engine.Seconds(1.2f);
        Assert.True(phantom.activeSelf);
        Assert.Equal(new Vector3(7, 3, 0), phantom.transform.position);
        Assert.Equal(new[] { ghost.MoveToHealingSound }, voice.played);
        Engine.Seconds(2f);
        Assert.False(phantom.activeSelf);
        Assert.Equal(new Vector3(7, 3, 0), king.transform.position);
        // After the heal sound the zombie is expected to be an Enemy again with Health 2; 11 s
        // later the king still stays 1.5 to 2.1 from (7, 3).
        Engine.Seconds(2f);
        Assert.Equal(ghost.HealSound, voice.played.Last());
        Assert.Equal("Enemy", dead.tag);
        Assert.Equal(2, dead.Health);
        Engine.Seconds(11f);
        Assert.InRange(Vector3.Distance(king.transform.position, new Vector3(7, 3, 0)), 1.5f, 2.1f);

        // Shot from 3 units to the king's left; the hit is expected to warp him to within 5 of the
        // player in x and 5 above, and the next frame to fire one bullet up and one down at speed
        // 1.
        Fire(king.transform.position.x - 3, king.transform.position.y, 20);
        Vector3 warp = king.transform.position - rig.Position;
        Assert.True(Mathf.Abs(warp.x) <= 5 && Mathf.Abs(warp.y - 5) < 0.01f);
        Assert.Equal(new[] { V(0, 1), V(0, -1) }, Shots(0.02f));
        Assert.True(ghost.FinaleSwords.activeSelf);
        Fire(king.transform.position.x - 3, king.transform.position.y, 20);
        Fire(king.transform.position.x - 3, king.transform.position.y, 20);
        // Three hits in all against Health 3; the king is expected destroyed and the phantom off.
        Assert.True(king == null);
        Assert.False(phantom.activeSelf);
    }

    [Fact]
    public void BelowFifteenTheFinaleSwitchesTheWorldInFlashesAndThunderThenRepeatsItsBulletCycle()
    {
        // Health 16: the first hit leaves 15 and nothing changes for 3 s; the second leaves 14 and
        // turns on FinalPhase.
        Boss("Finale", 10, 16);
        Boss_ActivateFinalePhase finale = boss.AddComponent<Boss_ActivateFinalePhase>();
        finale.animator = boss.GetComponent<Animator>();
        finale.rootManager = root;
        GameObject space = finale.SpaceWorld = new GameObject("SpaceWorld");
        GameObject flash = finale.WhiteFlash = new GameObject("WhiteFlash");
        GameObject castle = new GameObject("Castle"), tornado = new GameObject("Tornado");
        tornado.SetActive(false);
        flash.SetActive(false);
        finale.DestroyWhenFinalePhase = new[] { castle };
        finale.ToAriseWhenFinalePhase = new[] { tornado };
        finale.ThunderSound = new AudioClip { name = "Thunder" };
        finale.audioSource = boss.GetComponent<AudioSource>();
        finale.FinaleMusic = new AudioClip { name = "Finale" };
        AudioSource bossMusic = finale.bossMusic = music.Boss_Music.GetComponent<AudioSource>();
        finale.Bullet = shot;
        finale.bulletSpawn = Child(boss, "Eye", 0, 3).transform;
        finale.spawnEnemies = boss.AddComponent<Boss_SpawnEnemies>();
        finale.spawnEnemies.boss_RootManager = root;
        finale.spawnEnemies.spawner = new[] { Wave("Finale", 100) };
        SpriteRenderer summoning = finale.spawnEnemies.spawner[0].enemySpawn.GetComponent<SpriteRenderer>();
        finale.subAttack = boss.AddComponent<Boss_SubAttack>();
        finale.subAttack.animator = finale.animator;

        Fire(7, 1, 20);
        Assert.Empty(Shots(3f));
        Assert.False(space.activeSelf);
        Assert.False(finale.animator.GetBool("FinalPhase"));
        Fire(7, 1, 20);
        Assert.True(finale.animator.GetBool("FinalPhase"));
        Assert.True(castle.activeSelf);
        int flashes = 0;
        // Counts off-to-on changes of the flash over 115 frames; three flashes and three thunder
        // clips are expected before the world switch completes.
        for (int i = 0; i < 115; i++)
        {
            bool was = flash.activeSelf;
            Engine.Frame();
            if (!was && flash.activeSelf) flashes++;
        }
        Assert.Equal(3, flashes);
        Assert.False(castle.activeSelf || flash.activeSelf);
        Assert.True(tornado.activeSelf && space.activeSelf);
        Assert.Equal(3, finale.audioSource.played.Count(c => c == finale.ThunderSound));
        Assert.Equal(finale.FinaleMusic, bossMusic.played.Last());
        Assert.True(bossMusic.isPlaying);

        List<Vector2> first = Shots(2f);
        Assert.Single(first);
        // One shot of speed about 8 with y under 5.7 within 2 s, checked only by magnitude and an
        // upper bound on y.
        Assert.Equal(8f, first[0].magnitude, 1);
        Assert.True(first[0].y < 5.7f);
        Assert.NotNull(GameObject.Find("FinaleSoldier(Clone)"));
        // Thirteen hits take 14 down to 1; 17.3 s then pass with no shot, the SubAttack trigger
        // set and the summoning spawner hidden until about 2.1 s later.
        Fire(7, 1, 20, 13);
        Assert.Equal(1, root.Health);
        Assert.Empty(Shots(17.3f));
        Assert.True(finale.animator.IsTriggered("SubAttack"));
        Assert.False(summoning.enabled);
        Engine.Seconds(2.1f);
        Assert.True(summoning.enabled);
    }

    [Fact]
    public void TheFinaleHelpersPickPosesSpawnGhostsShakeAndBurstTheWormWithItsBody()
    {
        Level();
        GameObject head = new GameObject("FinaleHead", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource));
        head.transform.position = new Vector3(10, 4, 0);
        Animator animator = head.GetComponent<Animator>();
        AudioSource voice = head.GetComponent<AudioSource>();
        Boss_RandomNumber pose = head.AddComponent<Boss_RandomNumber>();
        pose.min = 1;
        pose.max = 3;
        Boss_SpawnGhosts ghosts = head.AddComponent<Boss_SpawnGhosts>();
        ghosts.shootBullet = Child(head, "Mouth", 0, 0).AddComponent<ShootBullet>();
        ghosts.shootBullet.dontDisplayMusket = true;
        ghosts.Ghost = shot;
        ghosts.SpawnDirection = Vector3.left;
        Boss_Screenshake shake = head.AddComponent<Boss_Screenshake>();
        shake.TheOneAudioSource = voice;
        shake.HitSound = new AudioClip { name = "Hit" };
        Boss_SoundContainer sounds = head.AddComponent<Boss_SoundContainer>();
        sounds.TheOneAudioSourceOnBoss = voice;
        sounds.Clips = new[] { new AudioClip { name = "Laugh" }, new AudioClip { name = "Roar" } };

        CentralSoundEffects central = Object.FindObjectOfType<CentralSoundEffects>();
        central.explosionSound = new AudioClip { name = "Boom" };
        GameObject worm = new GameObject("Worm");
        worm.transform.position = new Vector3(14, 1, 0);
        WormDestroyer destroyer = worm.AddComponent<WormDestroyer>();
        // Three segments at local x 0, 1 and 2; each sprite is named after its x so the thrown
        // pieces can be matched to them in order.
        destroyer.WurmElemente = Enumerable.Range(0, 3).Select(i => Child(worm, "Segment", i, 0, typeof(SpriteRenderer)).GetComponent<SpriteRenderer>()).ToArray();
        foreach (SpriteRenderer segment in destroyer.WurmElemente) segment.sprite = new Sprite { name = "Segment" + segment.transform.localPosition.x };
        destroyer.ThrowAwayFlesh = Engine.Prefab(new GameObject("Piece", typeof(Rigidbody2D), typeof(SpriteRenderer))).GetComponent<Rigidbody2D>();
        destroyer.BloodExplosion = Engine.Prefab(new GameObject("Blood", typeof(Rigidbody2D))).GetComponent<Rigidbody2D>();
        GameObject body = PlayerRig.Block("WormBody", new Vector2(8, 1), new Vector2(1, 2));
        body.tag = "Flesh";
        Flesh flesh = body.AddComponent<Flesh>();
        flesh.wormDestroyer = destroyer;
        flesh.FinalElement = destroyer.BloodExplosion;
        flesh.ObjectsAfterDeath = new Rigidbody2D[0];

        List<int> poses = new List<int>();
        // Only changes of RandomNumber are recorded, so equal picks in a row count once and five
        // runs are expected over 250 frames.
        for (int i = 0; i < 250; i++)
        {
            Engine.Frame();
            int p = animator.GetInteger("RandomNumber");
            if (poses.Count == 0 || poses.Last() != p) poses.Add(p);
        }
        Assert.Equal(5, poses.Count);
        Assert.All(poses, p => Assert.InRange(p, 1, 3));

        ghosts.SpawnTwoGhosts();
        Assert.Equal(new[] { V(-2, 0), V(-2, 0) }, Shots(0.02f));
        sounds.PlaySounds(1);
        // G held for a single frame is expected to start a camera shake of over 0.4 s and play the
        // hit sound after the Roar clip from PlaySounds(1).
        Input.SetKey(KeyCode.G, true);
        Engine.Frame();
        Input.SetKey(KeyCode.G, false);
        Assert.True(rig.MainCamera.GetComponent<CameraShake>().shakeDuration > 0.4f);
        Assert.Equal(new[] { sounds.Clips[1], shake.HitSound }, voice.played);

        destroyer.RandomShaking();
        Assert.Equal(new[] { 1f, 1f, 1f }, destroyer.WurmElemente.Select(e => e.transform.position.y));
        // A hit on the Flesh body at x 8 is expected within 3 s to remove worm and body, throw one
        // piece per segment with its sprite, and play the explosion five times.
        Fire(6, 1, 20);
        Engine.Seconds(3f);
        Assert.True(worm == null && body == null);
        Assert.Equal(destroyer.WurmElemente.Select(e => e.sprite), Object.FindObjectsOfType<SpriteRenderer>().Where(r => r.name == "Piece(Clone)").Select(r => r.sprite));
        Assert.Equal(5, central.GetComponent<AudioSource>().played.Count(c => c == central.explosionSound));
    }
}
