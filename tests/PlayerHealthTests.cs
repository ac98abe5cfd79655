/*
 * Drives the player's health component through a rig from Build on a stepped engine, dealing
 * damage with SendMessage("ApplyDamage", v), where v.x is the hit source's x and v.z the damage.
 * Each test builds its rig, wires any display components by hand and runs frames before acting.
 * Hits then check health, invincibility, the health displays, death, the KrankesHerz pickup and
 * the dead menu. Values that outlive a scene reload pass through PlayerPrefs and the TemporaryData
 * asset, so the death test reads those rather than the old rig.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static PlayerRig;

public class PlayerHealthTests : GameTest
{
    /// <summary>
    /// Replaced on every Build; in the death test the scene callback reassigns it, so after a
    /// reload it points at the new rig.
    /// </summary>
    PlayerRig rig;

    /// <summary>
    /// Ten frames pass before any test acts or asserts.
    /// </summary>
    void Level()
    {
        rig = Build();
        Engine.Frames(10);
    }

    /// <summary>
    /// The source sits one unit right of the player, so knockback pushes left, as the movement
    /// tests show; z carries the damage.
    /// </summary>
    void Hit(float damage) => rig.Character.SendMessage("ApplyDamage", new Vector3(rig.Position.x + 1f, 1f, damage));

    /// <summary>
    /// Loaded from Resources on every access; the death test writes Score before the level loads
    /// and reads Leben and Score back after death.
    /// </summary>
    static TemporaryData Data => Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

    [Fact]
    public void HitsCostHealthOncePerInvincibleTimeAndTheDisplaysFollow()
    {
        rig = Build();
        // Nothing holds a reference to this bar; only its tag ties it to DisplayPlayerHealth, so
        // the tag must match.
        GameObject bar = new GameObject("HealthBar", typeof(BossHealthBar)) { tag = "PlayerHealthBar" };
        rig.Character.AddComponent<DisplayPlayerHealth>().healthManager = rig.Health;
        PlayerHealthCkecker flames = new GameObject("Flames").AddComponent<PlayerHealthCkecker>();
        flames.healthManager = rig.Health;
        // The four flames start hidden, light one per lost point of health and all come on at
        // death.
        GameObject[] flame = Enumerable.Range(1, 4).Select(i => new GameObject("Flame_" + i)).ToArray();
        (flames.Flame_1, flames.Flame_2, flames.Flame_3, flames.Flame_4) = (flame[0], flame[1], flame[2], flame[3]);
        // Engine.Prefab makes the Corpse object a template, and death must spawn exactly one
        // Corpse(Clone).
        flames.SpawnElementAfterDeath = Engine.Prefab(new GameObject("Corpse", typeof(Rigidbody2D))).GetComponent<Rigidbody2D>();
        LightBasedOnHealth light = new GameObject("Light").AddComponent<LightBasedOnHealth>();
        light.healthManager = rig.Health;
        light.light = light.gameObject.AddComponent<Light>();
        (light.Health_Full, light.Health_Medium, light.Health_Low, light.Health_Dead) = (Color.white, Color.yellow, Color.red, Color.black);
        Engine.Frames(10);
        // maxHP 3 is the player's starting health.
        Assert.Equal(3, bar.GetComponent<BossHealthBar>().maxHP);
        Assert.True(flame.All(f => !f.activeSelf));
        Assert.Equal(Color.white, light.light.color);

        Hit(1f);
        Engine.Frame();
        // Health 3 − 1 = 2, the player turns invincible and bleeds, and the bar shrinks to 2/3 of
        // its width.
        Assert.Equal((2, true, true, 2), (rig.Health.Health, rig.Health.InvincibleFrame, rig.Health.particleBlood.isPlaying, bar.GetComponent<BossHealthBar>().HP));
        Assert.Equal(2f / 3f, bar.transform.localScale.x, 3);
        Assert.Equal(Color.red, rig.Character.GetComponent<SpriteRenderer>().color);
        Assert.Equal(new[] { true, false, false, false }, flame.Select(f => f.activeSelf));
        Assert.Equal(Color.yellow, light.light.color);
        // A second hit inside the invincible time is ignored, so health stays 2.
        Hit(1f);
        Assert.Equal(2, rig.Health.Health);

        // 1.1 s outlasts the invincible time, so invincibility ends and the red tint clears.
        Engine.Seconds(1.1f);
        Assert.False(rig.Health.InvincibleFrame);
        Assert.Equal(Color.white, rig.Character.GetComponent<SpriteRenderer>().color);
        Hit(1f);
        Engine.Frame();
        Assert.Equal(new[] { true, true, false, false }, flame.Select(f => f.activeSelf));
        Assert.Equal(Color.red, light.light.color);

        Engine.Seconds(1.1f);
        // Health 1 − 3 = −2, and the test expects −2 as stored, along with the character being
        // deactivated.
        Hit(3f);
        Engine.Frame();
        Assert.Equal((-2, true, false), (rig.Health.Health, rig.Health.isDead, rig.Character.activeSelf));
        Assert.True(flame.All(f => f.activeSelf));
        Assert.Equal(Color.black, light.light.color);
        Assert.Single(Object.FindObjectsOfType<Rigidbody2D>().Where(r => r.name == "Corpse(Clone)"));
    }

    [Fact]
    public void GodModeKeysStopTheDamage()
    {
        Level();
        // G on its own must not switch god mode on, so the message stays empty.
        Input.SetKey(KeyCode.G, true);
        Engine.Frame();
        Input.SetKey(KeyCode.G, false);
        Assert.Equal("", rig.MessageText.text);

        // F1 is held through the frame in which G goes down; that combination turns god mode on.
        Input.SetKey(KeyCode.F1, true);
        Engine.Frame();
        Input.SetKey(KeyCode.G, true);
        Engine.Frame();
        Input.SetKey(KeyCode.F1, false);
        Input.SetKey(KeyCode.G, false);
        Assert.Equal("God mode", rig.MessageText.text);
        // Damage 5 leaves health at 3 and the player alive.
        Hit(5f);
        Assert.Equal((3, false), (rig.Health.Health, rig.Health.isDead));
    }

    [Fact]
    public void TheBlightedHeartIsCashedInOnTheNextHitAndTheSecondOneHurts()
    {
        Level();
        GameObject heart = new GameObject("KrankesHerz", typeof(CircleCollider2D), typeof(KrankesHerz));
        heart.GetComponent<CircleCollider2D>().isTrigger = true;
        heart.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        // The heart prefab is what a hit drops when it cashes the heart in; the keeper tagged
        // Enemy_HeartEater, four units up, should then take it.
        rig.Health.KrankesHerzObj = Engine.Prefab(heart);
        GameObject eater = new GameObject("Keeper", typeof(BoxCollider2D), typeof(Animator), typeof(SensorBox)) { tag = "Enemy_HeartEater" };
        eater.transform.position = new Vector3(0f, 4f, 0f);
        Enemy_Keeper keeper = eater.AddComponent<Enemy_Keeper>();
        (keeper.Hindernis, keeper.animator, keeper.sensorBox) = (eater.GetComponent<BoxCollider2D>(), eater.GetComponent<Animator>(), eater.GetComponent<SensorBox>());
        (keeper.KrankesHerzAufSpieß, keeper.HitBoxOfLance) = (new GameObject("HeartOnLance"), new GameObject("Lance").AddComponent<BoxCollider2D>());
        keeper.HitBoxOfLance.isTrigger = true;

        // Moving left at 10 units/s from x = 3, the shot reaches the player within the 0.4 s below
        // and is destroyed.
        GameObject shot = new GameObject("BlightShot", typeof(CircleCollider2D), typeof(HealthBullet));
        shot.GetComponent<CircleCollider2D>().isTrigger = true;
        shot.AddComponent<Rigidbody2D>().gravityScale = 0f;
        shot.transform.position = new Vector3(3f, 1f, 0f);
        shot.GetComponent<Rigidbody2D>().velocity = new Vector2(-10f, 0f);
        Engine.Seconds(0.4f);
        // Unity's bool operator turns false once the object is destroyed.
        Assert.False(shot);
        Assert.Equal((1, 1, "The blighted heart"), (rig.Health.KrankesHerz, PlayerPrefs.GetInt("BlightedHeartTaken"), rig.MessageText.text));

        // Damage 2 from health 3 would leave 1, but the heart is spent instead, so health ends at
        // 2 and the heart count at 0.
        Hit(2f);
        Assert.Equal((2, 0), (rig.Health.Health, rig.Health.KrankesHerz));
        Engine.Seconds(0.5f);
        // Within 0.5 s the dropped heart shows on the keeper's lance, LetThemPass is set and no
        // KrankesHerz object remains.
        Assert.True(keeper.KrankesHerzAufSpieß.activeSelf && keeper.animator.GetBool("LetThemPass"));
        Assert.Empty(Object.FindObjectsOfType<KrankesHerz>());

        Engine.Seconds(1f);
        // The hit's invincibility has passed, so the second of these back-to-back calls hurts,
        // taking health from 2 to −1.
        rig.Health.ApplyKrankesHerz();
        rig.Health.ApplyKrankesHerz();
        Assert.Equal((-1, true), (rig.Health.Health, rig.Health.isDead));
    }

    [Fact]
    public void DeathCostsALifeSaysDeadCountsAndReloadsTheLevelWithTheAfterDeathValues()
    {
        // Starting at 4 makes the single increment to 5 visible.
        PlayerPrefs.SetInt("PlayerDeaths", 4);
        Data.Score = 500;
        // The callback runs on each load of Level_1, so both the first load and the reload build a
        // rig with after-death health 2 and bullets 5.
        Engine.AddScene("Level_1", () =>
        {
            rig = Build();
            rig.InitValues.PlayerHealthAfterDeath = 2;
            rig.InitValues.PlayerBulletsAfterDeath = 5;
        });
        SceneManager.LoadScene("Level_1");
        Engine.Frames(10);
        PlayerRig first = rig;
        Assert.Equal((3, 500), (first.Progress.GetLives(), first.Progress.GetScore()));

        Hit(5f);
        Engine.Frame();
        Assert.Equal((true, true, "You are dead"), (first.Health.isDead, first.Anim.GetBool("isDead"), first.MessageText.text));
        // Death costs a life (3 → 2), zeroes the score, counts the death and stores
        // HeartContainers as 3.
        Assert.Equal((2, 0, 5, 3), (Data.Leben, Data.Score, PlayerPrefs.GetInt("PlayerDeaths"), PlayerPrefs.GetInt("HeartContainers")));
        float x = first.Position.x;
        // Input held after death must not move the player, and the death count must not rise a
        // second time.
        Hold(1f);
        Engine.Seconds(0.5f);
        Assert.Equal(x, first.Position.x, 2);
        Assert.Equal(5, PlayerPrefs.GetInt("PlayerDeaths"));

        // About 1.1 s after death the level has reloaded, so a new rig exists and the old
        // character is destroyed.
        Engine.Seconds(0.6f);
        Assert.NotSame(first, rig);
        Assert.False(first.Character);
        Engine.Frames(2);
        // The new player starts with the after-death values: health 2 of max 3, 5 bullets, 2 lives
        // and score 0.
        Assert.Equal((2, 3, 5, 2, 0, false), (rig.Health.Health, rig.Health.MaxHealth, rig.Bullets.normalBullets, rig.Progress.GetLives(), rig.Progress.GetScore(), rig.Health.isDead));
    }

    [Fact]
    public void TheDeadMenuRespawnsThePlayerOnAnyKey()
    {
        rig = Build();
        GameObject menuObject = new GameObject("DeadMenu", typeof(Animator));
        DeadMenu menu = menuObject.AddComponent<DeadMenu>();
        (menu.Name, menu.Beschreibung, menu.Leben) = (Add<TextMeshPro>("Name"), Add<TextMeshPro>("Text"), Add<TextMeshPro>("Lives"));
        (menu.CameraPos, menu.healthManager, menu.inActiveTimer) = (rig.MainCamera.transform, rig.Health, rig.Timer);
        (menu.animator, menu.camera2DFollow) = (menuObject.GetComponent<Animator>(), rig.Follow);
        rig.Health.deadMenu = menu;
        Engine.Frames(10);
        Assert.False(menuObject.activeSelf);

        // Damage 3 kills the player from full health.
        Hit(3f);
        Vector3 camera = rig.MainCamera.transform.position;
        rig.Health.ShowDeadMenu();
        // Clearing the follow target lets the test see respawn set it back to the character.
        rig.Follow.target = null;
        Engine.Frames(5);
        Assert.Equal((true, true), (menuObject.activeSelf, menu.animator.IsTriggered("DeadAnim")));
        // The menu is placed at the camera's x and y with z set to 0.
        Assert.Equal(new Vector3(camera.x, camera.y, 0f), menuObject.transform.position);

        Input.SetKey(KeyCode.Space, true);
        Engine.Frame();
        Input.SetKey(KeyCode.Space, false);
        // Space stands in for any key: the menu hides, shows "Lifes : 2", and the player returns
        // with health 1, not dead, with the action timer ready.
        Assert.Equal((false, "Lifes : 2", 1, false, true), (menuObject.activeSelf, menu.Leben.text, rig.Health.Health, rig.Health.isDead, rig.Timer.readyForAction));
        Assert.Same(rig.Character.transform, rig.Follow.target);
    }
}
