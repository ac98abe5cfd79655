using UnityEngine;
using Xunit;

public class PlayerMovementTests : GameTest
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

    void UntilGrounded()
    {
        for (int i = 0; i < 1000 && !rig.Body.m_Grounded; i++) Engine.Frame();
        Engine.Frames(10);
    }

    void UntilClimbed()
    {
        for (int i = 0; i < 300 && rig.Rb.gravityScale != 0.3f; i++) Engine.Frame();
    }

    [Fact]
    public void RunBothWaysFacingTheWayAndJumpFromTheFloorAndLand()
    {
        Level();
        GameObject shadow = new GameObject("Shadow", typeof(SpriteRenderer), typeof(EnableWhenGrounded));
        shadow.transform.SetParent(rig.Character.transform, false);
        Engine.Frames(2);
        Assert.True(rig.Body.m_Grounded);
        float start = rig.Position.x;

        PlayerRig.Hold(1f);
        Engine.Seconds(0.5f);
        Assert.True(rig.Position.x > start + 2f);
        Assert.True(rig.Body.M_FacingRight());
        Assert.Equal(1f, rig.Character.transform.localScale.x);
        Assert.Equal(1f, rig.Anim.GetFloat("Speed"));

        PlayerRig.Hold(-1f);
        Engine.Seconds(1f);
        Assert.True(rig.Position.x < start);
        Assert.False(rig.Body.M_FacingRight());
        Assert.Equal(-1f, rig.Character.transform.localScale.x);

        PlayerRig.Hold(0f);
        Engine.Frames(5);
        float floorY = rig.Position.y;
        Press(PlayerRig.Jump);
        Engine.Seconds(0.5f);
        Assert.False(rig.Body.m_Grounded);
        Assert.False(rig.Anim.GetBool("Ground"));
        Assert.False(shadow.GetComponent<SpriteRenderer>().enabled);
        Assert.True(rig.Position.y > floorY + 1f);

        for (int i = 0; i < 1000 && !rig.Body.m_Grounded; i++) Engine.Frame();
        Assert.True(rig.Anim.IsTriggered("Landing"));
        Assert.False(rig.Timer.readyForAction);
        Engine.Frames(10);
        Assert.True(rig.Timer.readyForAction);
        Assert.True(shadow.GetComponent<SpriteRenderer>().enabled);
        Assert.Equal(floorY, rig.Position.y, 2);
        Assert.DoesNotContain(Debug.messages, m => m.type == LogType.Error || m.type == LogType.Exception);
    }

    [Fact]
    public void CrouchStopsTheRunAndStaysDownUnderALowCeiling()
    {
        Level();
        PlayerRig.Hold(0f, -1f);
        Engine.Frame();
        PlayerRig.Hold(1f, -1f);
        Engine.Seconds(0.5f);
        Assert.True(rig.Control.m_Crouch);
        Assert.True(rig.Anim.GetBool("Crouch"));
        Assert.Equal(0f, rig.Position.x, 2);

        PlayerRig.Block("LowCeiling", new Vector2(0f, 2.2f), new Vector2(4f, 0.4f));
        PlayerRig.Hold(0f, 0f);
        Engine.Frames(5);
        Assert.False(rig.Control.m_Crouch);
        Assert.True(rig.Anim.GetBool("Crouch"));
        PlayerRig.Hold(1f, 0f);
        Engine.Seconds(0.3f);
        Assert.Equal(0f, rig.Position.x, 2);
    }

    [Fact]
    public void GrabAHighLedgeAndClimbUpOrLetGo()
    {
        Level();
        PlayerRig.Block("Wall", new Vector2(2f, 1.25f), new Vector2(2f, 2.5f));
        PlayerRig.Hold(1f);
        for (int i = 0; i < 200 && !rig.Control.GetHighEdge(); i++) Engine.Frame();
        Assert.True(rig.Control.GetHighEdge());
        Assert.Equal(0.75f, rig.Position.x, 2);
        Assert.Equal(1f, rig.Position.y, 2);
        Assert.Equal(0f, rig.Rb.gravityScale);
        Assert.True(rig.Shoot.ForbidAttack);

        PlayerRig.Hold(0f, 1f);
        Engine.Seconds(0.2f);
        Assert.True(rig.Control.GetHighEdge());
        Engine.Seconds(0.4f);
        PlayerRig.Hold(0f, 0f);
        UntilClimbed();
        Assert.False(rig.Control.GetHighEdge());
        Assert.True(Vector3.Distance(rig.Position, new Vector3(1.35f, 3.5f, 0f)) < 0.1f);
        Assert.False(rig.Shoot.ForbidAttack);

        PlayerRig.Hold(-1f);
        Engine.Seconds(0.6f);
        UntilGrounded();
        PlayerRig.Hold(0f);
        Assert.True(rig.Position.x < 0.7f);
        PlayerRig.Hold(1f);
        for (int i = 0; i < 200 && !rig.Control.GetHighEdge(); i++) Engine.Frame();
        PlayerRig.Hold(-1f);
        Engine.Frame();
        Assert.False(rig.Control.GetHighEdge());
        Assert.Equal(0.3f, rig.Rb.gravityScale);
    }

    [Fact]
    public void ClimbAStepWithUpHeld()
    {
        Level();
        PlayerRig.Block("Step", new Vector2(3f, 0.5f), new Vector2(2f, 1f));
        PlayerRig.Hold(1f);
        Engine.Seconds(1f);
        Assert.Equal(1.7f, rig.Position.x, 2);
        Assert.Equal(1f, rig.Position.y, 2);

        PlayerRig.Hold(1f, 1f);
        Engine.Frame();
        Assert.True(rig.Anim.IsTriggered("ClimbSmEdge"));
        UntilClimbed();
        Assert.True(Vector3.Distance(rig.Position, new Vector3(2.3f, 2f, 0f)) < 0.1f);
    }

    [Fact]
    public void AHitKnocksThePlayerAwayFromItsSourceOncePerInvincibleTime()
    {
        Level();
        rig.Progress.SetCombo(4);
        rig.Character.SendMessage("ApplyDamage", new Vector3(5f, 1f, 1f));
        Assert.Equal(new Vector2(-10f, 35f), rig.Rb.velocity);
        Assert.Equal(2, rig.Health.Health);
        Assert.Equal(1, rig.Progress.GetCombo());
        Assert.True(rig.Anim.IsTriggered("GetDamage"));
        Assert.False(rig.Timer.readyForAction);

        rig.Rb.velocity = Vector2.zero;
        rig.Character.SendMessage("ApplyDamage", new Vector3(-5f, 1f, 1f));
        Assert.Equal(Vector2.zero, rig.Rb.velocity);
        Assert.Equal(2, rig.Health.Health);

        UntilGrounded();
        Engine.Seconds(1f);
        rig.Character.SendMessage("ApplyDamage", new Vector3(rig.Position.x, 1f, 1f));
        Assert.Equal(new Vector2(10f, 35f), rig.Rb.velocity);
        Assert.Equal(1, rig.Health.Health);
    }

    [Fact]
    public void BetterJumpFallsFasterThanItRises()
    {
        Level();
        BetterJump better = rig.Character.AddComponent<BetterJump>();
        Press(PlayerRig.Jump);
        Engine.Frames(3);
        Assert.True(rig.Rb.velocity.y > 0f);
        Assert.Equal(1f, rig.Rb.gravityScale);
        for (int i = 0; i < 500 && rig.Rb.velocity.y >= 0f; i++) Engine.Frame();
        Engine.Frame();
        Assert.Equal(2.5f, rig.Rb.gravityScale);
    }
}
