// Stand-in for the SteamManager MonoBehaviour that ships with Steamworks.NET's sample (global namespace): the one
// SteamManager in the scene starts Steam when it wakes, survives scene loads, runs the callbacks every frame, and
// SteamManager.Initialized tells the game whether Steam is ready.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
    static SteamManager instance;
    bool initialized;

    /// <summary>True while a live SteamManager has started Steam.</summary>
    public static bool Initialized => instance != null && instance.gameObject != null && instance.initialized;

    internal static void Forget() { instance = null; }

    void Awake()
    {
        if (instance != null)
        {
            // Only one: a second one (e.g. from reloading the first scene) goes away.
            Destroy(gameObject);
            return;
        }
        instance = this;
        DontDestroyOnLoad(gameObject);
        initialized = SteamAPI.Init();
        if (!initialized) Debug.LogError("[Steamworks.NET] SteamAPI.Init() failed.", this);
    }

    void Update()
    {
        if (initialized) SteamAPI.RunCallbacks();
    }

    void OnDestroy()
    {
        if (ReferenceEquals(instance, this)) instance = null;
    }
}
