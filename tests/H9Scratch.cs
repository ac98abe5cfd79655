using System;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class H9Scratch : GameTest
{
    readonly ITestOutputHelper o;
    public H9Scratch(ITestOutputHelper o) { this.o = o; }
    [Fact]
    public void Dbg()
    {
        PlayerRig rig = EnemyTests_.R();
        Leichenkarrer cart = new GameObject("Cart", typeof(SpriteRenderer), typeof(Animator)).AddComponent<Leichenkarrer>(); cart.tag="Enemy"; cart.transform.position = new Vector3(-3,1,0);
        cart.speed = 2;
        cart.RightEnd = new GameObject("RightEnd").transform; cart.RightEnd.position = new Vector3(5,1,0);
        cart.LeftEnd = new GameObject("LeftEnd").transform; cart.LeftEnd.position = new Vector3(-5,1,0);
        var t = new GameObject("Throw"); t.transform.SetParent(cart.transform); t.transform.localPosition = new Vector3(0.5f,1,0); cart.ThrowStartPos = t.transform;
        var sn = new GameObject("Sensor"); sn.transform.SetParent(cart.transform); sn.transform.localPosition = new Vector3(1,0,0); var bc = sn.AddComponent<BoxCollider2D>(); bc.size = new Vector2(1,1.6f); bc.isTrigger = true; cart.sensorBox = sn.AddComponent<SensorBox>();
        Leiche corpse = cart.leiche = new GameObject("Corpse").AddComponent<Leiche>(); corpse.transform.position = new Vector3(-8,1,0);
        corpse.col2D = corpse.gameObject.AddComponent<BoxCollider2D>(); corpse.col2D.isTrigger = true;
        corpse.gameObject.AddComponent<Rigidbody2D>().gravityScale = 4;
        var f = new GameObject("Feet"); f.transform.SetParent(corpse.transform); f.transform.localPosition = new Vector3(0,-0.5f,0); corpse.GroundCheck = f.transform;
        corpse.GroundcheckRadius = 0.2f;
        PlayerRig.Set(corpse, "m_WhatIsGround", (LayerMask)(1 << PlayerRig.GroundLayer));
        for (int i = 0; i < 200 && !cart.GetComponent<Animator>().IsTriggered("Attack"); i++) Engine.Frame();
        o.WriteLine($"cart {cart.transform.position}");
        cart.ThrowCorpse();
        for (int i = 0; i < 60; i++) { Engine.Frame(); o.WriteLine($"{i} {corpse.transform.position} {corpse.col2D.enabled} {corpse.GetComponent<Rigidbody2D>().velocity} hp={rig.Health.Health} p={rig.Position}"); }
        foreach (var m in Debug.messages) o.WriteLine(m.type + " " + m.message);
    }
}
public class EnemyTests_ : EnemyTests {
  public static PlayerRig R() => Rig();
  public static T F<T>(string n, float x, float y, params Type[] e) where T : Component => Foe<T>(n, x, y, e);
  public static Rigidbody2D ES() => EnemyShot(); public static SwordSlash S(Component c) => Sword(c); public static Flesh G(Component c) => Gore(c); public static void H(Component c, float d) => Hit(c, d);
}
