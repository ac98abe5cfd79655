/*
 * Checks what the player's counters show on screen: stamina regeneration and its bar, kill scoring
 * with the combo multiplier and its running timer, and the in-game UI and stats texts. Each test
 * builds a rig, adds display components that find their bars by tag or through references set by
 * hand, and runs frames on the stepped engine. It then compares the displays with the rig's
 * counters.
 */
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;
using static PlayerRig;

public class PlayerHudTests : GameTest
{
    PlayerRig rig;

    /// <summary>
    /// Creates count objects named name0, name1 and so on, in index order, so each array lines up
    /// with the UI's slots.
    /// </summary>
    static SpriteRenderer[] Renderers(string name, int count) =>
        Enumerable.Range(0, count).Select(i => new GameObject(name + i).AddComponent<SpriteRenderer>()).ToArray();

    [Fact]
    public void StaminaRegeneratesEachRateUpToFullNeverPastItAndTheBarShowsIt()
    {
        rig = Build();
        (rig.Stamina.FullStamina, rig.Stamina.CurrentStamina, rig.Stamina.RegenerationValue, rig.Stamina.RegenerationRate) = (100, 80, 10, 0.5f);
        BossHealthBar bar = new GameObject("StaminaBar", typeof(BossHealthBar)) { tag = "PlayerStaminaBar" }.GetComponent<BossHealthBar>();
        rig.Character.AddComponent<DisplayPlayerStamina>().staminaManager = rig.Stamina;
        Engine.Frames(2);
        // After two frames one step has already landed (80 + 10 = 90), and the bar shows 90/100, a
        // scale of 0.9.
        Assert.Equal((100, 90, 90, 0.9f), (bar.maxHP, rig.Stamina.CurrentStamina, bar.HP, bar.transform.localScale.x));
        // At 0.45 s stamina is still 90; by 0.55 s the next step lands and reaches 100.
        Engine.Seconds(0.45f);
        Assert.Equal(90, rig.Stamina.CurrentStamina);
        Engine.Seconds(0.1f);
        Assert.Equal(100, rig.Stamina.CurrentStamina);
        Engine.Seconds(1f);
        Assert.Equal(100, bar.HP);

        // 95 + 10 would be 105, but the test expects the value capped at 100.
        rig.Stamina.CurrentStamina = 95;
        Engine.Seconds(1f);
        Assert.Equal(100, rig.Stamina.CurrentStamina);
    }

    [Fact]
    public void AKillScoresPointsTimesTheComboWhichRunsOut()
    {
        rig = Build();
        // Health 1 means one attack kills it; at x = 1.3 it is within reach in front of the
        // player.
        LivingThing first = Enemy("First", new Vector2(1.3f, 1f), health: 1, score: 100);
        ComboTimerDisplay comboBar = new GameObject("ComboBar", typeof(BossHealthBar), typeof(ComboTimerDisplay)).GetComponent<ComboTimerDisplay>();
        comboBar.GetComponent<BossHealthBar>().maxHP = 100;
        Engine.Frames(10);
        Assert.Equal(1, rig.Progress.GetCombo());

        Press(Attack);
        Engine.Seconds(0.5f);
        Assert.False(first);
        // The kill scores 100 × combo 1 = 100, the combo rises to 2 and FleshKills counts the
        // kill.
        Assert.Equal((100, 2, 1), (rig.Progress.GetScore(), rig.Progress.GetCombo(), PlayerPrefs.GetInt("FleshKills")));
        Assert.InRange(rig.Progress.GetComboTimer(), 185, 199);
        // The combo bar shows half of the combo timer.
        Assert.Equal(rig.Progress.GetComboTimer() / 2, comboBar.GetComponent<BossHealthBar>().HP);

        LivingThing second = Enemy("Second", new Vector2(1.3f, 1f), health: 1, score: 50);
        Engine.Frames(2);
        Press(Attack);
        Engine.Seconds(0.5f);
        // The second kill adds 50 × combo 2 = 100, for a total of 200, and the combo reaches 3.
        Assert.Equal((200, 3), (rig.Progress.GetScore(), rig.Progress.GetCombo()));

        // With the timer forced to 10, the combo is still 3 at 0.3 s; by 0.8 s the timer is spent,
        // the combo resets to 1 and the bar reads 0.
        rig.Progress.SetComboTimer(10);
        Engine.Seconds(0.3f);
        Assert.Equal(3, rig.Progress.GetCombo());
        Engine.Seconds(0.5f);
        Assert.Equal((true, 1, 0), (rig.Progress.GetComboTimer() <= 0, rig.Progress.GetCombo(), comboBar.GetComponent<BossHealthBar>().HP));
    }

    [Fact]
    public void TheHudShowsHeartsChargesKeysMusketScoreComboLivesAndHighScore()
    {
        // A stored high score of 250 lets the test see a score of 300 replace it.
        PlayerPrefs.SetInt("NEW_Highscore", 250);
        rig = Build();
        Player_Ingame_UI ui = rig.MainCamera.AddComponent<Player_Ingame_UI>();
        (ui.FaceOfHero, ui.musketSpriteRenderer, ui.KrankesHerz) = (Renderers("Face", 1)[0], Renderers("Musket", 1)[0], Renderers("Blight", 1)[0]);
        (ui.Herzen, ui.Keys, ui.PulverLadungen) = (Renderers("Heart", 5), Renderers("Key", 3), Renderers("Charge", 6));
        (ui.Face_FullHealth, ui.Face_MidHealth, ui.Face_Dead) = (new Sprite { name = "Full" }, new Sprite { name = "Mid" }, new Sprite { name = "Dead" });
        (ui.scoreText, ui.multiplierText, ui.nextLifeText, ui.LebenText) = (Add<TextMeshPro>("Score"), Add<TextMeshPro>("Combo"), Add<TextMeshPro>("High"), Add<TextMeshPro>("Lives"));
        (ui.BlutScreen, ui.BossHealthBar, ui.FinalBloodSplatterOnCamera, ui.WhiteScreen, ui.Blende) =
            (new GameObject("Blood"), new GameObject("BossBar"), new GameObject("Splatter"), new GameObject("White"), new GameObject("Blende"));
        DisplayPlayerStats stats = new GameObject("Stats").AddComponent<DisplayPlayerStats>();
        (stats.HealthText, stats.BulletText, stats.BombText) = (Add<TextMeshProUGUI>("HealthText"), Add<TextMeshProUGUI>("BulletText"), Add<TextMeshProUGUI>("BombText"));
        (stats.ComboText, stats.ComboTimerText, stats.LivesText) = (Add<TextMeshProUGUI>("ComboText"), Add<TextMeshProUGUI>("ComboTimerText"), Add<TextMeshProUGUI>("LivesText"));
        Key key = new GameObject("Key", typeof(SpriteRenderer)).AddComponent<Key>();
        key.GetComponent<SpriteRenderer>().sprite = new Sprite { name = "KeySprite" };
        Engine.Frames(10);
        // The Blende starts active and the boss bar starts hidden.
        Assert.Equal((true, false), (ui.Blende.activeSelf, ui.BossHealthBar.activeSelf));

        // This calls ApplyDamage directly instead of through SendMessage, taking health from 3 to
        // 2.
        rig.Health.ApplyDamage(new Vector3(0f, 0f, 1f));
        rig.Progress.SetScore(300);
        rig.Progress.SetCombo(4);
        rig.Keys.Keys.Add(key);
        Engine.Frame();

        // Five heart slots: three are shown for max health 3, and two of those are enabled for
        // health 2.
        Assert.Equal(new[] { true, true, true, false, false }, ui.Herzen.Select(h => h.gameObject.activeSelf));
        Assert.Equal(new[] { true, true, false }, ui.Herzen.Take(3).Select(h => h.enabled));
        // Six charge slots: three are enabled for 3 bullets, and the third is red while the musket
        // is loaded but turns white once isLoaded is cleared.
        Assert.Equal(new[] { true, true, true, false, false, false }, ui.PulverLadungen.Select(c => c.enabled));
        Assert.Equal(new[] { Color.white, Color.white, Color.red }, ui.PulverLadungen.Take(3).Select(c => c.color));
        // Keys fill the slots in order, and unused slots are disabled.
        Assert.Equal(new[] { "KeySprite", null, null }, ui.Keys.Select(k => k.enabled ? k.sprite.name : null));
        Assert.Equal((rig.StandardGun.ImageOfGun, Color.white, "Full", false), (ui.musketSpriteRenderer.sprite, ui.musketSpriteRenderer.color, ui.FaceOfHero.sprite.name, ui.BlutScreen.activeSelf));
        // Score 300 is zero-padded to eight digits with a P, combo 4 shows as 0004X and lives as
        // 03; 300 beats the stored 250 and becomes the high score.
        Assert.Equal(("00000300P", "0004X", "03", "HI: 00000300P", 300), (ui.scoreText.text, ui.multiplierText.text, ui.LebenText.text, ui.nextLifeText.text, PlayerPrefs.GetInt("NEW_Highscore")));
        // The stats texts read health 2, bullets 3, bombs 0, combo 4 and lives 3.
        Assert.Equal(new[] { "2", "3", "0", "4", "3" }, new[] { stats.HealthText, stats.BulletText, stats.BombText, stats.ComboText, stats.LivesText }.Select(t => t.text));

        // Once the invincible time has passed, a second hit leaves health 1, which shows the mid
        // face and the blood screen.
        Engine.Seconds(1.1f);
        rig.Health.ApplyDamage(new Vector3(0f, 0f, 1f));
        rig.Bullets.isLoaded = false;
        rig.Health.ApplyKrankesHerz();
        // Lowering the score to 100 keeps the high score at 300 but stores 100 as the current
        // score.
        rig.Progress.SetScore(100);
        Engine.Frame();
        Assert.Equal(("Mid", true, true), (ui.FaceOfHero.sprite.name, ui.BlutScreen.activeSelf, ui.KrankesHerz.enabled));
        Assert.Equal((Color.red, Color.white), (ui.musketSpriteRenderer.color, ui.PulverLadungen[2].color));
        Assert.Equal(("HI: 00000300P", 100), (ui.nextLifeText.text, PlayerPrefs.GetInt("NEW_CurrentScore")));
    }
}
