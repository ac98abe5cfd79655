/*
 * Sends the player from the map into a level. On the first frame the player stays in this trigger
 * with a level link set, it fades the screen, makes the player invulnerable and stores the entry
 * point and player data. Half a second later it saves the level name in PlayerPrefs and loads the
 * Loader scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class MapToLevel : MonoBehaviour
{
    public GameObject ActivationScreen;
    public LevelLink levelLink;

    private TemporaryData tmp_Data;
    private Blende blende;
    private bool LevelEndisSet;
    private HealthManager healthManager;
    private InitPlayerValues initPlayerValues;
    private void Start()
    {
        blende = FindObjectOfType<Blende>();
        healthManager = FindObjectOfType<HealthManager>();
        initPlayerValues = FindObjectOfType<InitPlayerValues>();
        ActivationScreen.SetActive(false);
        // The entry point for the next level is written into this asset loaded from Resources.
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
    }

    private void OnTriggerStay2D(Collider2D _other)
    {
        // LevelEndisSet limits the transition to once per instance; without a levelLink the flag
        // stays unset and the check repeats every frame.
        if (_other.gameObject.tag == "Player" && LevelEndisSet == false)
        {
            Debug.Log("To nextlevel");
            if (levelLink != null)
            {
                if (blende != null)
                {
                    blende.FadeOut();
                }
                if (healthManager != null)
                {
                    healthManager.SetGodMode(true);
                }
                tmp_Data.EntryPoint = (int)levelLink.stageEnter;
                initPlayerValues.SaveTemporaryData();
                // Invoke runs on scaled time, so the fade gets half a second before the scene
                // switch.
                Invoke("LoadNextScene", 0.5f);
                LevelEndisSet = true;
            }
        }
    }

    private void LoadNextScene()
    {
        PlayerPrefs.SetString("nextLevel", levelLink.NextLevelName);
        SceneManager.LoadScene("Loader");
    }

    private void OnTriggerExit2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            ActivationScreen.SetActive(false);
        }
    }
}
