// Stand-in for Steamworks.NET (namespace Steamworks): SteamAPI, Packsize, DllCheck, SteamFriends, SteamUtils and
// SteamUserStats, only the calls the game makes. Plain, no network: Init succeeds, achievements that are set and
// stored are kept in memory where a test reads them, the persona name and app id are settings the host sets.
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public static class SteamAPI
    {
        static bool initialized;
        static readonly Dictionary<Type, List<Action<object>>> handlers = new Dictionary<Type, List<Action<object>>>();
        static readonly Queue<(Type type, object data)> pending = new Queue<(Type, object)>();

        // ---- host side ----
        /// <summary>Whether Init succeeds (Steam running and logged in). True unless the host says otherwise.</summary>
        public static bool InitSucceeds = true;
        /// <summary>True after a successful Init.</summary>
        public static bool IsInitialized => initialized;

        /// <summary>Queues a callback as Steam would send it; the next RunCallbacks hands it to every Callback&lt;T&gt; made for T.</summary>
        public static void Post<T>(T data) where T : struct { pending.Enqueue((typeof(T), data)); }

        /// <summary>Forgets everything: not initialized, no achievements, no callbacks, default settings.</summary>
        public static void Reset()
        {
            initialized = false;
            InitSucceeds = true;
            handlers.Clear();
            pending.Clear();
            SteamFriends.PersonaName = SteamFriends.DefaultPersonaName;
            SteamUtils.AppId = 0;
            SteamUserStats.Reset();
            SteamManager.Forget();
        }

        internal static void Register(Type type, Action<object> handler)
        {
            if (!handlers.TryGetValue(type, out List<Action<object>> list)) handlers[type] = list = new List<Action<object>>();
            list.Add(handler);
        }

        // ---- game side ----
        public static bool Init()
        {
            if (InitSucceeds) initialized = true;
            return InitSucceeds;
        }

        /// <summary>Hands each queued callback to the handlers registered for its type.</summary>
        public static void RunCallbacks()
        {
            int count = pending.Count;
            for (int i = 0; i < count; i++)
            {
                (Type type, object data) = pending.Dequeue();
                if (!handlers.TryGetValue(type, out List<Action<object>> list)) continue;
                foreach (Action<object> handler in list.ToArray()) handler(data);
            }
        }
    }

    /// <summary>The version checks: the stand-in is always the right version.</summary>
    public static class Packsize
    {
        public static bool Test() => true;
    }

    public static class DllCheck
    {
        public static bool Test() => true;
    }

    public static class SteamFriends
    {
        internal const string DefaultPersonaName = "Player";
        /// <summary>The name GetPersonaName answers; the host sets it.</summary>
        public static string PersonaName = DefaultPersonaName;

        public static string GetPersonaName() => PersonaName;
    }

    public static class SteamUtils
    {
        /// <summary>The app id GetAppID answers; the host sets it.</summary>
        public static uint AppId;

        public static AppId_t GetAppID() => new AppId_t(AppId);
    }

    /// <summary>Achievements in memory. Calls fail (return false, record nothing) while SteamAPI is not initialized.</summary>
    public static class SteamUserStats
    {
        // ---- host side ----
        /// <summary>Achievement API names set since the last reset (stored or not yet).</summary>
        public static readonly HashSet<string> Achievements = new HashSet<string>();
        /// <summary>Achievement API names that a successful StoreStats sent on: what the player has on Steam.</summary>
        public static readonly HashSet<string> StoredAchievements = new HashSet<string>();
        /// <summary>Every SetAchievement call in order, repeats included.</summary>
        public static readonly List<string> SetAchievementCalls = new List<string>();
        /// <summary>Number of StoreStats calls, failed ones included.</summary>
        public static int StoreStatsCalls;
        /// <summary>Whether StoreStats succeeds; the host sets false to act out a failed upload.</summary>
        public static bool StoreStatsSucceeds = true;

        internal static void Reset()
        {
            Achievements.Clear();
            StoredAchievements.Clear();
            SetAchievementCalls.Clear();
            StoreStatsCalls = 0;
            StoreStatsSucceeds = true;
        }

        // ---- game side ----
        public static bool SetAchievement(string pchName)
        {
            if (!SteamAPI.IsInitialized || pchName == null) return false;
            SetAchievementCalls.Add(pchName);
            Achievements.Add(pchName);
            return true;
        }

        public static bool StoreStats()
        {
            StoreStatsCalls++;
            if (!SteamAPI.IsInitialized || !StoreStatsSucceeds) return false;
            StoredAchievements.UnionWith(Achievements);
            return true;
        }

        /// <summary>Resets the stats (the stand-in keeps none) and, when asked, clears the achievements.</summary>
        public static bool ResetAllStats(bool bAchievementsToo)
        {
            if (!SteamAPI.IsInitialized) return false;
            if (bAchievementsToo)
            {
                Achievements.Clear();
                StoredAchievements.Clear();
            }
            return true;
        }
    }
}
