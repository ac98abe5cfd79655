// Stand-in for Steamworks.NET's (namespace Steamworks) id types and callback data structs that the game names:
// AppId_t, CGameID, SteamLeaderboard_t, SteamLeaderboardEntries_t and the *_t results it receives.
namespace Steamworks
{
    public struct AppId_t
    {
        public uint m_AppId;
        public AppId_t(uint value) { m_AppId = value; }
    }

    /// <summary>A game id; for a plain Steam app it is the app id.</summary>
    public struct CGameID
    {
        public ulong m_GameID;
        public CGameID(AppId_t appId) { m_GameID = appId.m_AppId; }
        public static explicit operator ulong(CGameID id) => id.m_GameID;
    }

    public struct SteamLeaderboard_t
    {
        public ulong m_SteamLeaderboard;
    }

    public struct SteamLeaderboardEntries_t
    {
        public ulong m_SteamLeaderboardEntries;
    }

    public struct LeaderboardFindResult_t
    {
        public SteamLeaderboard_t m_hSteamLeaderboard;
        /// <summary>0: no leaderboard found (the stand-in has none).</summary>
        public byte m_bLeaderboardFound;
    }

    public struct LeaderboardScoresDownloaded_t { }

    public struct LeaderboardScoreUploaded_t { }

    public struct LeaderboardUGCSet_t { }

    /// <summary>Sent when the overlay opens (m_bActive nonzero) or closes (zero).</summary>
    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public struct UserAchievementStored_t
    {
        public ulong m_nGameID;
        public string m_rgchAchievementName;
        public uint m_nCurProgress;
        public uint m_nMaxProgress;
    }
}
