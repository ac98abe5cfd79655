using System.Linq;
using UnityEngine;
using Xunit;

public class PlayerMusketTests : GameTest
{
    PlayerRig rig;

    void Level()
    {
        rig = PlayerRig.Build();
        Engine.Frames(10);
    }

    void Press(string button)
    {
        Input.SetButton(button, true);
        Engine.Frame();
        Input.SetButton(button, false);
    }

    /// <summary>Holds aim, pulls the trigger and lets the 0.2 s powder delay pass.</summary>
    void AimAndFire()
    {
        Input.SetButton(PlayerRig.Aim, true);
        Engine.Frames(2);
        Press(PlayerRig.Attack);
        Engine.Seconds(0.25f);
        Input.SetButton(PlayerRig.Aim, false);
    }

    static Bullet[] Flying() => Object.FindObjectsOfType<Bullet>();

    [Fact]
    public void AimFireOneBulletLessTheBulletHitsAnEnemyThenReload()
    {
        Level();
        LivingThing enemy = PlayerRig.Enemy("Enemy", new Vector2(6f, 1f));
        AimAndFire();
        Assert.Equal(2, rig.Bullets.normalBullets);
        Assert.False(rig.Bullets.isLoaded);
        Assert.True(rig.Shoot.GunInHand);
        Assert.Contains(rig.Musket.gunShotSound, rig.Character.GetComponent<AudioSource>().played);
        Bullet bullet = Assert.Single(Flying());
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x > 19f);
        Assert.True(bullet.GunPosSet);
        Engine.Seconds(0.3f);
        Assert.Equal(2, enemy.Health);
        Assert.Empty(Flying());

        Engine.Seconds(0.5f);
        Input.SetButton(PlayerRig.Aim, true);
        Engine.Frames(2);
        Assert.True(rig.Anim.GetBool("GunInHand"));
        Press(PlayerRig.Attack);
        Assert.True(rig.Shoot.isReloading);
        Assert.True(rig.Shoot.ReloadText.enabled);
        Assert.True(rig.Anim.IsTriggered("Reload"));
        Engine.Seconds(0.5f);
        Assert.Equal("5", rig.Shoot.ReloadText.text);
        Engine.Seconds(0.6f);
        Input.SetButton(PlayerRig.Aim, false);
        Assert.False(rig.Shoot.isReloading);
        Assert.True(rig.Bullets.isLoaded);
        Assert.False(rig.Shoot.ReloadText.enabled);
        Assert.Equal(2, rig.Bullets.normalBullets);

        Engine.Frames(2);
        AimAndFire();
        Engine.Seconds(0.3f);
        Assert.Equal(1, enemy.Health);
        Assert.Equal(1, rig.Bullets.normalBullets);
    }

    [Fact]
    public void FacingLeftTheGunTurnsAndShootsLeft()
    {
        Level();
        LivingThing enemy = PlayerRig.Enemy("Enemy", new Vector2(-6f, 1f));
        PlayerRig.Hold(-1f);
        Engine.Frames(2);
        PlayerRig.Hold(0f);
        Input.SetButton(PlayerRig.Aim, true);
        Engine.Frames(2);
        Assert.Equal(new Vector3(-1f, -1f, 1f), rig.Gun.transform.localScale);
        Assert.Equal(180f, rig.Gun.transform.eulerAngles.z, 1);
        AimAndFire();
        Assert.True(Assert.Single(Flying()).GetComponent<Rigidbody2D>().velocity.x < -19f);
        Engine.Seconds(0.4f);
        Assert.Equal(2, enemy.Health);
    }

    [Fact]
    public void TheGunFollowsTheStickOrTheMouseWithinFortyDegrees()
    {
        Level();
        ArmForShooting arm = rig.Character.GetComponentInChildren<ArmForShooting>();
        arm.Arm_Mid = new Sprite { name = "Mid" };
        arm.Arm_VeryDown = new Sprite { name = "VeryDown" };
        Input.SetButton(PlayerRig.Aim, true);
        PlayerRig.Hold(0f, 1f);
        Engine.Frames(3);
        Assert.True(rig.Shoot.GetIsAiming());
        Assert.Equal(rig.Position + new Vector3(3f, 2.1f, 0f), rig.CrossHair.transform.position);
        Assert.Equal(29.7f, rig.Gun.transform.eulerAngles.z, 0);
        Assert.Equal("VeryDown", arm.GetComponent<SpriteRenderer>().sprite.name);

        PlayerRig.Hold(0f, 0.1f);
        Engine.Frames(2);
        Assert.Equal("Mid", arm.GetComponent<SpriteRenderer>().sprite.name);

        Input.SetMouseButton(1, true);
        Input.mousePosition = new Vector3(0.4f * Screen.width, Screen.height, 0f);
        Engine.Frames(3);
        Assert.False(rig.Body.M_FacingRight());
        Assert.Equal(180f - 40f, rig.Gun.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void WithoutBulletsTheMusketSaysNoAmmoAndStaysEmpty()
    {
        Level();
        rig.Bullets.normalBullets = 0;
        AimAndFire();
        Assert.Empty(Flying());
        Assert.Equal(0, rig.Bullets.normalBullets);

        Engine.Seconds(0.5f);
        Input.SetButton(PlayerRig.Aim, true);
        Engine.Frame();
        Press(PlayerRig.Attack);
        Assert.Equal("No ammo", rig.MessageText.text);
        Assert.True(rig.MessageText.enabled);
        Assert.False(rig.Shoot.isReloading);
        Engine.Seconds(2.1f);
        Assert.False(rig.MessageText.enabled);
    }

    [Fact]
    public void ThePowderFlashPlaysOnceOnEveryShot()
    {
        rig = PlayerRig.Build();
        SimpleAnimation flash = rig.Shoot.SmallPowderExplosion;
        flash.sprites = new[] { new Sprite { name = "Flash0" }, new Sprite { name = "Flash1" } };
        flash.animationRate = 0.05f;
        flash.PlayAlways = true;
        Engine.Seconds(0.5f);
        Assert.False(flash.Play);
        Input.SetButton(PlayerRig.Aim, true);
        Engine.Frame();
        Press(PlayerRig.Attack);
        Assert.True(flash.Play);
        Engine.Seconds(0.2f);
        Assert.False(flash.Play);
        Assert.Equal("Flash1", flash.GetComponent<SpriteRenderer>().sprite.name);
    }

    [Fact]
    public void TheShootBugTestKeepsThreeBulletsAndAimsForTheReload()
    {
        Level();
        Test_ShootBug bug = rig.Character.AddComponent<Test_ShootBug>();
        bug.Gun = rig.Gun;
        bug.BulletSpawn = rig.Musket.Bulletspawn.gameObject;
        AimAndFire();
        Engine.Frame();
        Assert.Equal(3, rig.Bullets.normalBullets);
        Assert.Contains(Debug.messages, m => m.message.StartsWith("(Global)BulletSpawn:"));
        Engine.Seconds(0.5f);
        Press(PlayerRig.Attack);
        Assert.True(rig.Shoot.isReloading);
    }

    [Fact]
    public void TheBulletSpawnMirrorKeepsItsOffsetOnTheFacingSide()
    {
        Level();
        GameObject spawn = new GameObject("Spawn");
        spawn.transform.localPosition = new Vector3(0.5f, 0.2f, 0f);
        spawn.AddComponent<BugFix_BulletSpawnMirror>().platformerCharacter2D = rig.Body;
        Engine.Frame();
        rig.Body.Flip();
        Engine.Frame();
        Assert.Equal(new Vector3(-0.5f, 0.2f, 0f), spawn.transform.localPosition);
        rig.Body.Flip();
        Engine.Frame();
        Assert.Equal(new Vector3(0.5f, 0.2f, 0f), spawn.transform.localPosition);
    }

    PowerUpMusket Pickup(Gun gun, float x)
    {
        GameObject g = new GameObject("PowerUpMusket", typeof(SpriteRenderer), typeof(BoxCollider2D));
        g.transform.position = new Vector3(x, 1f, 0f);
        g.GetComponent<BoxCollider2D>().isTrigger = true;
        PowerUpMusket p = g.AddComponent<PowerUpMusket>();
        p.gun = gun;
        return p;
    }

    [Fact]
    public void ASpecialMusketFiresItsPatternShowsItsTimeRunsOutAndIsThrownAway()
    {
        Level();
        GameObject hud = new GameObject("MusketTime", typeof(BossHealthBar), typeof(MusketTimeDisplay));
        hud.GetComponent<BossHealthBar>().maxHP = 100;
        hud.GetComponent<BossHealthBar>().Width = 4f;
        SpriteRenderer picture = hud.GetComponent<MusketTimeDisplay>().spriteRenderer = new GameObject("MusketPicture").AddComponent<SpriteRenderer>();
        Gun spray = PlayerRig.NewGun("Spray", time: 60, limited: true, spray: true);
        Gun line = PlayerRig.NewGun("Line", time: 400, limited: true, line: true, lineElements: 3);
        PowerUpMusket first = Pickup(spray, 2f);
        Engine.Seconds(0.2f);
        Assert.Equal(200, rig.Progress.GetMusketTimer());
        Assert.Equal(50, hud.GetComponent<BossHealthBar>().HP);

        PlayerRig.Hold(1f);
        for (int i = 0; i < 100 && first; i++) Engine.Frame();
        PlayerRig.Hold(0f);
        Assert.Same(spray, rig.Muskets.gun);
        Assert.Same(spray, rig.Musket.guns[0]);
        Assert.True(rig.Progress.MusketTimeIsLimited);
        Assert.Equal("New Musket!", rig.MessageText.text);
        Assert.Same(spray.ImageOfGun, picture.sprite);
        Assert.InRange(rig.Progress.GetMusketTimer(), 50, 59);
        Assert.Equal(rig.Progress.GetMusketTimer() / 4, hud.GetComponent<BossHealthBar>().HP);

        AimAndFire();
        Bullet[] shot = Flying();
        Assert.Equal(3, shot.Length);
        Assert.Equal(new[] { -20f, 0f, 20f }, shot.Select(b => Mathf.Round(b.transform.eulerAngles.z > 180f ? b.transform.eulerAngles.z - 360f : b.transform.eulerAngles.z)).OrderBy(a => a));
        Assert.Equal(2, rig.Bullets.normalBullets);

        for (int i = 0; i < 200 && rig.Muskets.gun == spray; i++) Engine.Frame();
        Assert.Same(rig.StandardGun, rig.Muskets.gun);
        Assert.Same(rig.StandardGun, rig.Musket.guns[0]);
        Assert.False(rig.Progress.MusketTimeIsLimited);
        SpriteRenderer thrown = Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name == "ThrownMusket(Clone)");
        Assert.Same(spray.ImageOfGun, thrown.sprite);
        Assert.True(thrown.GetComponent<Rigidbody2D>().velocity.y > 0f);
        Engine.Seconds(1f);
        Assert.Equal(200, rig.Progress.GetMusketTimer());
        Assert.Same(rig.StandardGun.ImageOfGun, picture.sprite);

        Pickup(line, rig.Position.x + 0.5f);
        Engine.Seconds(0.5f);
        Object.FindObjectsOfType<Bullet>().ToList().ForEach(b => Object.Destroy(b.gameObject));
        Input.SetButton(PlayerRig.Aim, true);
        Engine.Frame();
        Press(PlayerRig.Attack);
        Engine.Seconds(0.25f);
        Input.SetButton(PlayerRig.Aim, false);
        Assert.Same(line, rig.Muskets.gun);
        float[] xs = Flying().Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
        Assert.Equal(3, xs.Length);
        Assert.Equal(1f, xs[1] - xs[0], 1);
        Assert.Equal(1f, xs[2] - xs[1], 1);
    }
}
