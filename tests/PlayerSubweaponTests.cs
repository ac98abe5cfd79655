/*
 * Builds a grenade subweapon from prefabs made at runtime and hands it to the player through a
 * pickup. It then follows the grenades through throws, explosion damage, ammo use and the HUD icon
 * and counter. The HUD object UI_Subweapon is found by name, and its sprite renderer and child
 * text show the current subweapon and ammo. A second test checks that touching another subweapon
 * pickup swaps it with the one held. Both tests walk the rig right across pickups placed at fixed
 * x positions.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static PlayerRig;

public class PlayerSubweaponTests : GameTest
{
    /// <summary>
    /// Each call makes new explosion and grenade prefabs and a new symbol sprite, so two calls give
    /// subweapons that Assert.Same can tell apart. The grenade goes off after 0.5 s, and its blast,
    /// a trigger of radius 1.5 dealing 2, turns off after another 0.5 s.
    /// </summary>
    static Subweapon Grenades(int ammo)
    {
        GameObject blast = new GameObject("Explosion", typeof(CircleCollider2D));
        blast.GetComponent<CircleCollider2D>().radius = 1.5f;
        blast.GetComponent<CircleCollider2D>().isTrigger = true;
        blast.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Explosion explosion = blast.AddComponent<Explosion>();
        explosion.damage = 2;
        explosion.deactivatedInSeconds = 0.5f;
        GameObject grenade = new GameObject("Grenade", typeof(SpriteRenderer), typeof(Rigidbody2D));
        Granate granate = grenade.AddComponent<Granate>();
        granate.explosion = Engine.Prefab(blast);
        granate.TimeToExplode = 0.5f;

        Subweapon sub = ScriptableObject.CreateInstance<Subweapon>();
        sub.SubWeaponSymbol = new Sprite { name = "GrenadeSymbol" };
        sub.ProjectileOfAttack = Engine.Prefab(grenade).GetComponent<Rigidbody2D>();
        sub.bulletSpeed = 10f;
        sub.subWeaponAnim = SubWeaponAnim.Axe;
        sub.Ammo = ammo;
        sub.AttackClip = new AudioClip { name = "Throw" };
        return sub;
    }

    [Fact]
    public void ThePickupHandsOverGrenadesThatTheSecondaryAttackThrowsUntilTheAmmoIsGone()
    {
        PlayerRig rig = Build();
        Subweapon grenades = Grenades(2);
        Subweapon_PowerUp power = Pickup<Subweapon_PowerUp>(2f);
        GameObject pickup = power.gameObject;
        power.subweaponType = grenades;
        power.text = new GameObject("AmmoText").AddComponent<TextMeshPro>();
        LivingThing enemy = Enemy("Enemy", new Vector2(7.5f, 1f), health: 5);
        Engine.Frames(10);
        Assert.False(GameObject.Find("UI_Subweapon").GetComponent<SpriteRenderer>().enabled);
        Assert.Equal("2", power.text.text);

        Hold(1f);
        // Runs until the pickup object is destroyed, for at most 100 frames.
        for (int i = 0; i < 100 && pickup; i++) Engine.Frame();
        Hold(0f);
        Engine.Frames(10);
        Assert.Equal("New subweapon", rig.MessageText.text);
        Assert.Same(grenades, rig.Subweapons.GetCurrentSubWeapon());
        Assert.Equal(2, rig.Subweapons.GetCurrentAmmo());
        SpriteRenderer icon = GameObject.Find("UI_Subweapon").GetComponent<SpriteRenderer>();
        TextMeshPro count = icon.GetComponentInChildren<TextMeshPro>();
        Assert.Same(grenades.SubWeaponSymbol, icon.sprite);
        Assert.Equal("2", count.text);

        // One frame of secondary attack throws one grenade to the right at bulletSpeed, 10 units a
        // second, and spends one ammo.
        Input.SetButton(SecondaryAttack, true);
        Engine.Frame();
        Input.SetButton(SecondaryAttack, false);
        Assert.Equal(1, rig.Subweapons.GetCurrentAmmo());
        Assert.Equal("1", count.text);
        Assert.True(rig.Anim.IsTriggered("ExtraType_Throw"));
        Assert.Contains(grenades.AttackClip, rig.Character.GetComponent<AudioSource>().played);
        Granate thrown = Object.FindObjectOfType<Granate>();
        Assert.Equal(new Vector2(10f, 0f), thrown.GetComponent<Rigidbody2D>().velocity);
        // 0.6 s passes the 0.5 s fuse, so the grenade is gone and exactly one explosion exists.
        // The next 0.6 s passes the blast's 0.5 s lifetime.
        Engine.Seconds(0.6f);
        Assert.False(thrown);
        Assert.Single(Object.FindObjectsOfType<Explosion>());
        Assert.Equal(4, enemy.Health);
        Engine.Seconds(0.6f);
        Assert.Empty(Object.FindObjectsOfType<Explosion>());

        // The first press spends the last grenade. The second press comes 0.2 s later with ammo at
        // 0 and throws nothing, while the first grenade, about 0.4 s old, has not exploded yet, so
        // one Granate remains. At 0 ammo the counter is blanked and the icon hidden.
        for (int i = 0; i < 2; i++)
        {
            Input.SetButton(SecondaryAttack, true);
            Engine.Frame();
            Input.SetButton(SecondaryAttack, false);
            Engine.Seconds(0.2f);
        }
        Assert.Equal(0, rig.Subweapons.GetCurrentAmmo());
        Assert.Equal(("", false), (count.text, icon.enabled));
        Assert.Single(Object.FindObjectsOfType<Granate>());
    }
    [Fact]
    public void ASecondPickupExchangesItsSubweaponForThePlayersAndStays()
    {
        PlayerRig rig = Build();
        // Two separate instances with 2 and 3 ammo, placed at x 2 and 5; walking to x 6 crosses
        // both.
        Subweapon first = Grenades(2), second = Grenades(3);
        Subweapon_PowerUp[] pickups = { Pickup<Subweapon_PowerUp>(2f), Pickup<Subweapon_PowerUp>(5f) };
        (pickups[0].subweaponType, pickups[1].subweaponType) = (first, second);
        foreach (Subweapon_PowerUp p in pickups) p.text = new GameObject("AmmoText").AddComponent<TextMeshPro>();
        Engine.Frames(10);

        Hold(1f);
        for (int i = 0; i < 200 && rig.Position.x < 6f; i++) Engine.Frame();
        Hold(0f);
        Engine.Frames(10);
        // The first pickup is consumed. Touching the second while holding a subweapon trades them:
        // the player gets its 3 grenades, and the pickup stays, now carrying the first subweapon
        // with that one's ammo text and symbol.
        Assert.False(pickups[0]);
        Assert.Equal((second, 3), (rig.Subweapons.GetCurrentSubWeapon(), rig.Subweapons.GetCurrentAmmo()));
        Assert.True(pickups[1]);
        Assert.Equal((first, "2"), (pickups[1].subweaponType, pickups[1].text.text));
        Assert.Same(first.SubWeaponSymbol, pickups[1].GetComponent<SpriteRenderer>().sprite);
    }
}
