/*
 * Menu actions that toggle a Normal/Hard mode kept in PlayerPrefs under "Mode", wipe saved data,
 * quit, and load scenes by name, by build index or by fixed names. DeleteData clears all
 * PlayerPrefs and rewrites LevelUnlocked.txt in the persistent data path so it holds only the
 * current scene name. It then returns to the startup scene. Loading by index also stores an entry
 * point in the shared TemporaryData asset for the next scene to read.
 */
using System.IO;
using TMPro;
using UnityEngine.EventSystems;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
    public EventSystem eventSystem;
    public TextMeshProUGUI _HardMode;

    private void Start()
    {
        PlayerPrefs.SetInt("VisitFirstStage", 0);

        // A missing "Mode" key reads as 0, so the label shows Normal by default; other values
        // leave the label as set in the scene.
        int currentState = PlayerPrefs.GetInt("Mode");
        if (currentState == 0 && _HardMode != null)
        {
            _HardMode.text = "Normal";
        }
        if (currentState == 1 && _HardMode != null)
        {
            _HardMode.text = "Hard";
        }

    }

    public void DeleteData()
    {
        PlayerPrefs.DeleteAll();
        // The file is first emptied, then rewritten holding only the current scene's name.
        ResetLevelUnlock();
        InitLevelUnlocked();
        SceneManager.LoadScene("InitAndChecksAndLogo");
    }

    public void ResetLevelUnlock()
    {
        string dataToWrite = string.Empty;
        using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/LevelUnlocked.txt"))
        {
            dataToWrite = string.Empty;
            writer.WriteLine(dataToWrite);
        }
    }

    public void InitLevelUnlocked()
    {

        string dataToWrite = string.Empty;
        using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/LevelUnlocked.txt"))
        {

            // dataToWrite starts empty, so after this it holds just the current scene name
            // followed by '!'.
            dataToWrite += (Application.loadedLevelName + "!");
            char[] delimitarChars = { '!' };
            string[] words = dataToWrite.Split(delimitarChars, System.StringSplitOptions.RemoveEmptyEntries);

            // Nulls an entry when an equal one exists at another index. Earlier copies are already
            // null by the time later ones are checked, so only the last copy of each name
            // survives. Example: "a!b!a!" splits to [a,b,a] and is rebuilt as "b!a!".
            for (int i = 0; i < words.Length; i++)
            {
                for (int j = 0; j < words.Length; j++)
                {
                    if (i != j)
                    {
                        if (words[i] == words[j])
                        {
                            words[i] = null;
                        }
                    }
                }
            }

            dataToWrite = string.Empty;

            for (int i = 0; i < words.Length; i++)
            {
                if (words[i] != null)
                {
                    dataToWrite += (words[i] + "!");
                }
            }

            // WriteLine adds a line break after the '!'-separated list.
            writer.WriteLine(dataToWrite);
        }
    }

    /// <summary>
    /// Flips "Mode" between 0 and 1 and updates the label; any other stored value is left as it is.
    /// Unlike Start, this needs _HardMode to be assigned.
    /// </summary>
    public void DifficultyMode()
    {
        int currentState = PlayerPrefs.GetInt("Mode");
        if (currentState == 1)
        {
            PlayerPrefs.SetInt("Mode", 0);
            _HardMode.text = "Normal";
            return;
        }
        if (currentState == 0)
        {
            PlayerPrefs.SetInt("Mode", 1);
            _HardMode.text = "Hard";
            return;
        }


    }

    public void RestartScene()
    {
        Scene scene = SceneManager.GetActiveScene();
        SceneManager.LoadScene(scene.name);
    }

    public void LoadScene(string _name)
    {
        SceneManager.LoadScene(_name);
    }

    public void LoadScene(int _number, int _enterPos)
    {
        // The entry point is written to the shared asset before the load, so the loaded scene can
        // read it.
        Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData").EntryPoint = _enterPos;
        SceneManager.LoadScene(_number);
    }

    public void ExitProgram()
    {
        Application.Quit();
    }

    public void LoadMap()
    {
        SceneManager.LoadScene("Map_Screen");
    }

    public void LoadMainMenu()
    {
        SceneManager.LoadScene("MainMenu");
    }

    public void SetLevelSelect()
    {

    }

    public void SetCredits()
    {

    }

    public void SetControls()
    {

    }
}
