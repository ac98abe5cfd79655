/*
 * Drives a built player rig rightward into pickups placed at fixed x positions, and checks what
 * each one changes: the bullet count, health and its maximum, the saved heart containers and the
 * run's inventory. A last test checks where a placer spawns a power-up. Each test builds the rig,
 * places its pickups and lets 10 frames settle before walking. The pickups are then crossed in
 * order, so later assertions depend on the state left by earlier pickups. A destroyed Unity object
 * converts to false, which is how a consumed pickup is told from one left lying.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static PlayerRig;

public class PlayerPickupTests : GameTest
{
    PlayerRig rig;

    /// <summary>Walks right until the player's centre passes x, then reads the message shown.</summary>
    string WalkTo(float x)
    {
        // The right input stays held after returning, so a later call keeps walking from where
        // this one stopped; the 300-frame cap ends the loop even if x is never reached.
        Hold(1f);
        for (int i = 0; i < 300 && rig.Position.x < x; i++) Engine.Frame();
        return rig.MessageText.text;
    }

    [Fact]
    public void AmmoPickupsAddBulletsUpToTheMaximumWithTheirMessage()
    {
        rig = Build();
        // The pickups hold 1, 3 and 2 bullets at x 2, 4 and 6. The asserts show the player starts
        // with 3 bullets and holds at most 6.
        PowerUpAmmo one = Pickup<PowerUpAmmo>(2f), three = Pickup<PowerUpAmmo>(4f), full = Pickup<PowerUpAmmo>(6f);
        one.Bullets = 1;
        three.Bullets = 3;
        full.Bullets = 2;
        Engine.Frames(10);

        Assert.Equal("+ 1 Ammo", WalkTo(2.5f));
        Assert.Equal(4, rig.Bullets.normalBullets);
        Assert.False(one);
        // Adding 3 to 4 would make 7, so the count stops at 6 and the message says full, yet this
        // pickup is still used up.
        Assert.Equal("Ammo full", WalkTo(4.5f));
        Assert.Equal(6, rig.Bullets.normalBullets);
        Assert.False(three);
        // Cleared so that the next assertion proves the full message is written again, not left
        // over from the last pickup.
        rig.MessageText.text = "";
        Assert.Equal("Ammo full", WalkTo(6.5f));
        Assert.Equal(6, rig.Bullets.normalBullets);
        // Already at 6, this pickup is refused and stays in the scene.
        Assert.True(full);
    }

    [Fact]
    public void HeartsKissesAndHeartContainersHealAndRaiseTheMaximum()
    {
        rig = Build();
        HealthBullet heart = Pickup<HealthBullet>(2f), spare = Pickup<HealthBullet>(4f);
        heart.justHEalth = spare.justHEalth = true;
        ScoreGirl girl = Pickup<ScoreGirl>(6f);
        Flesh flesh = girl.gameObject.AddComponent<Flesh>();
        flesh.ObjectsAfterDeath = new Rigidbody2D[0];
        flesh.FinalElement = Engine.Prefab(new GameObject("Chunk", typeof(Rigidbody2D))).GetComponent<Rigidbody2D>();
        InventoryElement container = Pickup<InventoryElement>(8f);
        container.NameOfElement = "HeartContainer_1";
        container.type = TypeOfInventory.HeartContainer;
        Engine.Frames(10);
        // Set only after the settling frames. The spare heart later reporting full at 3 shows the
        // maximum is 3 at this point.
        rig.Health.Health = 2;

        Assert.Equal("+ 1 Health", WalkTo(2.5f));
        Assert.Equal(3, rig.Health.Health);
        Assert.False(heart);
        Assert.Equal("Health full", WalkTo(4.5f));
        Assert.True(spare);

        Assert.Equal("A kiss! Max health up", WalkTo(6.5f));
        Assert.Equal(4, rig.Health.MaxHealth);
        Assert.Equal(4, rig.Health.Health);
        Assert.Equal(4, PlayerPrefs.GetInt("HeartContainers"));
        Assert.True(rig.Anim.IsTriggered("KissGirl"));
        Assert.False(girl);

        Assert.Equal("Heart container! Max health up", WalkTo(8.5f));
        Assert.Equal(5, rig.Health.MaxHealth);
        Assert.Equal(5, rig.Health.Health);
        Assert.Equal("HeartContainer_1", Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData").Inventory[0]);
        Assert.False(container);

        // A second container with a name already in the run's inventory is removed within two
        // frames, without the player reaching it.
        InventoryElement again = Pickup<InventoryElement>(12f);
        again.NameOfElement = "HeartContainer_1";
        Engine.Frames(2);
        Assert.False(again);
    }

    [Fact]
    public void ThePowerUpsPlacerPutsAPowerUpInTheOpenNearThePlayer()
    {
        rig = Build();
        GameObject placer = new GameObject("PowerUpsPlacer", typeof(Enemy_FindPlayer));
        PowerUpsPlacer powerUps = placer.AddComponent<PowerUpsPlacer>();
        // The trigger sensor gets a kinematic body because Unity reports trigger contacts only
        // when a Rigidbody2D is involved.
        powerUps.Sensor = new GameObject("Sensor", typeof(BoxCollider2D), typeof(SensorBox));
        powerUps.Sensor.GetComponent<BoxCollider2D>().isTrigger = true;
        powerUps.Sensor.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        powerUps.SpawnEffect = Engine.Prefab(new GameObject("SpawnEffect", typeof(Rigidbody2D))).GetComponent<Rigidbody2D>();
        GameObject ammo = new GameObject("AmmoPowerUp", typeof(BoxCollider2D), typeof(PowerUpAmmo));
        ammo.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        powerUps.PowerUps = new[] { Engine.Prefab(ammo).GetComponent<Rigidbody2D>() };
        Engine.Frames(10);

        // P is held for exactly one frame, then 3 s pass for the placer to act.
        Input.SetKey(KeyCode.P, true);
        Engine.Frame();
        Input.SetKey(KeyCode.P, false);
        Engine.Seconds(3f);
        PowerUpAmmo placed = Assert.Single(Object.FindObjectsOfType<PowerUpAmmo>());
        Vector3 offset = placed.transform.position - rig.Position;
        // The power-up must land up to 3.5 units behind the player and 1.5 to 4.5 units above,
        // where the sensor found no wall. Instantiate names copies with (Clone), which is how the
        // single spawn effect is counted.
        Assert.InRange(offset.x, -3.5f, 0f);
        Assert.InRange(offset.y, 1.5f, 4.5f);
        Assert.False(powerUps.Sensor.GetComponent<SensorBox>().WallDetected);
        Assert.Single(Object.FindObjectsOfType<Rigidbody2D>().Where(r => r.name == "SpawnEffect(Clone)"));
    }
}
