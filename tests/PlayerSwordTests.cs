/*
 * Checks the player's sword in three moves: the five-step ground combo, the crouching slash and
 * the slash that comes with a jump in the air. Each is observed through the blade colliders, the
 * sword's local position, the StateOfSword value on the shooter and the animator, and the player's
 * vertical speed.
 */
using UnityEngine;
using Xunit;
using static PlayerRig;

public class PlayerSwordTests : GameTest
{
    PlayerRig rig;

    /// <summary>
    /// Builds the rig and lets 10 frames settle before any input.
    /// </summary>
    void Level()
    {
        rig = Build();
        Engine.Frames(10);
    }

    [Fact]
    public void SlashesInReachDamageAnEnemyThroughTheFiveStepCombo()
    {
        Level();
        LivingThing enemy = Enemy("Enemy", new Vector2(1.3f, 1f), health: 10);
        BoxCollider2D blade = rig.Sword.GetComponent<BoxCollider2D>();
        Assert.False(blade.enabled);
        // At rest the blade collider is off and the sword is parked at local y 10; a slash brings
        // it to (1, 0, 0).
        Assert.Equal(new Vector3(1f, 10f, 0f), rig.Sword.transform.localPosition);

        // The states run 1, 2, 4, 0 and back to 1. A second press during a slash leaves the state
        // as it is. Each slash is over by 0.4 s and costs the enemy 1 health, so after slash i it
        // has 9 - i.
        int[] states = { 1, 2, 4, 0, 1 };
        for (int i = 0; i < states.Length; i++)
        {
            Press(Attack);
            Assert.True(blade.enabled);
            Assert.Equal(new Vector3(1f, 0f, 0f), rig.Sword.transform.localPosition);
            Assert.Equal(states[i], rig.Shoot.StateOfSword);
            Assert.Equal(states[i], rig.Anim.GetInteger("StateOfSword"));
            Press(Attack);
            Assert.Equal(states[i], rig.Shoot.StateOfSword);
            Engine.Seconds(0.4f);
            Assert.False(blade.enabled);
            Assert.Equal(9 - i, enemy.Health);
        }
    }

    [Fact]
    public void TheKneelingSlashHitsLow()
    {
        Level();
        LivingThing low = Enemy("Crawler", new Vector2(1.2f, 0.3f), health: 2);
        low.GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
        Hold(0f, -1f);
        Engine.Frames(2);
        Assert.True(rig.Control.m_Crouch);
        Press(Attack);
        // Crouched, the sword moves to Attackposition2 and the animator gets 100, while the
        // shooter's combo state stays 0.
        Assert.Equal(rig.Sword.Attackposition2.localPosition, rig.Sword.transform.localPosition);
        Assert.Equal(100, rig.Anim.GetInteger("StateOfSword"));
        Assert.Equal(0, rig.Shoot.StateOfSword);
        Engine.Seconds(0.4f);
        Assert.Equal(1, low.Health);
    }

    [Fact]
    public void OneAirSlashAJumpLaunchesThePlayerUpAndSwingsBothBlades()
    {
        Level();
        Press(Jump);
        Engine.Seconds(0.3f);
        float before = rig.Rb.velocity.y;
        Press(Jump);
        // A jump press in the air halves the upward speed and adds 40, compared at 0 decimal
        // places: a speed of 6 becomes 43. Both the air and the ground blade are switched on.
        Assert.Equal(before / 2f + 40f, rig.Rb.velocity.y, 0);
        Assert.True(rig.SwordAir.GetComponent<BoxCollider2D>().enabled);
        Assert.True(rig.Sword.GetComponent<BoxCollider2D>().enabled);
        Engine.Seconds(0.4f);
        float rising = rig.Rb.velocity.y;
        // A second air press does not launch again, and Attack afterwards leaves the ground blade
        // off.
        Press(Jump);
        Press(Attack);
        Assert.True(rig.Rb.velocity.y < rising);
        Assert.False(rig.Sword.GetComponent<BoxCollider2D>().enabled);
    }
}
