using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandardAssets._2D;
using Xunit;

public class EnemyTests : GameTest
{
    protected static GameObject Go(string name, float x = 0, float y = 0, string tag = "Untagged", params Type[] c)
    {
        GameObject g = new GameObject(name, c) { tag = tag };
        g.transform.position = new Vector3(x, y, 0);
        return g;
    }
    protected static GameObject Child(Component parent, string name, float x = 0, float y = 0, params Type[] c)
    {
        GameObject g = Go(name, 0, 0, "Untagged", c);
        g.transform.SetParent(parent.transform);
        g.transform.localPosition = new Vector3(x, y, 0);
        return g;
    }
    /// <summary>The player rig in its level (player at 0,1 on a floor with its top at y 0, the camera at his height) and the shared sounds.</summary>
    protected static PlayerRig Rig()
    {
        Go("Sounds", 0, 0, "Untagged", typeof(AudioSource), typeof(CentralSoundEffects));
        PlayerRig rig = PlayerRig.Build();
        rig.Follow.keepYPos = true;
        return rig;
    }
    protected static BoxCollider2D Box(GameObject g, float w, float h, bool trigger = false)
    {
        BoxCollider2D b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.isTrigger = trigger;
        return b;
    }
    /// <summary>A walking enemy as its prefab is built: body, blood, animator, feet checks, contact box, a sensor ahead and the links set.</summary>
    protected static T Foe<T>(string name, float x, float y = 1, params Type[] extra) where T : Component
    {
        GameObject g = Go(name, x, y, "Enemy", new[] { typeof(SpriteRenderer), typeof(Animator), typeof(ParticleSystem), typeof(TextMesh), typeof(AudioSource), typeof(Rigidbody2D) }.Concat(extra).ToArray());
        g.layer = 9;
        Box(g, 0.8f, 2f);
        Child(g.transform, "GroundCheck", 0, -1);
        Child(g.transform, "CeilingCheck", 0, 1);
        Child(g.transform, "AttackOnContact");
        PlatformerCharacter2D body = g.AddComponent<PlatformerCharacter2D>();
        Set(body, "m_WhatIsGround", (LayerMask)(1 << PlayerRig.GroundLayer));
        g.AddComponent<Enemy_FindPlayer>().platformerCharacter2D = body;
        Box(Child(g.transform, "Sensor", 1f), 1f, 1.6f, true).gameObject.AddComponent<SensorBox>();
        return Wire(g.AddComponent<T>());
    }
    /// <summary>Links the component's empty fields to the parts of its object, as the prefab does.</summary>
    protected static T Wire<T>(T c) where T : Component
    {
        foreach (FieldInfo f in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => (f.GetValue(c) as UnityEngine.Object) == null))
            if (f.FieldType == typeof(GameObject) && f.Name.ToLower() == "attackplayeroncontact") f.SetValue(c, c.transform.Find("AttackOnContact").gameObject);
            else if (typeof(Component).IsAssignableFrom(f.FieldType) && f.FieldType != typeof(Transform) && f.FieldType != typeof(Rigidbody2D))
                f.SetValue(c, c.GetComponentsInChildren<Component>(true).FirstOrDefault(f.FieldType.IsInstanceOfType));
        return c;
    }
    protected static SwordSlash Sword(Component c)
    {
        GameObject blade = Child(c, "Sword", 1, 0);
        Box(blade, 1.5f, 1.5f, true);
        SwordSlash s = blade.AddComponent<SwordSlash>();
        s.Damage = 1;
        return s;
    }
    protected static Flesh Gore(Component c)
    {
        Flesh f = c.GetComponent<Flesh>() ?? c.gameObject.AddComponent<Flesh>();
        f.FleshElement = f.FinalElement = Shot("Chunk");
        f.ObjectsAfterDeath = new Rigidbody2D[0];
        return f;
    }
    /// <summary>An enemy shot as the prefab is: a small trigger that flies straight and hurts the player.</summary>
    protected static Rigidbody2D EnemyShot(string name = "Ball")
    {
        Rigidbody2D r = Shot(name, typeof(CircleCollider2D), typeof(Bullet));
        r.gravityScale = 0;
        r.GetComponent<CircleCollider2D>().radius = 0.1f;
        r.GetComponent<CircleCollider2D>().isTrigger = true;
        r.GetComponent<Bullet>().IgnoreEnemy = true;
        return r;
    }
    protected static Rigidbody2D Shot(string name = "Shot", params Type[] c) =>
        Engine.Prefab(Go(name, 0, 0, "Untagged", new[] { typeof(Rigidbody2D) }.Concat(c).ToArray())).GetComponent<Rigidbody2D>();
    protected static Rigidbody2D[] Clones(string name) =>
        UnityEngine.Object.FindObjectsOfType<Rigidbody2D>().Where(r => r.name == name + "(Clone)").ToArray();
    protected static Animator Anim(Component c) => c.GetComponent<Animator>();
    protected static void Set(object o, string field, object v) => PlayerRig.Set(o, field, v);
    protected static void Hit(Component c, float damage, float x = 0) => c.SendMessage("ApplyDamage", new Vector3(x, 0, damage));
    protected static void Until(Func<bool> done, float seconds = 10)
    {
        for (int i = 0; i < seconds / 0.02f && !done(); i++) Engine.Frame();
    }

    [Fact]
    public void AKilledEnemyScoresThenItsBodyBurstsScoresTimesTheComboAndCountsAFleshKill()
    {
        GameProgress progress = Rig().Progress;
        BreathAndDie enemy = Go("Ghoul", 2, 0, "Enemy", typeof(SpriteRenderer)).AddComponent<BreathAndDie>();
        Flesh flesh = enemy.gameObject.AddComponent<Flesh>();
        flesh.Score = 100; flesh.AmountOfExplosionTillFinal = 2; flesh.ObjectsAfterDeath = new Rigidbody2D[0];
        flesh.FleshElement = Shot("Chunk"); flesh.FinalElement = Shot("Bone"); flesh.CentralExplosion = Shot("Spray");
        SprayBlood spray = flesh.CentralExplosion.gameObject.AddComponent<SprayBlood>();
        Set(spray, "projectile", Shot("Drop")); Set(spray, "Anzahl", 3f); Set(spray, "Time", 0.1f); Set(spray, "Speed", 2f);
        flesh.TriggerCreateWhenDestroyed = Go("Grave", 2, 0).AddComponent<CreateWhenDestroyed>();
        flesh.TriggerCreateWhenDestroyed.ObjectToCreate = Shot("Ghost");
        enemy.Health = 3; enemy.flesh = flesh; enemy.DestroyBodyAfterKill = true;
        enemy.toCreateWhenDead = enemy.toDestroyWhenDead = new GameObject[0];
        Engine.Frame();

        Hit(enemy, 2);
        Assert.Equal(1, enemy.Health);
        Assert.Equal(0, progress.GetScore());
        Hit(enemy, 2);
        Assert.True(enemy.GetIsDead());
        Assert.Equal("Flesh", enemy.tag);
        Assert.Equal(100, progress.GetScore());
        Engine.Seconds(2f);

        Assert.True(enemy == null);
        Assert.Equal(18, Clones("Chunk").Length);
        Assert.Equal(16, Clones("Bone").Length);
        Assert.Single(Clones("Ghost"));
        Assert.Equal(3, Clones("Drop").Length);
        Assert.Empty(Clones("Spray"));
        Assert.Equal(200, progress.GetScore());
        Assert.Equal(2, progress.GetCombo());
        Assert.Equal(1, PlayerPrefs.GetInt("FleshKills"));
    }

    [Fact]
    public void ADeadCreatureIgnoresHitsShutsItsPartsAndTakesItsSlavesThenAwakesAfterTenSeconds()
    {
        Rig();
        BreathAndDie e = Go("Bat", 3, 2, "Enemy", typeof(SpriteRenderer), typeof(Animator), typeof(AudioSource), typeof(BulletMaker), typeof(BulletPattern), typeof(Scream)).AddComponent<BreathAndDie>();
        Child(e, "AttackOnContact");
        GameObject wing = Go("Wing");
        HaveMaster slave = Go("Minion").AddComponent<HaveMaster>();
        slave.breathAndDie = Wire(e);
        e.scream.audioSource = e.audioSource;
        e.scream.screams = new[] { new AudioClip { name = "Shriek" } };
        e.Health = 2; e.HealthAfterAwaken = 5; e.AutoAwaken = true;
        e.toCreateWhenDead = new[] { Shot("Soul").gameObject };
        e.toDestroyWhenDead = new[] { wing };
        Engine.Frame();

        Hit(e, 3);
        Engine.Frame();
        Assert.True(e.GetIsDead());
        Assert.True(e.animator.GetBool("isDead"));
        Assert.False(e.attackPlayerOnContact.activeSelf || e.audioSource.enabled);
        Assert.Equal("Shriek", e.audioSource.played.Single().name);
        Assert.Null(e.GetComponent<BulletPattern>());
        Assert.Single(Clones("Soul"));
        Assert.True(wing == null && slave == null);
        Hit(e, 3);
        Assert.Equal(-1, e.Health);
        Engine.Seconds(9.5f);
        Assert.True(e.GetIsDead());
        Engine.Seconds(0.6f);
        Assert.False(e.GetIsDead());
        Assert.Equal(5, e.Health);
        Assert.True(e.attackPlayerOnContact.activeSelf && e.audioSource.enabled);
        Assert.False(e.animator.GetBool("isDead"));
    }

    [Fact]
    public void ALivingThingLosesOnePerHitThenFadesExplodesAndGoesAndAHitMasterShutsItsSpawnerDown()
    {
        Rig();
        LivingThing skull = Go("Skull", 3, 2, "Enemy", typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(SpriteFadeOut)).AddComponent<LivingThing>();
        GameObject eye = Child(skull, "Eye");
        skull.Health = 2; skull.Explosion = Shot("Boom");
        LivingThing_Master master = Go("Master", 4, 2, "Enemy", typeof(SpriteRenderer)).AddComponent<LivingThing_Master>();
        master.Health = 3;
        EnemySpawn spawner = master.enemySpawn = Go("Spawner", 5, 2, "Untagged", typeof(SpriteRenderer)).AddComponent<EnemySpawn>();
        spawner.HaveAMaster = true; spawner.Max_Enemies = 2; spawner.Enemy = Shot("Imp");
        spawner.myOptions = EnemySpawn.Options.Spawnpoints; spawner.spawnPoints = new[] { spawner.transform };
        Engine.Frame();
        spawner.CreateEnemy();
        Engine.Seconds(2.1f);
        Rigidbody2D imp = Clones("Imp").Single();
        Assert.True(skull.isActivated);

        Hit(skull, 5);
        Assert.Equal(1, skull.Health);
        Hit(skull, 5);
        Engine.Frame();
        Assert.False(skull.isActivated || skull.GetComponent<BoxCollider2D>().enabled || eye.activeSelf);
        Assert.True(skull.GetComponent<SpriteFadeOut>().DoFadeOut);
        Assert.Single(Clones("Boom"));
        Engine.Frame();
        Assert.True(skull == null);

        Hit(master, 5);
        Assert.Equal(2, master.Health);
        Assert.False(imp.gameObject.activeSelf || spawner.gameObject.activeSelf);
    }

    Enemy_Zombie Zombie(float x)
    {
        Enemy_Zombie z = Foe<Enemy_Zombie>("Zombie", x, 1, typeof(Flesh));
        z.Speed_Min = z.Speed_Max = 0.2f; z.Health = 2; z.telegraphTime = 0.3f; z.attackTime = 0.2f; z.getHitTime = 0.5f; z.Pushback = 5; z.StartMirrored = true;
        z.swordSlash = Sword(z);
        z.GetComponent<Flesh>().Score = 100;
        return z;
    }

    [Fact]
    public void AZombieWalksUpAndSlashesThePlayerIsKnockedBackByAHitAndInHardModeRisesAgain()
    {
        PlayerPrefs.SetInt("Mode", 1);
        PlayerRig rig = Rig();
        Enemy_Zombie z = Zombie(4);
        Until(() => rig.Health.Health < 3, 5);
        Assert.Equal(2, rig.Health.Health);
        Assert.True(z.transform.position.x < 3.5f);

        Hit(z, 1, -5);
        Engine.Frame();
        Assert.Equal("GetHit", z.textMesh.text);
        Assert.True(z.GetComponent<Rigidbody2D>().velocity.x > 0);
        Hit(z, 1);
        Assert.Equal("Flesh", z.tag);
        Assert.Equal(21, z.gameObject.layer);
        Assert.Equal(300, rig.Progress.GetScore());
        Until(() => z.CompareTag("Enemy"), 5);
        Assert.Equal(9, z.gameObject.layer);
        Assert.False(z.GetComponent<Animator>().GetBool("Death"));
    }

    [Fact]
    public void ABurningZombieSetsTheNextAlightDiesAndTheOtherBurnsToDeath()
    {
        Rig();
        Enemy_Zombie a = Zombie(3), b = Zombie(6);
        Engine.Frame();
        a.SendMessage("ApplyFireDamage");
        Until(() => a.CompareTag("Flesh"), 2);
        Assert.Equal("Dead", b.textMesh.text);
        Assert.True(b.GetComponent<Animator>().IsTriggered("Burn"));
        Assert.Equal("Enemy", b.tag);
        Until(() => b.CompareTag("Flesh"), 3.5f);
        Assert.Equal("Flesh", b.tag);
    }

    [Fact]
    public void AKnightSlashesThePlayerKneelsWhenBeatenRisesArmouredAndBurstsWhenItsParasiteDies()
    {
        PlayerRig rig = Rig();
        Enemy_Knight k = Foe<Enemy_Knight>("Knight", 3, 1, typeof(Flesh));
        k.Speed_Min = k.Speed_Max = 0.2f; k.Health = 2; k.telegraphTime = 0.3f; k.attackTime = 0.3f; k.respawnAfterDeath = 2;
        k.LeftPosition = Go("Left", 1.5f).transform; k.RightPosition = Go("Right", 4).transform;
        k.swordSlash = Sword(k);
        k.parasite = Child(k, "Parasite", 0, 1.5f, typeof(SpriteRenderer)).AddComponent<LivingThing>();
        k.parasite.Health = 1;
        k.parasite.flesh = Gore(k);
        k.parasite.flesh.scriptedActivation = true;
        Until(() => rig.Health.Health < 3, 6);
        Assert.Equal(2, rig.Health.Health);

        Hit(k, 5);
        Assert.Equal(1, k.Health);
        Hit(k, 5);
        Hit(k, 5);
        Engine.Frame();
        Assert.Equal(0, k.Health);
        Assert.Equal("Flesh", k.tag);
        Assert.True(k.parasite.gameObject.activeSelf);
        Engine.Seconds(2.1f);
        Assert.Equal("Enemy_Armor", k.tag);
        Assert.Equal(2, k.Health);
        Assert.False(k.parasite.gameObject.activeSelf);

        Hit(k, 1);
        Hit(k, 1);
        Engine.Frame();
        Hit(k.parasite, 1);
        Until(() => k == null, 3);
        Assert.True(k == null);
    }

    [Fact]
    public void AnAssassinShootsThePlayerHeFacesAndHopsWhenKilled()
    {
        PlayerRig rig = Rig();
        Enemy_Assassin a = Foe<Enemy_Assassin>("Assassin", -1.6f, 1, typeof(Flesh), typeof(Scream));
        a.GetComponent<Rigidbody2D>().mass = 5;
        a.telegraphTime = 0.2f; a.attackTime = 0.2f; a.Health = 1; a.projectile = EnemyShot();
        a.GetComponent<Flesh>().Score = 50;
        a.GetComponent<Scream>().screams = new AudioClip[1];
        Until(() => rig.Health.Health < 3, 3);
        Assert.Equal(2, rig.Health.Health);

        Hit(a, 1);
        Engine.Frames(5);
        Assert.Equal("Flesh", a.tag);
        Assert.Equal(50, rig.Progress.GetScore());
        Assert.True(a.transform.position.y > 1.2f);
    }

    [Fact]
    public void APikemanMarchesOnThePlayerLowersHisPikeAndBurstsWhenKilled()
    {
        Rig();
        Enemy_Pikinier p = Foe<Enemy_Pikinier>("Pikeman", 5, 1, typeof(Flesh), typeof(Scream));
        p.AI = "Aggro"; p.Health = 2; p.PikeDownTime = 1;
        p.findPlayer.FlipTowardsPlayer = true;
        p.GetComponent<Scream>().screams = new AudioClip[1];
        Gore(p);
        Until(() => p.animator.GetBool("PikeDown"), 3);
        Assert.True(p.transform.position.x < 2);
        Hit(p, 5);
        Assert.NotNull(p);
        Hit(p, 5);
        Assert.True(p.animator.IsTriggered("Die"));
        Until(() => p == null, 3);
        Assert.True(p == null);
    }

    [Fact]
    public void AHammerSmashSendsAChainOfExplosionsAlongTheGroundThatHurtsThePlayer()
    {
        PlayerRig rig = Rig();
        Enemy_Hammer h = Foe<Enemy_Hammer>("Hammer", 4, 1, typeof(Enemy_ShootAtPlayer));
        h.GetComponent<Enemy_ShootAtPlayer>().NoAutoFire = true;
        h.findPlayer.FlipTowardsPlayer = true;
        h.standTime = h.telegraphTime = h.attackTime = 0.2f; h.Health = 2; h.Explosion = 4;
        h.AttackOnContact = h.transform.Find("AttackOnContact").gameObject;
        h.spawnExplosion = Child(h, "Spot", 1, -0.5f).transform;
        GameObject chain = Go("Chain", 0, 0, "Untagged", typeof(Animator), typeof(AudioSource), typeof(ParticleSystem));
        Box(chain, 1.5f, 1f, true);
        AttackPlayerByContact blast = chain.AddComponent<AttackPlayerByContact>();
        blast.Damage = 1; blast._AttackPlayer = true;
        h.chainExplosion = Wire(chain.AddComponent<ChainExplosion>());
        h.chainExplosion.Time = 0.2f;
        Engine.Frames(2);
        Assert.False(chain.activeSelf);
        Until(() => chain.activeSelf, 3);
        Assert.Equal(3f, chain.transform.position.x, 3);
        Assert.Equal(2f, h.AttackOnContact.transform.localScale.x);
        Until(() => !chain.activeSelf, 2);
        Assert.Equal(-1f, chain.transform.position.x, 3);
        Assert.Equal(2, rig.Health.Health);

        Hit(h, 1);
        Assert.Equal(0.5f, rig.MainCamera.GetComponent<CameraShake>().shakeDuration);
        Hit(h, 1);
        Assert.Equal("Flesh", h.tag);
        Assert.False(h.GetComponent<Enemy_ShootAtPlayer>().enabled || h.AttackOnContact.activeSelf);
    }

    [Fact]
    public void AWolfTurnsAtAWallLeapsAtThePlayerTurnsOnEachHitAndDiesWithNoHealthLeft()
    {
        Rig();
        PlayerRig.Block("Wall", new Vector2(6.5f, 1), new Vector2(1, 2));
        Enemy_Wolf w = Foe<Enemy_Wolf>("Wolf", 4, 1, typeof(SimpleAnimation));
        w.speed = 0.3f; w.sprite_Death = new Sprite { name = "Dead" };
        w.simpleAnimation.sprites = new Sprite[0];
        Until(() => !w.GetComponent<PlatformerCharacter2D>().M_FacingRight(), 2);
        Assert.True(w.transform.position.x > 4);
        Until(() => w.transform.position.y > 1.5f, 3);
        Assert.True(w.transform.position.x < 2.5f);

        Hit(w, 1);
        Assert.True(w.GetComponent<PlatformerCharacter2D>().M_FacingRight());
        Assert.Equal("Dead", w.GetComponent<SpriteRenderer>().sprite.name);
        Assert.False(w.attackPlayerOnContact.activeSelf);
    }

    [Fact]
    public void ARiderDiesOnTheFirstHitAndBurstsAndTheShieldManThenRaisesHisHands()
    {
        Rig();
        Enemy_Rider r = Wire(Go("Rider", 3, 1, "Enemy", typeof(Rigidbody2D), typeof(Animator), typeof(ParticleSystem), typeof(Flesh)).AddComponent<Enemy_Rider>());
        r.rigidBody = r.GetComponent<Rigidbody2D>();
        Gore(r);
        Animator shieldMan = Go("ShieldMan", 5, 1, "Enemy", typeof(Animator)).GetComponent<Animator>();
        r.gameObject.AddComponent<ShieldManHandsUp>().animator = shieldMan;
        Engine.Frame();
        Hit(r, 1);
        Assert.True(r.GetComponent<Animator>().IsTriggered("Die") && r.particleSystem.isPlaying);
        Until(() => r == null, 3);
        Assert.True(r == null);
        Assert.True(shieldMan.IsTriggered("Enarmed"));
    }

    [Fact]
    public void ACorpseCartStopsForThePlayerAndTheCorpseItThrowsHurtsHimThenLiesStill()
    {
        PlayerRig rig = Rig();
        Leichenkarrer cart = Go("Cart", -3, 1, "Enemy", typeof(SpriteRenderer), typeof(Animator)).AddComponent<Leichenkarrer>();
        cart.speed = 2;
        cart.RightEnd = Go("RightEnd", 5, 1).transform;
        cart.LeftEnd = Go("LeftEnd", -5, 1).transform;
        cart.ThrowStartPos = Child(cart, "Throw", 0.5f).transform;
        cart.sensorBox = Box(Child(cart, "Sensor", 1), 1, 1.6f, true).gameObject.AddComponent<SensorBox>();
        Leiche corpse = cart.leiche = Go("Corpse", -8, 1).AddComponent<Leiche>();
        corpse.col2D = Box(corpse.gameObject, 1, 1, true);
        corpse.gameObject.AddComponent<Rigidbody2D>().gravityScale = 8;
        corpse.GroundCheck = Child(corpse, "Feet", 0, -0.5f).transform;
        corpse.GroundcheckRadius = 0.2f;
        Set(corpse, "m_WhatIsGround", (LayerMask)(1 << PlayerRig.GroundLayer));
        Until(() => cart.GetComponent<Animator>().IsTriggered("Attack"), 2);
        float stop = cart.transform.position.x;
        Engine.Frames(10);
        Assert.Equal(stop, cart.transform.position.x);

        cart.ThrowCorpse();
        Until(() => !corpse.col2D.enabled, 3);
        Assert.Equal(2, rig.Health.Health);
        Assert.DoesNotContain(Debug.messages, m => m.type == LogType.Error);
        Assert.False(corpse.GetComponent<Rigidbody2D>().simulated);
        Engine.Seconds(4);
        Assert.True(cart.transform.position.x > stop);
        Hit(cart, 1);
        Assert.Equal("Flesh", cart.tag);
    }

    [Fact]
    public void AKeeperThrustsAtThePlayerUntilABlightedHeartReachesHimThenLetsThemPass()
    {
        Rig();
        Enemy_Keeper k = Go("Keeper", 1.2f, 1, "Enemy_HeartEater", typeof(Animator)).AddComponent<Enemy_Keeper>();
        k.Hindernis = Box(k.gameObject, 1, 2);
        k.HitBoxOfLance = Box(Child(k, "Lance", -1), 1, 0.5f, true);
        k.sensorBox = Box(Child(k, "Sensor", -1), 1, 1.6f, true).gameObject.AddComponent<SensorBox>();
        k.KrankesHerzAufSpieß = Child(k, "HeartOnLance", -1);
        k.animator = k.GetComponent<Animator>();
        GameObject heart = Go("Heart", 1.2f, -1, "Untagged", typeof(KrankesHerz));
        Box(heart, 0.5f, 0.5f, true);
        heart.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        Engine.Frame();
        Assert.True(k.animator.IsTriggered("Attack"));
        Until(() => heart == null, 2);
        Assert.True(k.KrankesHerzAufSpieß.activeSelf && k.animator.GetBool("LetThemPass"));
        Assert.False(k.Hindernis.enabled || k.HitBoxOfLance.enabled);
    }

    Enemy_Musketeer Musketeer(float x)
    {
        Enemy_Musketeer m = Foe<Enemy_Musketeer>("Musketeer", x, 1, typeof(Flesh), typeof(Scream));
        GameObject gun = Child(m, "Gun", 0.3f, 0.3f, typeof(SpriteRenderer), typeof(RotateToPosition));
        m.flipBasedOnCharacterOrientation = gun.AddComponent<FlipBasedOnCharacterOrientation>();
        m.flipBasedOnCharacterOrientation.platformerCharacter2D = m.GetComponent<PlatformerCharacter2D>();
        m.Gun = gun.AddComponent<ShootBullet>();
        m.Gun.guns = new[] { PlayerRig.NewGun("Musket") };
        m.Gun.guns[0].ProjectileOfGun = EnemyShot();
        m.Gun.InfiniteAmmo = true;
        m.Gun.Bulletspawn = Child(gun.transform, "Spawn", 0.5f).transform;
        m.GetComponent<Scream>().screams = new AudioClip[1];
        m.Health = 5; m.AimTime = 0.2f; m.ReloadTime = 0.5f; m.DistanceToPlayerForActivation = 5;
        return m;
    }

    [Fact]
    public void AMusketeerAimsShootsThePlayerAndReloadsAndEachHitCostsHimMorale()
    {
        PlayerRig rig = Rig();
        Enemy_Musketeer m = Musketeer(3);
        Until(() => Anim(m).IsTriggered("Aim"), 3);
        m.Gun.gameObject.SetActive(true);
        Until(() => rig.Health.Health < 3, 2);
        Assert.Equal(2, rig.Health.Health);
        Until(() => Anim(m).IsTriggered("Reload"), 2);
        Assert.True(Anim(m).IsTriggered("Reload"));
        Hit(m, 1);
        Assert.Equal(20, m.Moral);
        Assert.False(m.Gun.gameObject.activeSelf);
    }

    [Fact]
    public void AMusketeerWithBrokenMoraleSurrendersToThePlayerUpClose()
    {
        Rig();
        Enemy_Musketeer m = Musketeer(3);
        Engine.Frame();
        for (int i = 0; i < 3; i++) Hit(m, 1);
        PlayerRig.Hold(1);
        Until(() => Anim(m).IsTriggered("Surrender"), 3);
        Assert.False(m.attackPlayerOnContact.activeSelf);
        Assert.Equal(2, m.Health);
    }

    [Fact]
    public void AMusketeerSquadSwapsFiringAndLoadingSpotsAndTheSurvivorSurrenders()
    {
        Rig();
        Physics2D.IgnoreLayerCollision(9, 9);
        MusketeerSquad squad = Go("Squad", 5, 1).AddComponent<MusketeerSquad>();
        squad.TimeToChangePos = 2;
        squad.Pos_Left = Go("GunSpot", 3, 1).transform;
        squad.Pos_Right = Go("LoadSpot", 7, 1).transform;
        Enemy_Musketeer a = squad.Musketeer_1 = Musketeer(4), b = squad.Musketeer_2 = Musketeer(6);
        squad.findPlayer = a.findPlayer;
        Engine.Seconds(1.5f);
        Assert.Equal(3, a.transform.position.x, 0);
        Assert.Equal(7, b.transform.position.x, 0);
        Engine.Seconds(2);
        Assert.Equal(7, a.transform.position.x, 0);
        Assert.Equal(3, b.transform.position.x, 0);
        a.Health = 0;
        Engine.Seconds(2);
        Assert.Equal(1, b.Health);
        Assert.True(Anim(b).IsTriggered("Surrender"));
    }
}
