/*
 * Checks how the Steam components turn saved PlayerPrefs progress into achievements. Each test
 * seeds prefs or flips switches on the SteamAPI and SteamUserStats statics, then builds the scene
 * with SteamScene and advances frames with Engine. It then reads back which achievements were set
 * and stored, how often StoreStats ran, and what was logged. Achieved turns short numbers into the
 * expected achievement names, so the lists stay readable.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class SteamTests : GameTest
{
    /// <summary>
    /// Clears the captured log first so the log assertions in a test only see messages from the
    /// scene it builds.
    /// </summary>
    static void SteamScene()
    {
        Debug.messages.Clear();
        Add<SteamManager>("SteamManager");
        Add<AccessSteam>("AccessSteam");
    }

    /// <summary>
    /// Splits each number into hundreds and remainder, with no zero padding: 129 gives
    /// NEW_ACHIEVEMENT_1_29 and 208 gives NEW_ACHIEVEMENT_2_8.
    /// </summary>
    static string[] Achieved(params int[] ids) => ids.Select(i => "NEW_ACHIEVEMENT_" + i / 100 + "_" + i % 100).ToArray();

    [Fact]
    public void AccessSteamSetsAndStoresTheAchievementsOfTheSavedProgress()
    {
        PlayerPrefs.SetInt("Odenwald_0", 1);
        PlayerPrefs.SetInt("Kloster_3", 1);
        PlayerPrefs.SetInt("HotelRitter_22", 1);
        PlayerPrefs.SetInt("CurrentScore", 6000);
        PlayerPrefs.SetInt("FleshKills", 700);
        PlayerPrefs.SetInt("HardModeBeaten", 1);
        PlayerPrefs.SetInt("BlightedHeartTaken", 1);
        PlayerPrefs.SetInt("HeartContainers", 5);
        SteamFriends.PersonaName = "Gretchen";
        SteamScene();
        Add<SteamScript>("SteamScript");
        Add<UnlockAlternateEndingAchievement>("Ending").NameOfPlayerPref = "AlternateEnding";
        Engine.Frames(3);

        // Both sides are sorted because only the set of eleven stored names is checked, not the
        // order in which they were stored.
        Assert.Equal(Achieved(100, 103, 122, 125, 126, 129, 130, 203, 204, 206, 208).OrderBy(s => s), SteamUserStats.StoredAchievements.OrderBy(s => s));
        // All eleven achievements go out in a single StoreStats call across the three frames.
        Assert.Equal(1, SteamUserStats.StoreStatsCalls);
        Assert.Equal(2, Debug.messages.Count(m => m.message == "Gretchen"));
    }

    [Fact]
    public void AccessSteamSendsEachAchievementOnceRetriesAFailedStoreAndHearsTheOverlay()
    {
        PlayerPrefs.SetInt("FleshKills", 100);
        // StoreStats fails first, so the set achievement stays unstored until a later frame where
        // the store succeeds.
        SteamUserStats.StoreStatsSucceeds = false;
        SteamScene();
        Engine.Frame();
        Assert.Equal(Achieved(129), SteamUserStats.Achievements);
        Assert.Empty(SteamUserStats.StoredAchievements);

        SteamUserStats.StoreStatsSucceeds = true;
        Engine.Frame();
        Assert.Equal(Achieved(129), SteamUserStats.StoredAchievements);
        // One more frame leaves the count at two, so a successful store ends the retries.
        Engine.Frame();
        Assert.Equal(2, SteamUserStats.StoreStatsCalls);

        // After the kill count is raised and an overlay activation is posted, one frame adds 130
        // and 131. Name 129 still appears only once in SetAchievementCalls, so an achievement that
        // was already sent is not set again.
        PlayerPrefs.SetInt("FleshKills", 1000);
        SteamAPI.Post(new GameOverlayActivated_t { m_bActive = 1 });
        Engine.Frame();
        Assert.Equal(Achieved(129, 130, 131), SteamUserStats.SetAchievementCalls);
        Assert.Equal(3, SteamUserStats.StoreStatsCalls);
        Assert.Contains((LogType.Log, "Steam Overlay has been activated"), Debug.messages);
    }

    [Fact]
    public void AccessSteamSendsNothingWhenSteamDoesNotStart()
    {
        // When Init fails, two frames pass with nothing set or stored, and an error naming
        // SteamAPI.Init() is logged.
        SteamAPI.InitSucceeds = false;
        PlayerPrefs.SetInt("Odenwald_0", 1);
        SteamScene();
        Engine.Frames(2);

        Assert.Empty(SteamUserStats.SetAchievementCalls);
        Assert.Equal(0, SteamUserStats.StoreStatsCalls);
        Assert.Contains(Debug.messages, m => m.type == LogType.Error && m.message.Contains("SteamAPI.Init() failed"));
    }

    [Fact]
    public void TheResetHotkeyClearsSteamAndThePrefsTheAchievementsAreUnlockedFrom()
    {
        PlayerPrefs.SetInt("Untere_8", 1);
        PlayerPrefs.SetInt("CurrentScore", 1000);
        PlayerPrefs.SetInt("AlternateEnding", 1);
        SteamScene();
        Engine.Frame();
        Assert.Equal(3, SteamUserStats.StoredAchievements.Count);

        // F1 and P held together reset everything: the stored achievements and the source prefs
        // are cleared, while SetAchievementCalls keeps the three earlier calls.
        Input.SetKey(KeyCode.F1, true);
        Input.SetKey(KeyCode.P, true);
        Engine.Frames(3);

        Assert.Empty(SteamUserStats.StoredAchievements);
        Assert.Equal(3, SteamUserStats.SetAchievementCalls.Count);
        Assert.Equal(0, PlayerPrefs.GetInt("Untere_8"));
        Assert.Equal(0, PlayerPrefs.GetInt("AlternateEnding"));
        Assert.Equal(0, PlayerPrefs.GetInt("CurrentScore"));
    }
}
