/*
 * Loads the level named by its LevelLink in one of two ways. GameProgress does the load when one
 * of the public methods is called. If startLevelChange is set, the component instead loads the
 * level itself after secondsToChange seconds. That timed path first writes the link's entry stage
 * into the shared TemporaryData asset, where the next scene can read where to enter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class LoadLevelAutomaticByTimer : MonoBehaviour
{
    [Header("Next Level")]
    public LevelLink levelLink;

    [Header("Controls")]
    public bool startLevelChange;
    public float secondsToChange;

    private TemporaryData tmp_Data;
    private GameProgress gameProgress;

    void Start()
    {
        gameProgress = FindObjectOfType<GameProgress>();

        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");

        if (startLevelChange)
        {
            StartCoroutine(LevelChangeMachine());
        }
    }


    void Update()
    {
        
    }

    /// <summary>
    /// Goes through GameProgress.LoadLevelDelay, while ChangeLevel uses GameProgress.LoadLevel;
    /// both only log when no link is set.
    /// </summary>
    public void LoadLevelFromBoss()
    {
        if(levelLink != null)
        {
            gameProgress.LoadLevelDelay(levelLink);
        }
        else
        {
            Debug.Log("NoLevelAttachedToBoss");
        }
    }

    public void ChangeLevel()
    {
        if (levelLink != null)
        {
            gameProgress.LoadLevel(levelLink);
        }
        else
        {
            Debug.Log("NoLevelAttachedToBoss");
        }
    }

    IEnumerator LevelChangeMachine()
    {
        yield return new WaitForSeconds(secondsToChange);
        // The entry stage is stored as an int before the scene loads, and levelLink must be set
        // for this path.
        tmp_Data.EntryPoint = (int)levelLink.stageEnter;
        SceneManager.LoadScene(levelLink.NextLevelName);
    }
}
