/*
 * Button handlers for the in-game menu: loading scenes by name or build index, restarting, closing
 * the menu, setting the language and wiping saved preferences. Each handler that loads a scene
 * also sets Time.timeScale back to 1. The time scale is global, so a paused menu would otherwise
 * carry over into the next scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Audio;

public class IngameMenu : MonoBehaviour
{
    public GameObject IngameMenuObj;
    LocalizationManager localizatioManager;
    public AudioMixer audioMixerMusic;
    public GameObject IngameMouseCursor;
    public Toggle _toggle;
    mouseCursor cursor;
    int currentCursor;

    // Start is called before the first frame update
    void Start()
    {
        IngameMouseCursor = GameObject.FindGameObjectWithTag("Cursor");
        localizatioManager = FindObjectOfType<LocalizationManager>();
    }

    public void DeleteData()
    {
        PlayerPrefs.DeleteAll();
        // Clears every saved preference, then reloads from the InitAndChecksAndLogo scene.
        this.LoadLevel("InitAndChecksAndLogo");
    }

    public void SetLanguage(int _nr)
    {
        this.localizatioManager.currentLanguageID = _nr;
    }

    public void RestartScene()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void NextScene()
    {
        Time.timeScale = 1f;
        // Build order decides the target: from build index 2 this loads index 3, so a scene must
        // exist at the next index.
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex + 1);
    }

    public void PreviousScene()
    {
        Time.timeScale = 1f;
        SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex - 1);
    }


    public void DeactivateObj()
    {
        IngameMenuObj.SetActive(false);
        // Hides the menu and the system cursor but leaves the time scale alone; PlayGame resumes
        // time before calling this.
        Cursor.visible = false;
    }

    public void PlayGame()
    {
        Time.timeScale = 1f;
        DeactivateObj();
    }

    public void LoadMap()
    {
        SceneManager.LoadScene("Map_Screen");
        Time.timeScale = 1f;
    }

    public void LoadLevel(string _levelName)
    {
        // LoadScene finishes on a later frame, so setting timeScale right after the call still
        // takes effect for the new scene.
        SceneManager.LoadScene(_levelName);
        Time.timeScale = 1f;

    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
        Time.timeScale = 1f;
    }
}
