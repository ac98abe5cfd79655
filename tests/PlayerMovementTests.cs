/*
 * Exercises the player's movement through simulated input on the stepped engine: running and
 * facing, jumping and landing, crouching, grabbing and climbing ledges and steps, knockback from
 * hits and the gravity switch in BetterJump. Level geometry comes from Block, and the player
 * starts at x = 0 on a floor. Waits for a state go through frame loops with an upper bound, so a
 * stuck state ends in a failed assertion instead of a hang.
 */
using UnityEngine;
using Xunit;
using static PlayerRig;

public class PlayerMovementTests : GameTest
{
    PlayerRig rig;

    void Level()
    {
        rig = Build();
        Engine.Frames(10);
    }

    void UntilGrounded()
    {
        // Up to 1000 frames for m_Grounded, then ten more so landing effects settle.
        for (int i = 0; i < 1000 && !rig.Body.m_Grounded; i++) Engine.Frame();
        Engine.Frames(10);
    }

    void UntilClimbed()
    {
        // A gravity scale of 0.3 marks the end of a climb, since grabbing sets it to 0 and the
        // ledge test sees 0.3 after letting go.
        for (int i = 0; i < 300 && rig.Rb.gravityScale != 0.3f; i++) Engine.Frame();
    }

    [Fact]
    public void RunBothWaysFacingTheWayAndJumpFromTheFloorAndLand()
    {
        Level();
        // The shadow is parented to the character, so its SpriteRenderer follows the grounded
        // state.
        GameObject shadow = new GameObject("Shadow", typeof(SpriteRenderer), typeof(EnableWhenGrounded));
        shadow.transform.SetParent(rig.Character.transform, false);
        Engine.Frames(2);
        Assert.True(rig.Body.m_Grounded);
        float start = rig.Position.x;

        Hold(1f);
        Engine.Seconds(0.5f);
        // Half a second of running right covers more than two units.
        Assert.True(rig.Position.x > start + 2f);
        // Facing right: local scale x is 1 and the animator's Speed is 1.
        Assert.Equal((true, 1f, 1f), (rig.Body.M_FacingRight(), rig.Character.transform.localScale.x, rig.Anim.GetFloat("Speed")));

        Hold(-1f);
        Engine.Seconds(1f);
        Assert.True(rig.Position.x < start);
        // Running left flips the character, so scale x becomes −1.
        Assert.Equal((false, -1f), (rig.Body.M_FacingRight(), rig.Character.transform.localScale.x));

        Hold(0f);
        Engine.Frames(5);
        float floorY = rig.Position.y;
        Press(Jump);
        Engine.Seconds(0.5f);
        // Half a second into the jump the player is off the ground, Ground is false and the shadow
        // is hidden.
        Assert.Equal((false, false, false), (rig.Body.m_Grounded, rig.Anim.GetBool("Ground"), shadow.GetComponent<SpriteRenderer>().enabled));
        Assert.True(rig.Position.y > floorY + 1f);

        for (int i = 0; i < 1000 && !rig.Body.m_Grounded; i++) Engine.Frame();
        // On the landing frame Landing is triggered and the timer blocks actions; ten frames later
        // actions are ready and the shadow is back.
        Assert.Equal((true, false), (rig.Anim.IsTriggered("Landing"), rig.Timer.readyForAction));
        Engine.Frames(10);
        Assert.Equal((true, true), (rig.Timer.readyForAction, shadow.GetComponent<SpriteRenderer>().enabled));
        Assert.Equal(floorY, rig.Position.y, 2);
        Assert.DoesNotContain(Debug.messages, m => m.type == LogType.Error || m.type == LogType.Exception);
    }

    [Fact]
    public void AJumpOpensNoCoyoteWindowWhenTwoPhysicsStepsRunInAFrame()
    {
        Level();
        // Doubling the frame time gives two physics steps per frame; for five frames the jump must
        // keep rising with ghostJump off.
        Engine.frameTime = 0.04f;
        try
        {
            Press(Jump);
            for (int i = 0; i < 5; i++)
            {
                Engine.Frame();
                Assert.Equal((true, false), (rig.Rb.velocity.y > 0f, rig.Body.ghostJump));
            }
        }
        finally { Engine.frameTime = 0.02f; }
    }

    [Fact]
    public void CrouchStopsTheRunAndStaysDownUnderALowCeiling()
    {
        Level();
        // Down is held alone for a frame before right is added, and the crouch keeps the player at
        // x = 0.
        Hold(0f, -1f);
        Engine.Frame();
        Hold(1f, -1f);
        Engine.Seconds(0.5f);
        Assert.Equal((true, true), (rig.Control.m_Crouch, rig.Anim.GetBool("Crouch")));
        Assert.Equal(0f, rig.Position.x, 2);

        // The ceiling at y = 2.2 covers the crouching player, so releasing down clears m_Crouch
        // while the animator stays in Crouch and running still does not move the player.
        Block("LowCeiling", new Vector2(0f, 2.2f), new Vector2(4f, 0.4f));
        Hold(0f, 0f);
        Engine.Frames(5);
        Assert.Equal((false, true), (rig.Control.m_Crouch, rig.Anim.GetBool("Crouch")));
        Hold(1f, 0f);
        Engine.Seconds(0.3f);
        Assert.Equal(0f, rig.Position.x, 2);
    }

    [Fact]
    public void GrabAHighLedgeAndClimbUpOrLetGo()
    {
        Level();
        // The wall spans x 1 to 3 and y 0 to 2.5, which is high enough to hang from.
        Block("Wall", new Vector2(2f, 1.25f), new Vector2(2f, 2.5f));
        Hold(1f);
        for (int i = 0; i < 200 && !rig.Control.GetHighEdge(); i++) Engine.Frame();
        // Grabbing zeroes gravity, forbids attacks and holds the player at (0.75, 1).
        Assert.Equal((true, 0f, true), (rig.Control.GetHighEdge(), rig.Rb.gravityScale, rig.Shoot.ForbidAttack));
        Assert.True(Vector3.Distance(rig.Position, new Vector3(0.75f, 1f, 0f)) < 0.01f);

        // Up is held for 0.6 s, and the player is still hanging after 0.2 s of it.
        Hold(0f, 1f);
        Engine.Seconds(0.2f);
        Assert.True(rig.Control.GetHighEdge());
        Engine.Seconds(0.4f);
        Hold(0f, 0f);
        UntilClimbed();
        Assert.Equal((false, false), (rig.Control.GetHighEdge(), rig.Shoot.ForbidAttack));
        // The climb ends on top at about (1.35, 3.5) and the player stays there.
        Assert.True(Vector3.Distance(rig.Position, new Vector3(1.35f, 3.5f, 0f)) < 0.1f);
        Engine.Seconds(1f);
        Assert.InRange(rig.Position.y, 3.4f, 3.6f);

        Hold(-1f);
        Engine.Seconds(0.6f);
        UntilGrounded();
        Hold(0f);
        Assert.True(rig.Position.x < 0.7f);
        Hold(1f);
        for (int i = 0; i < 200 && !rig.Control.GetHighEdge(); i++) Engine.Frame();
        // After a second grab, a single frame of left lets go and gravity returns to 0.3.
        Hold(-1f);
        Engine.Frame();
        Assert.Equal((false, 0.3f), (rig.Control.GetHighEdge(), rig.Rb.gravityScale));
    }

    [Fact]
    public void ClimbAStepWithUpHeld()
    {
        Level();
        // The step's left face is at x = 2 and its top at y = 1, so running right stops at about
        // (1.7, 1).
        Block("Step", new Vector2(3f, 0.5f), new Vector2(2f, 1f));
        Hold(1f);
        Engine.Seconds(1f);
        Assert.True(Vector3.Distance(rig.Position, new Vector3(1.7f, 1f, 0f)) < 0.01f);

        Hold(1f, 1f);
        Engine.Frame();
        // Up together with right triggers ClimbSmEdge, and the player ends at about (2.3, 2).
        Assert.True(rig.Anim.IsTriggered("ClimbSmEdge"));
        UntilClimbed();
        Assert.True(Vector3.Distance(rig.Position, new Vector3(2.3f, 2f, 0f)) < 0.1f);
        Hold(0f);
        Engine.Seconds(1f);
        Assert.InRange(rig.Position.y, 1.9f, 2.1f);
    }

    [Fact]
    public void AHitKnocksThePlayerAwayFromItsSourceOncePerInvincibleTime()
    {
        Level();
        rig.Progress.SetCombo(4);
        // A source at x = 5, right of the player, gives velocity (−10, 35), health 2, combo reset
        // from 4 to 1, GetDamage triggered and actions blocked.
        rig.Character.SendMessage("ApplyDamage", new Vector3(5f, 1f, 1f));
        Assert.Equal(new Vector2(-10f, 35f), rig.Rb.velocity);
        Assert.Equal((2, 1, true, false), (rig.Health.Health, rig.Progress.GetCombo(), rig.Anim.IsTriggered("GetDamage"), rig.Timer.readyForAction));

        rig.Rb.velocity = Vector2.zero;
        // A second hit inside the invincible time causes neither knockback nor damage.
        rig.Character.SendMessage("ApplyDamage", new Vector3(-5f, 1f, 1f));
        Assert.Equal((Vector2.zero, 2), (rig.Rb.velocity, rig.Health.Health));

        Engine.Seconds(1.1f);
        // A source at the player's own x knocks the player right, with x velocity 10.
        rig.Character.SendMessage("ApplyDamage", new Vector3(rig.Position.x, 1f, 1f));
        Assert.Equal((10f, 1), (rig.Rb.velocity.x, rig.Health.Health));
    }

    [Fact]
    public void BetterJumpFallsFasterThanItRises()
    {
        Level();
        rig.Character.AddComponent<BetterJump>();
        Press(Jump);
        Engine.Frames(3);
        // Gravity stays at 1 while rising; one frame after the vertical velocity turns negative it
        // is 2.5.
        Assert.Equal((true, 1f), (rig.Rb.velocity.y > 0f, rig.Rb.gravityScale));
        for (int i = 0; i < 500 && rig.Rb.velocity.y >= 0f; i++) Engine.Frame();
        Engine.Frame();
        Assert.Equal(2.5f, rig.Rb.gravityScale);
    }
}
