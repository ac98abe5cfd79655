/*
 * Covers the player's musket: aiming, firing after the powder delay, bullet flight and hits,
 * reloading, the empty-musket message, aim angles from the stick and the mouse, armor deflection,
 * the shoot-bug helper and timed special muskets from PowerUpMusket pickups. AimAndFire and Reload
 * wrap the input sequence of holding aim, pressing attack, waiting and releasing. Flying counts
 * the Bullet objects that exist at that moment, so each assertion about shots reads the live
 * scene.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRig;

public class PlayerMusketTests : GameTest
{
    PlayerRig rig;

    /// <summary>Holds aim, pulls the trigger and lets the 0.2 s powder delay pass.</summary>
    void AimAndFire()
    {
        Input.SetButton(Aim, true);
        Engine.Frames(2);
        Press(Attack);
        Engine.Seconds(0.25f);
        Input.SetButton(Aim, false);
    }

    /// <summary>
    /// Attack while aiming with the musket unloaded starts a reload; the first test shows one still
    /// running at 0.5 s and done by 1.1 s, so 1.2 s covers it.
    /// </summary>
    void Reload()
    {
        Input.SetButton(Aim, true);
        Engine.Frame();
        Press(Attack);
        Engine.Seconds(1.2f);
        Input.SetButton(Aim, false);
        Engine.Frames(2);
    }

    /// <summary>
    /// Destroyed bullets are not returned, so a bullet that hits something drops out of the list.
    /// </summary>
    static Bullet[] Flying() => Object.FindObjectsOfType<Bullet>();

    [Fact]
    public void AimFireOneBulletLessTheBulletHitsAnEnemyThenReloadAndFireLeft()
    {
        rig = Build();
        SimpleAnimation flash = rig.Shoot.SmallPowderExplosion;
        flash.sprites = new[] { new Sprite { name = "Flash0" }, new Sprite { name = "Flash1" } };
        flash.PlayAlways = true;
        LivingThing right = Enemy("Right", new Vector2(6f, 1f)), left = Enemy("Left", new Vector2(-6f, 1f));
        Engine.Frames(10);
        // Even with PlayAlways set, the flash does not play before a shot.
        Assert.False(flash.Play);

        AimAndFire();
        // One shot takes bullets from 3 to 2, unloads the musket, plays the gunshot and leaves the
        // flash on its second sprite.
        Assert.Equal(2, rig.Bullets.normalBullets);
        Assert.False(rig.Bullets.isLoaded);
        Assert.True(rig.Shoot.GunInHand);
        Assert.Contains(rig.Musket.gunShotSound, rig.Character.GetComponent<AudioSource>().played);
        Assert.Equal("Flash1", flash.GetComponent<SpriteRenderer>().sprite.name);
        Bullet bullet = Assert.Single(Flying());
        Assert.True(bullet.GunPosSet);
        Assert.True(bullet.GetComponent<Rigidbody2D>().velocity.x > 19f);
        Engine.Seconds(0.3f);
        // The bullet fired right hits the enemy at x = 6, taking it down to 2 health, and is
        // destroyed.
        Assert.Equal(2, right.Health);
        Assert.Empty(Flying());

        Engine.Seconds(0.5f);
        Input.SetButton(Aim, true);
        Engine.Frames(2);
        Assert.True(rig.Anim.GetBool("GunInHand"));
        Press(Attack);
        // The reload shows its text, which counts down and reads "5" after 0.5 s.
        Assert.True(rig.Shoot.isReloading && rig.Shoot.ReloadText.enabled);
        Engine.Seconds(0.5f);
        Assert.Equal("5", rig.Shoot.ReloadText.text);
        Engine.Seconds(0.6f);
        Assert.False(rig.Shoot.isReloading || rig.Shoot.ReloadText.enabled);
        Assert.True(rig.Bullets.isLoaded);

        Input.SetButton(Aim, false);
        // Two frames of running left turn the character; aiming then mirrors the gun to scale (−1,
        // −1, 1) at 180°.
        Hold(-1f);
        Engine.Frames(2);
        Hold(0f);
        Input.SetButton(Aim, true);
        Engine.Frames(2);
        Assert.Equal(new Vector3(-1f, -1f, 1f), rig.Gun.transform.localScale);
        Assert.Equal(180f, rig.Gun.transform.eulerAngles.z, 1);
        AimAndFire();
        Assert.True(Assert.Single(Flying()).GetComponent<Rigidbody2D>().velocity.x < -19f);
        Engine.Seconds(0.4f);
        Assert.Equal(2, left.Health);
        // The second shot, fired left, hits the left enemy and uses the second bullet, leaving 1.
        Assert.Equal(1, rig.Bullets.normalBullets);
    }

    [Fact]
    public void AHitWhileInvincibleDuringThePowderDelayFiresOneShotAndFreesTheAttack()
    {
        rig = Build();
        Engine.Frames(10);
        // This first hit starts invincibility, which is still running when the shot is fired 0.5 s
        // later.
        rig.Character.SendMessage("ApplyDamage", new Vector3(rig.Position.x + 1f, 1f, 1f));
        Engine.Seconds(0.5f);
        Input.SetButton(Aim, true);
        Engine.Frames(2);
        Press(Attack);
        rig.Character.SendMessage("ApplyDamage", new Vector3(rig.Position.x + 1f, 1f, 1f));
        Engine.Seconds(0.3f);
        // The hit during the powder delay costs no health; exactly one bullet is spent and fired,
        // and attacks are allowed again.
        Assert.Equal((2, 2, false), (rig.Health.Health, rig.Bullets.normalBullets, rig.Shoot.ForbidAttack));
        Assert.Single(Flying());
    }

    [Fact]
    public void ABulletDeflectedByArmorKeepsEightyPercentOfItsSpeed()
    {
        rig = Build();
        GameObject armor = new GameObject("Armor", typeof(BoxCollider2D)) { tag = "Enemy_Armor" };
        armor.transform.position = new Vector3(6f, 1.5f, 0f);
        Engine.Frames(10);
        AimAndFire();
        Rigidbody2D shot = Assert.Single(Flying()).GetComponent<Rigidbody2D>();
        float speed = shot.velocity.magnitude;
        // A deflected bullet has gravity switched on; the loop waits up to 50 frames for that.
        for (int i = 0; i < 50 && shot.gravityScale == 0f; i++) Engine.Frame();
        Assert.Equal(1f, shot.gravityScale);
        // After deflection the speed is 0.8 of the muzzle speed.
        Assert.Equal(0.8f * speed, shot.velocity.magnitude, 2);
    }

    [Fact]
    public void TheGunFollowsTheStickOrTheMouseWithinFortyDegrees()
    {
        rig = Build();
        Engine.Frames(10);
        ArmForShooting arm = rig.Character.GetComponentInChildren<ArmForShooting>();
        (arm.Arm_Mid, arm.Arm_VeryDown) = (new Sprite { name = "Mid" }, new Sprite { name = "VeryDown" });
        Input.SetButton(Aim, true);
        Hold(0f, 1f);
        Engine.Frames(3);
        // Stick straight up puts the crosshair at (3, 2.1) from the player, the gun at 29.7° and
        // the arm on VeryDown.
        Assert.Equal(rig.Position + new Vector3(3f, 2.1f, 0f), rig.CrossHair.transform.position);
        Assert.Equal(29.7f, rig.Gun.transform.eulerAngles.z, 0);
        Assert.Equal("VeryDown", arm.GetComponent<SpriteRenderer>().sprite.name);
        Hold(0f, 0.1f);
        Engine.Frames(2);
        // A slight upward tilt of 0.1 switches the arm to Mid.
        Assert.Equal("Mid", arm.GetComponent<SpriteRenderer>().sprite.name);

        // The right mouse button switches to mouse aiming; a pointer at 40% of the width on the
        // top edge turns the player left, and 140° is 40° above the leftward horizontal.
        Input.SetMouseButton(1, true);
        Input.mousePosition = new Vector3(0.4f * Screen.width, Screen.height, 0f);
        Engine.Frames(3);
        Assert.False(rig.Body.M_FacingRight());
        Assert.Equal(140f, rig.Gun.transform.eulerAngles.z, 1);
    }

    [Fact]
    public void AnEmptyMusketFiresNoBulletAndThenSaysNoAmmo()
    {
        rig = Build();
        Engine.Frames(10);
        rig.Bullets.normalBullets = 0;
        AimAndFire();
        // With no bullets nothing is fired and the count stays at 0.
        Assert.Empty(Flying());
        Assert.Equal(0, rig.Bullets.normalBullets);

        Engine.Seconds(0.5f);
        Input.SetButton(Aim, true);
        Engine.Frame();
        Press(Attack);
        // Attack while aiming with no ammo shows "No ammo" for about two seconds and does not
        // start a reload.
        Assert.Equal("No ammo", rig.MessageText.text);
        Assert.True(rig.MessageText.enabled);
        Assert.False(rig.Shoot.isReloading);
        Engine.Seconds(2.1f);
        Assert.False(rig.MessageText.enabled);
    }

    [Fact]
    public void TheShootBugAidKeepsThreeBulletsAndTheSpawnMirrorFollowsTheFacing()
    {
        rig = Build();
        Test_ShootBug bug = rig.Character.AddComponent<Test_ShootBug>();
        (bug.Gun, bug.BulletSpawn) = (rig.Gun, rig.Musket.Bulletspawn.gameObject);
        GameObject spawn = new GameObject("Spawn");
        spawn.transform.localPosition = new Vector3(0.5f, 0.2f, 0f);
        spawn.AddComponent<BugFix_BulletSpawnMirror>().platformerCharacter2D = rig.Body;
        Engine.Frames(10);
        AimAndFire();
        // Test_ShootBug leaves the count at 3 after a shot and logs the BulletSpawn line, while
        // the reload still starts.
        Assert.Equal(3, rig.Bullets.normalBullets);
        Assert.Contains(Debug.messages, m => m.message.StartsWith("(Global)BulletSpawn:"));
        Engine.Seconds(0.5f);
        Press(Attack);
        Assert.True(rig.Shoot.isReloading);

        // Each Flip mirrors the spawn's local x: 0.5 becomes −0.5 and then goes back.
        rig.Body.Flip();
        Engine.Frame();
        Assert.Equal(new Vector3(-0.5f, 0.2f, 0f), spawn.transform.localPosition);
        rig.Body.Flip();
        Engine.Frame();
        Assert.Equal(new Vector3(0.5f, 0.2f, 0f), spawn.transform.localPosition);
    }

    [Fact]
    public void ASpecialMusketFiresItsPatternShowsItsTimeRunsOutAndIsThrownAway()
    {
        rig = Build();
        BossHealthBar bar = new GameObject("MusketTime", typeof(BossHealthBar), typeof(MusketTimeDisplay)).GetComponent<BossHealthBar>();
        bar.maxHP = 100;
        SpriteRenderer picture = bar.GetComponent<MusketTimeDisplay>().spriteRenderer = new GameObject("Picture").AddComponent<SpriteRenderer>();
        Gun spray = NewGun("Spray", time: 60, limited: true, spray: true);
        Gun line = NewGun("Line", time: 400, limited: true, line: true, lineElements: 3);
        // The pickup at x = 2 is reached by running right.
        PowerUpMusket first = Pickup<PowerUpMusket>(2f);
        first.gun = spray;
        Engine.Seconds(0.2f);
        // The standard timer of 200 fills the bar to 50, so bar HP is the timer divided by 4.
        Assert.Equal(200, rig.Progress.GetMusketTimer());
        Assert.Equal(50, bar.HP);

        Hold(1f);
        for (int i = 0; i < 100 && first; i++) Engine.Frame();
        Hold(0f);
        // The spray gun replaces the standard gun in both the Muskets slot and guns[0], and its
        // time becomes limited.
        Assert.Same(spray, rig.Muskets.gun);
        Assert.Same(spray, rig.Musket.guns[0]);
        Assert.True(rig.Progress.MusketTimeIsLimited);
        Assert.Equal("New Musket!", rig.MessageText.text);
        Assert.Same(spray.ImageOfGun, picture.sprite);
        // Its 60 units of time have started running down by this point.
        Assert.InRange(rig.Progress.GetMusketTimer(), 50, 60);
        Assert.Equal(rig.Progress.GetMusketTimer() / 4, bar.HP);

        AimAndFire();
        // Three spray bullets at −20°, 0° and 20°; angles above 180° are folded to negative before
        // rounding, and the volley costs one bullet.
        Assert.Equal(new[] { -20f, 0f, 20f }, Flying().Select(b => Mathf.Round(b.transform.eulerAngles.z > 180f ? b.transform.eulerAngles.z - 360f : b.transform.eulerAngles.z)).OrderBy(a => a));
        Assert.Equal(2, rig.Bullets.normalBullets);

        // When the time runs out the standard gun returns, and the spray is thrown away upward as
        // ThrownMusket(Clone) showing its image.
        for (int i = 0; i < 300 && rig.Muskets.gun == spray; i++) Engine.Frame();
        Assert.Same(rig.StandardGun, rig.Muskets.gun);
        Assert.Same(rig.StandardGun, rig.Musket.guns[0]);
        Assert.False(rig.Progress.MusketTimeIsLimited);
        SpriteRenderer thrown = Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.name == "ThrownMusket(Clone)");
        Assert.Same(spray.ImageOfGun, thrown.sprite);
        Assert.True(thrown.GetComponent<Rigidbody2D>().velocity.y > 0f);
        Engine.Seconds(1f);
        // A second later the timer is back to 200 and the picture shows the standard gun.
        Assert.Equal(200, rig.Progress.GetMusketTimer());
        Assert.Same(rig.StandardGun.ImageOfGun, picture.sprite);

        Pickup<PowerUpMusket>(rig.Position.x + 0.5f).gun = line;
        Engine.Seconds(0.5f);
        Assert.Same(line, rig.Muskets.gun);
        // The line gun arrives unloaded, so it needs a reload, and leftover bullets are cleared so
        // that Flying counts only the next volley.
        Reload();
        Flying().ToList().ForEach(b => Object.Destroy(b.gameObject));
        AimAndFire();
        // The line pattern fires its three bullets one unit apart along x.
        float[] xs = Flying().Select(b => b.transform.position.x).OrderBy(x => x).ToArray();
        Assert.Equal(3, xs.Length);
        Assert.Equal(1f, xs[1] - xs[0], 1);
        Assert.Equal(1f, xs[2] - xs[1], 1);
    }
}
