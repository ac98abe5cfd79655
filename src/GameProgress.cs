/*
 * Keeps per-scene game state for player one: lives, score with a combo multiplier, combo and
 * musket timers, and level transitions. Awake loads the TemporaryData asset, finds the player,
 * places it at the entry point stored there and aims the camera at it. Start then freezes the
 * checkpoints at or left of that entry. Update counts the timers down and, the first time the
 * player's HealthManager reports death, runs PlayerDeath, which reloads the scene after a second.
 * Level changes write the entry point into TemporaryData before loading, so the next scene's Awake
 * can read it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


using UnityEngine.SceneManagement;
using UnityStandardAssets._2D;
using UnityStandardAssets.CrossPlatformInput;

public class GameProgress : MonoBehaviour {


    [Header("InitAfterDeath")]
    public int PlayerHealthAfterDeath;

    public int PlayerBulletsAfterDeath;



    int Lives;

    int Combo = 1;
    /// <summary>
    /// Counted down by one on every 0.04 s tick in Update, so ApplyCombo's 200 lasts about 8
    /// seconds.
    /// </summary>
    int ComboTimer;
    int Score;
    CheckpointSystem checkpointSystem;
    HealthManager healthManagerP1;

    HealthManager healthManagerP2;
    BulletManager bulletManagerP1;
    PlatformerCharacter2D characterControlerP1;
    PlatformerCharacter2D characterControlerP2;

    public Camera2DFollow cameraFollow;

    MessageOnScreen messageOnScreen;
    bool CommandSet;

    Transform p1_Pos;
    Transform p2_Pos;
    GameObject twoPlayerCameraFollowTarget;
    GameObject UIPlayer2;
    LevelEnter levelEnter;

    float NextClockCounterForCombo;

    TemporaryData tmp_Data;
    InitPlayerValues initPlayerValues;

    int howManyPlayers = 1;


    bool DeadScreen;
    GameObject DeadScreenObj;
    /// <summary>
    /// Uses the same 0.04 s ticks as ComboTimer, but only counts down while MusketTimeIsLimited is
    /// set.
    /// </summary>
    int MusketTimer = 200;

    [Header("EndOfGame")]
    public bool EndOfGame;

    [Header("Audio Dead Screen")]
    AudioSource AudioLevel;
    public AudioClip DeadMusic;
    public AudioClip ClickSound;
    public AudioClip NeuerVersuchSound;
    bool DeadScreenCommandSet;
    int DeadScreenTimer = 10;
    MusicContainer musicContainer;
    public Sprite CurrentMusket;
    public bool MusketTimeIsLimited;
    TextMeshPro DeadScreenTimer_Text;

    bool gameOver;

    int EntryPos;
    Checkpoint[] allCheckpoints;
    bool NoComboReset;
    PlayerSoundContainer playerSoundContainer;


    GameObject ThePlayer;

    void Awake()
    {
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        initPlayerValues = FindObjectOfType<InitPlayerValues>();
        levelEnter = FindObjectOfType<LevelEnter>();
        messageOnScreen = FindObjectOfType<MessageOnScreen>();

        // Path lookup for a Character object under Player_1; without it, the rest of Awake's setup
        // is skipped.
        GameObject thePlayer = GameObject.Find("Player_1/Character");

        musicContainer = FindObjectOfType<MusicContainer>();

        if (thePlayer != null)
        {
            ThePlayer = thePlayer;
            // Needs an object tagged CameraMan that carries Camera2DFollow, or this line throws.
            cameraFollow = GameObject.FindGameObjectWithTag("CameraMan").GetComponent<Camera2DFollow>();

            healthManagerP1 = thePlayer.GetComponent<HealthManager>();
            bulletManagerP1 = thePlayer.GetComponent<BulletManager>();

            characterControlerP1 = thePlayer.GetComponent<PlatformerCharacter2D>();
            playerSoundContainer = thePlayer.GetComponent<PlayerSoundContainer>();


            p1_Pos = healthManagerP1.GetComponent<Transform>();
            // Sets EntryPos, which Start relies on in CheckpointAusschalter, so this has to happen
            // in Awake.
            SetPlayerToStartPositionOfCheckpoint();


            // With keepYPos only x is snapped, so the camera keeps its own height.
            if (!cameraFollow.keepYPos)
            {
                cameraFollow.transform.position = p1_Pos.transform.position;
            }
            else
            {
                cameraFollow.transform.position = new Vector3(p1_Pos.transform.position.x, cameraFollow.transform.position.y, cameraFollow.transform.position.z);
            }


            cameraFollow.target = p1_Pos;
        }

    }

    private void Start()
    {
        CheckpointAusschalter();
    }

    /// <summary>
    /// Finds the first checkpoint whose StageEnterNumber equals EntryPos and freezes it together
    /// with every checkpoint lying to its left. Example: with checkpoints at x = 0, 10 and 20 and
    /// the entry one at 10, the ones at 0 and 10 freeze and 20 stays active. If no checkpoint
    /// matches, none is frozen. A tagged object without a Checkpoint component makes the loop
    /// throw.
    /// </summary>
    private void CheckpointAusschalter()
    {
        GameObject[] CheckpointsInLevel = GameObject.FindGameObjectsWithTag("Checkpoint");
        allCheckpoints = new Checkpoint[CheckpointsInLevel.Length];

        for (int i = 0; i < CheckpointsInLevel.Length; i++)
        {
            allCheckpoints[i] = CheckpointsInLevel[i].GetComponent<Checkpoint>();
        }

        for (int i = 0; i < allCheckpoints.Length; i++)
        {
            if (allCheckpoints[i].StageEnterNumber == EntryPos)
            {
                for (int d = 0; d < allCheckpoints.Length; d++)
                {
                    if (i != d)
                    {
                        Vector3 CheckPos_d = allCheckpoints[d].transform.position;

                        if (CheckPos_d.x < allCheckpoints[i].transform.position.x)
                        {
                            allCheckpoints[d].FreezeCheckpoint();

                        }
                    }
                }

                allCheckpoints[i].FreezeCheckpoint();
                break;
            }
        }
    }

    private void SetPlayerToStartPositionOfCheckpoint()
    {
        EntryPos = tmp_Data.EntryPoint;
        healthManagerP1.transform.position = levelEnter.EnterLevel(EntryPos);
    }

    public int GetComboTimer()
    {
        return ComboTimer;
    }

    public void SetMusketTimer(int _newValue)
    {
        MusketTimer = _newValue;
    }

    public int GetMusketTimer()
    {
        return MusketTimer;
    }


    public int GetLives()
    {
        return Lives;
    }

    public void SetLives(int _newLives)
    {
        Lives = _newLives;
    }

    public int GetCombo()
    {
        return Combo;
    }

    public void ResetCombo()
    {
        Combo = 1;
    }

    public void SetCombo(int _newCombo)
    {
        Combo = _newCombo;
    }


    public void SetComboTimer(int _newComboTimer)
    {
        ComboTimer = _newComboTimer;
    }

    public int GetScore()
    {
        return Score;
    }

    public void SetScore(int _newValue)
    {
        Score = _newValue;
    }

    /// <summary>
    /// Score grows by the value times the current multiplier: Score 100, Combo 3 and value 50 give
    /// 250.
    /// </summary>
    public void ApplyScore(int _scoreValue)
    {
        Score = Score + (_scoreValue * Combo);
    }


    /// <summary>
    /// Each call restarts the 200-tick window and raises the multiplier by one.
    /// </summary>
    public void ApplyCombo()
    {
        ComboTimer = 200;
        Combo = Combo + 1;
    }

    public void CameraFollowObject(Transform _objectToFollow, float _seconds)
    {

        StartCoroutine(FollowObjectForSeconds(_objectToFollow, _seconds));
    }


    /// <summary>
    /// Follows the object with looser damping for the given time, returns to player one, and
    /// tightens damping again 0.1 s later. Overlapping calls each restore the player target when
    /// their own time ends.
    /// </summary>
    IEnumerator FollowObjectForSeconds(Transform ObjectToFollow, float Seconds)
    {


        cameraFollow.damping = .5f;
        cameraFollow.target = ObjectToFollow;

        yield return new WaitForSeconds(Seconds);

        cameraFollow.target = p1_Pos;

        yield return new WaitForSeconds(0.1f);
        cameraFollow.damping = .1f;

    }

    public void SetNoComboReset(bool _value)
    {
        NoComboReset = _value;
    }


    void Update()
    {

        // The debug teleports only run inside the editor.
        if (Application.isEditor)
        {
            QuickJumpPos();
        }

        // Stores TemporaryData's score, not the Score field, every frame.
        PlayerPrefs.SetInt("CurrentScore", tmp_Data.Score);

        // COMBO   
        if (Time.time > NextClockCounterForCombo)
        {
            ComboTimer = ComboTimer - 1;
            if (MusketTimeIsLimited) MusketTimer = MusketTimer - 1;
            NextClockCounterForCombo = Time.time + 0.04f;
        }

        // NoComboReset keeps the multiplier alive after the timer has run out; meanwhile the timer
        // keeps going below zero.
        if (ComboTimer <= 0 && !NoComboReset)
        {
            Combo = 1;
        }


        if (ThePlayer != null)
        {
            // CommandSet latches, so PlayerDeath runs once per scene load.
            if (healthManagerP1.isDead && !CommandSet)
            {
                PlayerDeath();
                CommandSet = true;
            }
        }

    }




    /// <summary>
    /// Lives drop by one and are copied into TemporaryData so the count survives the reload. A
    /// lasting PlayerDeaths counter in PlayerPrefs is raised, and the scene reloads after one
    /// second.
    /// </summary>
    void PlayerDeath()
    {
        Lives = Lives - 1;
        tmp_Data.Leben = Lives;

        if (playerSoundContainer != null)
        {
            playerSoundContainer.VoiceSound_Tot();
        }

        initPlayerValues.TemporaryDataAfterDeath();

        if (LocalizationManager.Instance != null)
        {
            messageOnScreen.DisplayText(LocalizationManager.Instance.GetText("DEAD"));

        }

        int playerDeaths = PlayerPrefs.GetInt("PlayerDeaths");
        PlayerPrefs.SetInt("PlayerDeaths", playerDeaths + 1);

        Invoke("ReloadLevel", 1.0f);
    }

    void playSonderSound(AudioClip sound)
    {
        if (musicContainer != null)
        {
            musicContainer.OneShot(sound);
        }

    }

    void CreateDeadMenu()
    {
        DeadScreen = true;


        if (musicContainer != null)
        {
            musicContainer.PlayLevelMusic();
            musicContainer.SetnewLevelMusic(DeadMusic, true);
        }
    }


    void ReloadLevel()
    {
        // Application.loadedLevel is the current scene's build index, so the same scene restarts.
        SceneManager.LoadScene(Application.loadedLevel);
    }



    public void LoadLevel(LevelLink _levelLink)
    {
        StartCoroutine(LevelChangeMachine(_levelLink));
    }

    public void LoadLevelDelay(LevelLink _levelLink)
    {
        StartCoroutine(LevelChangeMachineLong(_levelLink));
    }


    IEnumerator LevelChangeMachine(LevelLink _levelLink)
    {
        // Waiting zero seconds still defers the load by a frame.
        yield return new WaitForSeconds(0f);
        // The entry point is stored before loading so that the new scene's Awake places the player
        // there.
        tmp_Data.EntryPoint = (int)_levelLink.stageEnter;
        SceneManager.LoadScene(_levelLink.NextLevelName);
    }

    IEnumerator LevelChangeMachineLong(LevelLink _levelLink)
    {
        yield return new WaitForSeconds(7f);
        tmp_Data.EntryPoint = (int)_levelLink.stageEnter;
        SceneManager.LoadScene(_levelLink.NextLevelName);
    }

    /// <summary>
    /// Arrow keys and keypad 0 teleport player one to entry points 1 (right), 0 (left), 2 (up), 3
    /// (down) and 4.
    /// </summary>
    public void QuickJumpPos()
    {
        if (Input.GetKeyDown(KeyCode.RightArrow))
        {
            healthManagerP1.transform.position = levelEnter.EnterLevel(1);
        }

        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            healthManagerP1.transform.position = levelEnter.EnterLevel(0);
        }

        if (Input.GetKeyDown(KeyCode.UpArrow))
        {
            healthManagerP1.transform.position = levelEnter.EnterLevel(2);
        }

        if (Input.GetKeyDown(KeyCode.DownArrow))
        {
            healthManagerP1.transform.position = levelEnter.EnterLevel(3);
        }

        if (Input.GetKeyDown(KeyCode.Keypad0))
        {
            healthManagerP1.transform.position = levelEnter.EnterLevel(4);
        }
    }
}
