/*
 * Runs a timed start-up check that prints status lines to a TextMeshPro display, with a sound
 * effect between steps. The coroutine waits exeTime between steps, which are: the stored kill
 * count, the current language, the stored volumes, and whether the highscore and level-unlock
 * files exist in the persistent data folder. If the MusicVolume key is missing it writes default
 * volumes and sets the language to 0. It writes default highscore and unlock files when they are
 * absent, then loads the MainMenu scene. Start must fetch the localization manager and audio
 * source before the coroutine uses them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.IO;
using UnityEngine.SceneManagement;

public class CheckSystem : MonoBehaviour
{
    /// <summary>
    /// Set by PathChecker during SystemCheck; they decide below whether the highscore and unlock
    /// files are created.
    /// </summary>
    private bool highscoreFound;
    private bool levelUnlockFound;
    /// <summary>
    /// Only its length is used, to set how many default rows InitHighscoreSaveGame writes; its
    /// elements are never assigned here.
    /// </summary>
    private HighScoreEntry[] AllHighScoreEntries;
    private AudioSource audioSource;
    public AudioClip SoundEffect;
    private LocalizationManager localizationManager;
    // Start is called before the first frame update
    void Start()
    {
        localizationManager = FindObjectOfType<LocalizationManager>();
        audioSource = GetComponent<AudioSource>();
        StartCoroutine(SystemCheck());
    }

    private void PlaySound()
    {
        audioSource.PlayOneShot(SoundEffect);
    }

    IEnumerator SystemCheck()
    {
        // Delay in seconds between each displayed step; the whole sequence takes a few seconds at
        // 0.5.
        float exeTime = 0.5f;

        float musicLevel = PlayerPrefs.GetFloat("MusicVolume");
        float soundLevel = PlayerPrefs.GetFloat("SoundVolume");
        float voiceLevel = PlayerPrefs.GetFloat("VoiceVolume");
        // GetInt returns 0 for a key that was never saved, so a fresh install shows "0 Flesh
        // Kills".
        int FleshKills = PlayerPrefs.GetInt("FleshKills");
        
        // Assigning with "=" starts a new block of text; the later "+=" lines append to whatever
        // block is showing.
        systemDisplay.text = "Heidelberg 1693\n";
        PlaySound();
        yield return new WaitForSeconds(exeTime);
        
        systemDisplay.text = "Ablaufplan Mondkönig";
        PlaySound();
        yield return new WaitForSeconds(exeTime);
        systemDisplay.text = "" + FleshKills + " Flesh Kills";
        PlaySound();
        yield return new WaitForSeconds(exeTime);

        // Only IDs 0 and 1 print a line; any other ID leaves the kill count on screen during this
        // wait.
        int id = localizationManager.currentLanguageID;

        if (id == 0)
        {
            systemDisplay.text = "Language = English\n";
        }

        if (id == 1)
        {
            systemDisplay.text = "Language = German\n";
        }

        yield return new WaitForSeconds(exeTime);
        
        
        // The MusicVolume key alone decides whether the stored settings are treated as present.
        if (PlayerPrefs.HasKey("MusicVolume"))
        { 
            systemDisplay.text = "PlayerPrefs Exist\n";
        }

        else
        {
            systemDisplay.text = "PlayerPrefs Not Found\n";
            yield return new WaitForSeconds(exeTime);
            PlaySound();
            systemDisplay.text = "INIT PlayerPrefs\n";
            InitPlayerprefs();
            yield return new WaitForSeconds(exeTime);
            PlaySound();
            systemDisplay.text = "INIT Language to English\n";
            localizationManager.currentLanguageID = 0;
        }
        
        yield return new WaitForSeconds(exeTime);
        // Reads the stored value again rather than the local read at the start, so freshly written
        // defaults (for example 0.5) are shown.
        systemDisplay.text += "MusicVolume: " + PlayerPrefs.GetFloat("MusicVolume") + "\n" ;
        PlaySound();
        yield return new WaitForSeconds(exeTime);
        systemDisplay.text += "SoundVolume: " + PlayerPrefs.GetFloat("SoundVolume") + "\n" ;
        PlaySound();
        
        yield return new WaitForSeconds(exeTime);
        systemDisplay.text += "VoiceVolume: " + PlayerPrefs.GetFloat("VoiceVolume") +"\n" ;
        PlaySound();
        
        yield return new WaitForSeconds(exeTime);
        systemDisplay.text += "Check  Score\n" ;
        PlaySound();
        
        yield return new WaitForSeconds(exeTime);
        systemDisplay.text += "SaveFolder: " + Application.persistentDataPath + "\n" ;
        PlaySound();
        
        yield return new WaitForSeconds(exeTime);
        // Appends the file name with True or False and keeps the result for the branch below.
        highscoreFound = PathChecker("Highscore.txt");
        PlaySound();
        
        yield return new WaitForSeconds(exeTime);
        levelUnlockFound = PathChecker("LevelUnlocked.txt");
        PlaySound();
        
        yield return new WaitForSeconds(exeTime);
        
        if (!highscoreFound)
        {
            // Rewrites the volume defaults whenever the highscore file is missing, even if volumes
            // were already stored.
            InitPlayerprefs();
            systemDisplay.text = "Create new Highscoretable\n";
            PlaySound();
            yield return new WaitForSeconds(exeTime);
            InitHighscoreSaveGame();
            PlaySound();
        }
        
        
        yield return new WaitForSeconds(exeTime);
        
        if (!levelUnlockFound)
        {
            InitPlayerprefs();
            systemDisplay.text = "Create new levelUnlock";
            PlaySound();
            yield return new WaitForSeconds(exeTime);
            PlaySound();
            InitLevelUnlocked();
        }
        
        // Both checks use the same unchanged flag, so exactly one of the two blocks runs.
        if (levelUnlockFound)
        {
            systemDisplay.text = "Levels Found";
            PlaySound();
            yield return new WaitForSeconds(exeTime);
        }
        
        yield return new WaitForSeconds(exeTime);
        PlaySound();
        systemDisplay.text = "Load MainMenu";
        
        yield return new WaitForSeconds(exeTime);
       
        
        // Loads the scene named MainMenu, which ends the sequence.
        Application.LoadLevel("MainMenu");
    }
    
    /// <summary>
    /// Returns whether the named file exists directly inside Application.persistentDataPath, joined
    /// with "/".
    /// </summary>
    bool CheckDataPath(string _dataName)
    {
        if (File.Exists(Application.persistentDataPath + "/" + _dataName))
        {
            return true;
        }

        return false;
    }

    bool PathChecker(string _dataName)
    {
        // A bool joined to a string prints as True or False, giving for example
        // "Highscore.txtTrue".
        systemDisplay.text += _dataName + CheckDataPath(_dataName) + "\n";
        return CheckDataPath(_dataName);
        
    }

    /// <summary>
    /// Default volumes: music 0.5, sound 0.2, voice 0.3.
    /// </summary>
    void InitPlayerprefs()
    {
        PlayerPrefs.SetFloat("MusicVolume", 0.5f);
        PlayerPrefs.SetFloat("SoundVolume", 0.2f);
        PlayerPrefs.SetFloat("VoiceVolume", 0.3f);
    }

    /// <summary>
    /// Overwrites Highscore.txt with a single line of ten "name,score!" pairs. The score is 1000 -
    /// count * 100, so the line runs "XXX,1000!XXX,900!" down to "XXX,100!".
    /// </summary>
    public void InitHighscoreSaveGame()
    {
        AllHighScoreEntries = new HighScoreEntry[10];
        using (StreamWriter _streamWriter = new StreamWriter(Application.persistentDataPath + "/Highscore.txt"))
        {
            string _writeLine = string.Empty;

            for (int count = 0; count < AllHighScoreEntries.Length; count++)
            {
                HighScoreEntry _highscore = new HighScoreEntry("XXX", 1, 1, 1000 - count * 100,false,1);

                _writeLine = _writeLine + _highscore.name + "," + _highscore.score + "!";
            }
            _streamWriter.WriteLine(_writeLine);
        }
    }
    
    /// <summary>
    /// Overwrites LevelUnlocked.txt with an empty line, clearing every unlocked level name.
    /// </summary>
    public void ResetLevelUnlock()
    {
        string unlockLevel = string.Empty;
        using (StreamWriter _streamWriter = new StreamWriter(Application.persistentDataPath + "/LevelUnlocked.txt"))
        {
             unlockLevel = string.Empty;
            _streamWriter.WriteLine(unlockLevel);
        }
    }
    
    /// <summary>
    /// Builds a '!'-separated list, removes duplicate names and overwrites LevelUnlocked.txt.
    /// Because the list starts empty, the result is just the running scene name followed by "!".
    /// </summary>
    public void InitLevelUnlocked()
    {
        string unlockLevel = string.Empty;
        using (StreamWriter _streamWriter = new StreamWriter(Application.persistentDataPath + "/LevelUnlocked.txt"))
        {
             unlockLevel = unlockLevel  + Application.loadedLevelName + "!";
             
             char[] splitchar = {'!'};
             // RemoveEmptyEntries drops the empty piece after the trailing '!'.
             string[] splitLevelNames = unlockLevel.Split(splitchar, System.StringSplitOptions.RemoveEmptyEntries);
             
             // When two entries match, only the earlier one is set to null, because the later one
             // is then compared against that null. For example "A!B!A!" becomes "B!A!".
             for (int j = 0; j < splitLevelNames.Length; j++)
             {
                 for (int i = 0; i < splitLevelNames.Length; i++)
                 {
                     if (j != i)
                     {
                         if (splitLevelNames[j] == splitLevelNames[i]) splitLevelNames[j] = null;
                     }
                 }
             }

             unlockLevel = string.Empty;
             for (int i = 0; i < splitLevelNames.Length; i++)
             {
                 if (splitLevelNames[i] != null)
                 {
                     unlockLevel = unlockLevel + splitLevelNames[i] + "!";
                 }
             }
            _streamWriter.WriteLine(unlockLevel);
        }
    }

    /// <summary>
    /// Target text for every status line above.
    /// </summary>
    public TextMeshProUGUI systemDisplay;

}
