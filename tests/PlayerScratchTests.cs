using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class PlayerScratchTests : GameTest
{
    readonly ITestOutputHelper o;
    public PlayerScratchTests(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Dbg()
    {
        PlayerRig rig = PlayerRig.Build();
        Engine.Frames(10);
        Input.SetButton(PlayerRig.Jump, true); Engine.Frame(); Input.SetButton(PlayerRig.Jump, false);
        for (int i = 0; i < 400; i++) { Engine.Frame(); if (i % 10 == 0 || rig.Body.m_Grounded) o.WriteLine(i + " y=" + rig.Position.y + " vy=" + rig.Rb.velocity.y + " g=" + rig.Body.m_Grounded + " land=" + rig.Anim.IsTriggered("Landing") + " ready=" + rig.Timer.readyForAction + " gs=" + rig.Rb.gravityScale); if (rig.Body.m_Grounded && i > 20) break; }
        PlayerRig.Block("Step", new Vector2(3f, 0.5f), new Vector2(2f, 1f));
        PlayerRig.Hold(1f); Engine.Seconds(1f);
        PlayerRig.Hold(1f, 1f);
        for (int i = 0; i < 40; i++) { Engine.Frame(); o.WriteLine(i + " pos=" + rig.Position + " ready=" + rig.Timer.readyForAction + " gs=" + rig.Rb.gravityScale+ " clim=" + rig.Anim.IsTriggered("ClimbSmEdge")); }
    }
}
