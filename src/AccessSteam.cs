/*
 * Bridges locally saved progress to Steam achievements. Each frame, Update copies a fixed set of
 * PlayerPrefs integers into a LevelIntegerNames snapshot and compares them against one threshold
 * per entry in m_Achievements. For each entry that passes, it calls SteamUserStats.SetAchievement
 * and raises m_bStoreStats. After the loop, a single StoreStats call commits everything unlocked
 * that frame and is retried on later frames while it fails; RunCallbacks then dispatches pending
 * Steam callbacks such as the overlay handler registered in OnEnable. Start must run before the
 * first Update because it creates the snapshot object, and a debug key chord zeroes saved progress
 * and resets Steam stats and achievements.
 */
using UnityEngine;
using Steamworks;
using System.ComponentModel;

/// <summary>
/// Unity calls OnEnable before Start on this component, so the Steam setup in OnEnable runs before
/// the SteamAPI.Init call in Start.
/// </summary>
public class AccessSteam : MonoBehaviour {

	// Our GameID
	private CGameID m_GameID;

	// Should we store stats this frame?
	private bool m_bStoreStats;

	/// <summary>
	/// Steamworks handle types: the first identifies one leaderboard, the second a downloaded batch
	/// of its entries.
	/// </summary>
	private SteamLeaderboard_t m_SteamLeaderboard;
	private SteamLeaderboardEntries_t m_SteamLeaderboardEntries;

	// Callers
	private CallResult<LeaderboardFindResult_t> LeaderboardFindResult;
	/// <summary>
	/// Each CallResult carries the reply to one asynchronous Steam request; its handler runs from
	/// inside SteamAPI.RunCallbacks, which Update calls.
	/// </summary>
	private CallResult<LeaderboardScoresDownloaded_t> LeaderboardScoresDownloaded;
	private CallResult<LeaderboardScoreUploaded_t> LeaderboardScoreUploaded;
	private CallResult<LeaderboardUGCSet_t> LeaderboardUGCSet;

	/// <summary>
	/// Snapshot of the PlayerPrefs counters, created in Start and overwritten at the top of every
	/// Update; the unlock checks read only from it.
	/// </summary>
	private LevelIntegerNames levelIntegerNames;

	/// <summary>
	/// Kept in a field so the overlay registration made in OnEnable stays alive as long as this
	/// component.
	/// </summary>
	protected Callback<GameOverlayActivated_t> m_GameOverlayActivated;

	/// <summary>
	/// Member names are sent verbatim through ToString as Steam achievement API names, e.g.
	/// NEW_ACHIEVEMENT_1_25, so renaming a member changes which Steam achievement gets set. The 42
	/// members take the implicit values 0 to 41.
	/// </summary>
	private enum Achievement : int
	{
		NEW_ACHIEVEMENT_1_0,
		NEW_ACHIEVEMENT_1_1,
		NEW_ACHIEVEMENT_1_2,
		NEW_ACHIEVEMENT_1_3,
		NEW_ACHIEVEMENT_1_4,
		NEW_ACHIEVEMENT_1_5,
		NEW_ACHIEVEMENT_1_6,
		NEW_ACHIEVEMENT_1_7,
		NEW_ACHIEVEMENT_1_8,
		NEW_ACHIEVEMENT_1_9,
		NEW_ACHIEVEMENT_1_10,
		NEW_ACHIEVEMENT_1_11,
		NEW_ACHIEVEMENT_1_12,
		NEW_ACHIEVEMENT_1_13,
		NEW_ACHIEVEMENT_1_14,
		NEW_ACHIEVEMENT_1_15,
		NEW_ACHIEVEMENT_1_16,
		NEW_ACHIEVEMENT_1_17,
		NEW_ACHIEVEMENT_1_18,
		NEW_ACHIEVEMENT_1_19,
		NEW_ACHIEVEMENT_1_20,
		NEW_ACHIEVEMENT_1_21,
		NEW_ACHIEVEMENT_1_22,
		NEW_ACHIEVEMENT_1_23,
		NEW_ACHIEVEMENT_1_24,
		NEW_ACHIEVEMENT_1_25,
		NEW_ACHIEVEMENT_1_26,
		NEW_ACHIEVEMENT_1_27,
		NEW_ACHIEVEMENT_1_28,
		NEW_ACHIEVEMENT_1_29,
		NEW_ACHIEVEMENT_1_30,
		NEW_ACHIEVEMENT_1_31,
		NEW_ACHIEVEMENT_2_0,
		NEW_ACHIEVEMENT_2_1,
		NEW_ACHIEVEMENT_2_2,
		NEW_ACHIEVEMENT_2_3,
		NEW_ACHIEVEMENT_2_4,
		NEW_ACHIEVEMENT_2_5,
		NEW_ACHIEVEMENT_2_6,
		NEW_ACHIEVEMENT_2_7,
		NEW_ACHIEVEMENT_2_8,
		NEW_ACHIEVEMENT_2_9,
	};

	// Achievement array which will hold data about the achievements and their state
	private Achievement_t[] m_Achievements = new Achievement_t[] {
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_0, "Odenwald", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_1, "Eiterbach", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_2, "Schönau", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_3, "Heiligenberg", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_4, "Heidenloch", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_5, "Neckarufer", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_6, "AlteBrücke", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_7, "Heidelberg", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_8, "Untere", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_9, "Marstall", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_10, "Universität", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_11, "Kirche", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_12, "KirchenDach", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_13, "Himmel", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_14, "FelsenMeer", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_15, "HeiligenBergLandeplatz", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_16, "Unterwelt", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_17, "UBoot", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_18, "Kanalisation", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_19, "Schlossgarten", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_20, "Riesenturm", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_21, "Schlosshof", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_22, "Rathaus", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_23, "VersaillesDeleta", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_24, "Heldenhaft", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_25, "1K", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_26, "5K", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_27, "10K", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_28, "50K", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_29, "100 Kills", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_30, "666 Kills", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_1_31, "1000 Kills", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_0, "5000 Kills", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_1, "10 000 Kills", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_2, "50 000 Kills", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_3, "Beat  Hard  Mode", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_4, "Alternate  Ending", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_5, "Alternate  Ending 500", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_6, "Blighted Heart", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_7, "WolfEnding", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_8, "4 HeartContainer", ""),
		new Achievement_t(Achievement.NEW_ACHIEVEMENT_2_9, "8 HeartContainer", ""),
	};

	/// <summary>
	/// Creates the snapshot used by Update, then initializes the Steam API and, if SteamManager
	/// reports success, runs the Steamworks.NET binary checks and logs the user's persona name.
	/// </summary>
	void Start() {
		levelIntegerNames = new LevelIntegerNames();

		// The return value is not read; only SteamManager.Initialized gates what follows.
		SteamAPI.Init();

		if (SteamManager.Initialized)
		{
			// A failed Packsize or DllCheck test is only logged; initialization continues and
			// Update still talks to Steam.
			if (!Packsize.Test())
			{
				Debug.LogError("[Steamworks.NET] Packsize Test returned false, the wrong version of Steamworks.NET is being run in this platform.", this);
			}

			if (!DllCheck.Test())
			{
				Debug.LogError("[Steamworks.NET] DllCheck Test returned false, One or more of the Steamworks binaries seems to be the wrong version.", this);
			}
			string name = SteamFriends.GetPersonaName();
			Debug.Log(name);
		};
	}

	/// <summary>
	/// Writes a starting value for every progress key Update reads. Each key gets zeroValue, i.e.
	/// 0, except Eiterbach_1 and Marstall_9, which get 0 + 1 = 1. With those stored, the next
	/// Update unlocks NEW_ACHIEVEMENT_1_1 and NEW_ACHIEVEMENT_1_9, because their checks need &gt;=
	/// 1.
	/// </summary>
	void SetPlayerPrefsToZero()
	{
		int zeroValue = 0;

		PlayerPrefs.SetInt("Odenwald_0", zeroValue);// 0
		PlayerPrefs.SetInt("Eiterbach_1", zeroValue + 1);// 1
		PlayerPrefs.SetInt("Schönau_2", zeroValue);// 2
		PlayerPrefs.SetInt("Kloster_3", zeroValue);// 3
		PlayerPrefs.SetInt("Heidenloch_4", zeroValue);// 4
		PlayerPrefs.SetInt("Neckarufer_5", zeroValue);// 5
		PlayerPrefs.SetInt("AlteBrücke_6", zeroValue);// 6
		PlayerPrefs.SetInt("Heidelberg_7", zeroValue);// 7
		PlayerPrefs.SetInt("Untere_8", zeroValue);// 8
		PlayerPrefs.SetInt("Marstall_9", zeroValue + 1);// 9
		PlayerPrefs.SetInt("Universität_10", zeroValue);// 10
		PlayerPrefs.SetInt("HLG_11", zeroValue);// 11
		PlayerPrefs.SetInt("HLG_Dach_12", zeroValue);// 12
		PlayerPrefs.SetInt("Himmel_13", zeroValue);// 13
		PlayerPrefs.SetInt("Felsenmeer_14", zeroValue);// 14
		PlayerPrefs.SetInt("Heiligenberg_Landeplatz_15", zeroValue);// 15	
		PlayerPrefs.SetInt("Unterwelt_16", zeroValue);// 16	
		PlayerPrefs.SetInt("Uboot_17", zeroValue);// 17		
		PlayerPrefs.SetInt("Kanalisation_18", zeroValue);// 18
		PlayerPrefs.SetInt("Schlossgarten_19", zeroValue);// 19
		PlayerPrefs.SetInt("Riesenturm_20", zeroValue);// 20
		PlayerPrefs.SetInt("Schlosshof_21", zeroValue);// 21
		PlayerPrefs.SetInt("HotelRitter_22", zeroValue);// 22
		PlayerPrefs.SetInt("Versailles_23", zeroValue);// 23
		PlayerPrefs.SetInt("Durchgespielt_24", zeroValue);// 24
		PlayerPrefs.SetInt("CurrentScore", zeroValue);// 25
		PlayerPrefs.SetInt("FleshKills", zeroValue);// 26
		PlayerPrefs.SetInt("HardModeBeaten", zeroValue);// new
		PlayerPrefs.SetInt("AlternateEnding", zeroValue);// new
		PlayerPrefs.SetInt("AlternateEnding500", zeroValue);// new
		PlayerPrefs.SetInt("BlightedHeartTaken", zeroValue);// new
		PlayerPrefs.SetInt("AlternateEndingWolf", zeroValue);// new
		PlayerPrefs.SetInt("HeartContainers", zeroValue);// new
	}

	/// <summary>
	/// Only m_bLeaderboardFound is read from the result and logged.
	/// </summary>
	void OnHighscore(LeaderboardFindResult_t pCallback, bool bIOFailure)
	{

		Debug.Log(pCallback.m_bLeaderboardFound);

	}
	/// <summary>
	/// Steps run in this order: refresh, optional reset, unlock checks, store, callbacks. The
	/// checks must see this frame's PlayerPrefs, and StoreStats must come after every
	/// SetAchievement of the frame so that one call commits them all.
	/// </summary>
	void Update () {
		GetCurrentPlayerPrefDataForTiggeringAchievements ();

		// GetKeyDown is true only on the frame P goes down, and GetKey on every frame F1 is held,
		// so the reset fires once per press of P while F1 is down.
		if (Input.GetKeyDown (KeyCode.P)&& Input.GetKey (KeyCode.F1)) {
			// Zeroes every value the unlock checks read, so nothing is sent again after a restart.
			PlayerPrefs.SetInt ("Odenwald_0", 0);
			PlayerPrefs.SetInt ("Eiterbach_1", 0);
			PlayerPrefs.SetInt ("Schönau_2", 0);
			PlayerPrefs.SetInt ("Kloster_3", 0);
			PlayerPrefs.SetInt ("Heidenloch_4", 0);
			PlayerPrefs.SetInt ("Neckarufer_5", 0);
			PlayerPrefs.SetInt ("AlteBrücke_6", 0);
			PlayerPrefs.SetInt ("Heidelberg_7", 0);
			PlayerPrefs.SetInt ("Untere_8", 0);
			PlayerPrefs.SetInt ("Marstall_9", 0);
			PlayerPrefs.SetInt ("Universität_10", 0);
			PlayerPrefs.SetInt ("HLG_11", 0);
			PlayerPrefs.SetInt ("HLG_Dach_12", 0);
			PlayerPrefs.SetInt ("Himmel_13", 0);
			PlayerPrefs.SetInt ("Felsenmeer_14", 0);
			PlayerPrefs.SetInt ("Heiligenberg_Landeplatz_15", 0);
			PlayerPrefs.SetInt ("Unterwelt_16", 0);
			PlayerPrefs.SetInt ("Uboot_17", 0);
			PlayerPrefs.SetInt ("Kanalisation_18", 0);
			PlayerPrefs.SetInt ("Schlossgarten_19", 0);
			PlayerPrefs.SetInt ("Riesenturm_20", 0);
			PlayerPrefs.SetInt ("Schlosshof_21", 0);
			PlayerPrefs.SetInt ("HotelRitter_22", 0);
			PlayerPrefs.SetInt ("Versailles_23", 0);
			PlayerPrefs.SetInt ("Durchgespielt_24", 0);
			PlayerPrefs.SetInt ("AlternateEnding", 0);
			PlayerPrefs.SetInt ("AlternateEnding500", 0);
			PlayerPrefs.SetInt ("BlightedHeartTaken", 0);
			PlayerPrefs.SetInt ("CurrentScore", 0);
			PlayerPrefs.SetInt ("FleshKills", 0);
			PlayerPrefs.SetInt ("HardModeBeaten", 0);
			PlayerPrefs.SetInt ("AlternateEndingWolf", 0);
			PlayerPrefs.SetInt ("HeartContainers", 0);
			// Passing true also clears achievements on Steam. Achievements already flagged
			// m_bAchieved in this session stay flagged, so they are not set again before a
			// restart, even if progress reaches their thresholds again.
			SteamUserStats.ResetAllStats (true);
		}
		
		// Without Steam, nothing is unlocked and no callbacks run; the snapshot refresh above
		// still happens every frame.
		if (SteamManager.Initialized) {
			foreach (Achievement_t ach in m_Achievements) {
				// m_bAchieved is set only in memory by UnlockAchievement, so each achievement is
				// sent at most once per run. After a restart every flag starts false, and any
				// achievement whose saved value still passes is sent again on the first
				// initialized frame.
				if (ach.m_bAchieved)
					continue;
				// Cases are matched by value, so their order here (1_14 to 1_16 before 1_5) has no
				// effect on which branch runs.
				switch (ach.m_eAchievementID) {
				case Achievement.NEW_ACHIEVEMENT_1_0:
					if (levelIntegerNames.Odenwald_0 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_1:
					if (levelIntegerNames.Eiterbach_1 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_2:
					if (levelIntegerNames.Schönau_2 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_3:
					if (levelIntegerNames.Kloster_3 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_4:
					if (levelIntegerNames.Heidenloch_4 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_14:
					if (levelIntegerNames.Felsenmeer_14 >= 1) {
						UnlockAchievement (ach);
					}
					break;		
				case Achievement.NEW_ACHIEVEMENT_1_15:
					if (levelIntegerNames.Heiligenberg_Landeplatz_15 >= 1) {
						UnlockAchievement (ach);
					}
					break;			
				case Achievement.NEW_ACHIEVEMENT_1_16:
					if (levelIntegerNames.Unterwelt_16 >= 1) {
						UnlockAchievement (ach);
					}
					break;			
				case Achievement.NEW_ACHIEVEMENT_1_5:
					if (levelIntegerNames.Neckarufer_5 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_6:
					if (levelIntegerNames.AlteBrücke_6 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_7:
					if (levelIntegerNames.Heidelberg_7 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_8:
					if (levelIntegerNames.Untere_8 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_9:
					if (levelIntegerNames.Marstall_9 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_10:
					if (levelIntegerNames.Universität_10 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_11:
					if (levelIntegerNames.HLG_11 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_12:
					if (levelIntegerNames.HLG_Dach_12 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_13:
					if (levelIntegerNames.Himmel_13 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_17:
					if (levelIntegerNames.Uboot_17 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_18:
					if (levelIntegerNames.Kanalisation_18 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_19:
					if (levelIntegerNames.Schlossgarten_19 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_20:
					if (levelIntegerNames.Riesenturm_20 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_21:
					if (levelIntegerNames.Schlosshof_21 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_22:
					if (levelIntegerNames.HotelRitter_22 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_23:
					if (levelIntegerNames.Versailles_23 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_24:
					if (levelIntegerNames.Durchgespielt_24 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_25:
					// The score tiers are independent checks against the same value: a
					// CurrentScore of 7000 passes 1_25 and 1_26 in the same frame and leaves 1_27
					// and 1_28 waiting.
					if (levelIntegerNames.CurrentScore >= 1000) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_26:
					if (levelIntegerNames.CurrentScore >= 5000) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_27:
					if (levelIntegerNames.CurrentScore >= 10000) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_28:
					if (levelIntegerNames.CurrentScore >= 50000) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_29:
					// The kill tiers work the same way on FleshKills: 700 kills unlocks 1_29 and
					// 1_30, while 1_31 waits for 1000.
					if (levelIntegerNames.FleshKills >= 100) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_30:
					if (levelIntegerNames.FleshKills >= 666) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_1_31:
					if (levelIntegerNames.FleshKills >= 1000) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_0:
					if (levelIntegerNames.FleshKills >= 5000) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_1:
					if (levelIntegerNames.FleshKills >= 6666) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_2:
					if (levelIntegerNames.FleshKills >= 10000) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_3:
					if (levelIntegerNames.HardMode >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_4:
					if (levelIntegerNames.AlternateEnding >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_5:
					if (levelIntegerNames.AlternateEnding500 >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_6:
					if (levelIntegerNames.BlightedHeart >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_7:
					if (levelIntegerNames.AlternateEndingWolf >= 1) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_8:
					// With 5 heart containers only 2_8 passes; 2_9 needs 8.
					if (levelIntegerNames.HeartContainers >= 4) {
						UnlockAchievement (ach);
					}
					break;
				case Achievement.NEW_ACHIEVEMENT_2_9:
					if (levelIntegerNames.HeartContainers >= 8) {
						UnlockAchievement (ach);
					}
					break;
				}
			}

			// StoreStats commits every SetAchievement made since the last successful store. The
			// flag stays true after a false return, so the call repeats next frame.
			if (m_bStoreStats) {
				bool bSuccess = SteamUserStats.StoreStats ();
				// If this failed, we never sent anything to the server, try
				// again later.
				m_bStoreStats = !bSuccess;
			}	
			// Dispatches queued Steam callbacks and call results, such as the overlay handler, and
			// runs only while Steam is initialized.
			SteamAPI.RunCallbacks ();
		}
	}// Update

	//-----------------------------------------------------------------------------
	// Purpose: Unlock this achievement
	//-----------------------------------------------------------------------------
	private void UnlockAchievement(Achievement_t achievement)
	{
		// Achievement_t is a class, so this writes into the array element itself, and the foreach
		// in Update skips it from the next pass on.
		achievement.m_bAchieved = true;

		Debug.Log("Achievement wird freigeschaltet: " + achievement.m_strName + " " + achievement.m_eAchievementID.ToString());

		// The API name is the enum member name, not m_strName, which appears only in the log line
		// above.
		SteamUserStats.SetAchievement(achievement.m_eAchievementID.ToString());
		// Store stats end of frame
		m_bStoreStats = true;
	}
	/// <summary>
	/// Sets a Steam achievement from a bare enum value. No Achievement_t flag is touched, so
	/// Update's loop still checks that achievement and may set it again.
	/// </summary>
	private void UnlockAchievement(Achievement achievement)
	{
		Debug.Log("Achievement wird freigeschaltet: " + achievement.ToString());
		SteamUserStats.SetAchievement(achievement.ToString());
		// Store stats end of frame
		m_bStoreStats = true;
	}

	//-----------------------------------------------------------------------------
	// Purpose: An achievement has been stored in Steam
	//-----------------------------------------------------------------------------
	private void OnAchievementStored(UserAchievementStored_t pCallback)
	{
		// we may get callbacks for other games' stats arriving, ignore them
		if ((ulong)m_GameID == pCallback.m_nGameID)
		{
			// Reached only for events whose game ID matches m_GameID, which OnEnable sets. An
			// m_nMaxProgress of 0 marks a plain unlock; a nonzero value is a progress notice,
			// logged as current and maximum, e.g. (3,10).
			if (pCallback.m_nMaxProgress == 0)
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' unlocked!");
				// Achievement unlocked
			}
			else
			{
				Debug.Log("Achievement '" + pCallback.m_rgchAchievementName + "' progress callback, (" + pCallback.m_nCurProgress + "," + pCallback.m_nMaxProgress + ")");
					// Achievement progress—-for X out of Y steps
			}
		}
	}

	/// <summary>
	/// Runs before Start, so it relies on SteamManager already being initialized. If it is not,
	/// m_GameID keeps its default, no overlay callback is registered, and nothing in this class
	/// retries.
	/// </summary>
	private void OnEnable()
	{
		if (SteamManager.Initialized)
		{
			// Stores this app's ID so that OnAchievementStored can ignore events for other games.
			m_GameID = new CGameID(SteamUtils.GetAppID());
			// The handler fires from SteamAPI.RunCallbacks in Update whenever the overlay opens or
			// closes.
			m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
		}
	}

	// -------------------------------------------------------------------------------------------------
	// Set up Steam Overlay
	// -------------------------------------------------------------------------------------------------
	private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
	{
		// m_bActive is a byte that is nonzero while the overlay is open.
		if (pCallback.m_bActive != 0)
		{
			Debug.Log("Steam Overlay has been activated");
		}
		else
		{
			Debug.Log("Steam Overlay has been closed");
		}
	}
	/// <summary>
	/// Copies each progress key into the matching snapshot field. PlayerPrefs.GetInt returns 0 for
	/// a key that was never written, so on a fresh install every field is 0 and no check in Update
	/// passes.
	/// </summary>
	private void GetCurrentPlayerPrefDataForTiggeringAchievements()
	{
		levelIntegerNames.Odenwald_0 = PlayerPrefs.GetInt ("Odenwald_0");
		levelIntegerNames.Eiterbach_1 = PlayerPrefs.GetInt ("Eiterbach_1");
		levelIntegerNames.Schönau_2 = PlayerPrefs.GetInt ("Schönau_2");
		levelIntegerNames.Kloster_3 = PlayerPrefs.GetInt ("Kloster_3");
		levelIntegerNames.Heidenloch_4 = PlayerPrefs.GetInt ("Heidenloch_4");
		levelIntegerNames.Neckarufer_5 = PlayerPrefs.GetInt ("Neckarufer_5");
		levelIntegerNames.AlteBrücke_6 = PlayerPrefs.GetInt ("AlteBrücke_6");
		levelIntegerNames.Heidelberg_7 = PlayerPrefs.GetInt ("Heidelberg_7");
		levelIntegerNames.Untere_8 = PlayerPrefs.GetInt ("Untere_8");
		levelIntegerNames.Marstall_9 = PlayerPrefs.GetInt ("Marstall_9");
		levelIntegerNames.Universität_10 = PlayerPrefs.GetInt ("Universität_10");
		levelIntegerNames.HLG_11 = PlayerPrefs.GetInt ("HLG_11");
		levelIntegerNames.HLG_Dach_12 = PlayerPrefs.GetInt ("HLG_Dach_12");
		levelIntegerNames.Himmel_13 = PlayerPrefs.GetInt ("Himmel_13");
		levelIntegerNames.Felsenmeer_14 = PlayerPrefs.GetInt ("Felsenmeer_14");
		levelIntegerNames.Heiligenberg_Landeplatz_15 = PlayerPrefs.GetInt ("Heiligenberg_Landeplatz_15");
		levelIntegerNames.Unterwelt_16 = PlayerPrefs.GetInt ("Unterwelt_16");
		levelIntegerNames.Uboot_17 = PlayerPrefs.GetInt ("Uboot_17");
		levelIntegerNames.Kanalisation_18 = PlayerPrefs.GetInt ("Kanalisation_18");
		levelIntegerNames.Schlossgarten_19 = PlayerPrefs.GetInt ("Schlossgarten_19");
		levelIntegerNames.Riesenturm_20 = PlayerPrefs.GetInt ("Riesenturm_20");
		levelIntegerNames.Schlosshof_21 = PlayerPrefs.GetInt ("Schlosshof_21");
		levelIntegerNames.HotelRitter_22 = PlayerPrefs.GetInt ("HotelRitter_22");
		levelIntegerNames.Versailles_23 = PlayerPrefs.GetInt ("Versailles_23");
		levelIntegerNames.Durchgespielt_24 = PlayerPrefs.GetInt("Durchgespielt_24");
		levelIntegerNames.CurrentScore = PlayerPrefs.GetInt("CurrentScore");
		levelIntegerNames.FleshKills = PlayerPrefs.GetInt("FleshKills");
		// Two snapshot fields differ from their keys: HardMode reads HardModeBeaten, and
		// BlightedHeart reads BlightedHeartTaken. The key strings here must match the ones the
		// reset code in Update writes.
		levelIntegerNames.HardMode = PlayerPrefs.GetInt("HardModeBeaten");
		levelIntegerNames.AlternateEnding = PlayerPrefs.GetInt("AlternateEnding");
		levelIntegerNames.AlternateEnding500 = PlayerPrefs.GetInt("AlternateEnding500");
		levelIntegerNames.BlightedHeart = PlayerPrefs.GetInt("BlightedHeartTaken");
		levelIntegerNames.AlternateEndingWolf = PlayerPrefs.GetInt("AlternateEndingWolf");
		levelIntegerNames.HeartContainers = PlayerPrefs.GetInt("HeartContainers");
	}

	/// <summary>
	/// Per-achievement record holding the Steam ID, display name, description and an in-memory
	/// unlocked flag; instances live in m_Achievements for the component's lifetime.
	/// </summary>
	private class Achievement_t
	{
		/// <summary>
		/// Doubles as the Steam API name through ToString.
		/// </summary>
		public Achievement m_eAchievementID;
		public string m_strName;
		public string m_strDescription;
		public bool m_bAchieved;

		/// <summary>
		/// Creates an Achievement.
		/// </summary>
		/// <param name="achievementID">The "API Name Progress Stat" used to uniquely identify the achievement.</param>
		/// <param name="name">The "Display Name" that will be shown to players in game and on the Steam Community.</param>
		/// <param name="desc">The "Description" that will be shown to players in game and on the Steam Community.</param>
		public Achievement_t(Achievement achievementID, string name, string desc)
		{
			m_eAchievementID = achievementID;
			m_strName = name;
			m_strDescription = desc;
			// Every record starts locked; Steam's stored state is never read back here, so the
			// flag reflects only unlocks made during this run.
			m_bAchieved = false;
		}
	}
}
