/*
 * Builds the level select screen. Start fills a table of 40 LevelName rows, setting rows 0 to 36
 * with a scene name, localization tag, sprite and button position. It then reads the first line of
 * LevelUnlocked.txt and splits it on '!' into scene names. For each row whose scene name is in
 * that list, it instantiates a copy of LevelClickButton under Parent at the row's position and
 * wires the copy to load that scene. The template button is hidden at the end.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using System.IO;
using System;

public class LevelSelection : MonoBehaviour
{
    string[] levelsFound;
    public GameObject LevelClickButton;
    public Transform Parent;
    LocalizationManager localizationManager;
    
    LevelName[] levelNames;

    public Sprite[] AllSprites;
    public Transform[] AllPositions;

    // Start is called before the first frame update
    void Start()
    {
        // Only rows 0 to 36 are filled below. The last three keep a null DataName and never match,
        // because Split with RemoveEmptyEntries yields no null strings.
        levelNames = new LevelName[40];
        for(int i=0; i < levelNames.Length; i++)
        {
            levelNames[i] = new LevelName();
        }

        // Sprite indexes follow the STAGE number, and every INTRO row uses sprite 24. Row 0 uses
        // sprite 25, so AllSprites needs at least 26 entries and AllPositions at least 37.
        levelNames[0].Set("InitAndChecksAndLogo", "STAGE_24", AllSprites[25], AllPositions[0].position);
        levelNames[1].Set("Level_Versailles", "STAGE_23", AllSprites[23], AllPositions[1].position);
        levelNames[2].Set("Demo_Intro", "INTRO_1", AllSprites[24], AllPositions[2].position);
        levelNames[3].Set("Level_Wald_Landeplatz", "STAGE_14", AllSprites[14], AllPositions[3].position);
        levelNames[4].Set("Level_Wald_Startgebiet", "STAGE_0", AllSprites[0], AllPositions[4].position);
        levelNames[5].Set("Intro_JohannWilhelm", "INTRO_2", AllSprites[24], AllPositions[5].position);
        levelNames[6].Set("Level_Wald_KleineRuine", "STAGE_1", AllSprites[1], AllPositions[6].position);
        levelNames[7].Set("Intro_Wallenschwein", "INTRO_3", AllSprites[24], AllPositions[7].position);
        levelNames[8].Set("Level_Eiterbach", "STAGE_2", AllSprites[2], AllPositions[8].position);
        levelNames[9].Set("Level_Untergrund", "STAGE_16", AllSprites[16], AllPositions[9].position);
        levelNames[10].Set("Intro_Heiligenberg", "INTRO_4", AllSprites[24], AllPositions[10].position);
        levelNames[11].Set("Level_Kloster", "STAGE_3", AllSprites[3], AllPositions[11].position);
        levelNames[12].Set("Intro_Heidenloch", "INTRO_5", AllSprites[24], AllPositions[12].position);
        levelNames[13].Set("Level_Heidenloch", "STAGE_4", AllSprites[4], AllPositions[13].position);
        levelNames[14].Set("Level_WinterBerg", "STAGE_15", AllSprites[15], AllPositions[14].position);
        levelNames[15].Set("Intro_NeckarUfer", "INTRO_6", AllSprites[24], AllPositions[15].position);
        levelNames[16].Set("Level_Neckarufer", "STAGE_5", AllSprites[5], AllPositions[16].position);
        levelNames[17].Set("Level_Tauchfahrt", "STAGE_17", AllSprites[17], AllPositions[17].position);
        levelNames[18].Set("Intro_Heidelberg", "INTRO_7", AllSprites[24], AllPositions[18].position);
        levelNames[19].Set("Level_Bruecke", "STAGE_6", AllSprites[6], AllPositions[19].position);
        levelNames[20].Set("Level_Heidelberg_Anfang", "STAGE_7", AllSprites[7], AllPositions[20].position);
        levelNames[21].Set("Level_Kanalisation", "STAGE_18", AllSprites[18], AllPositions[21].position);
        levelNames[22].Set("Level_Heidelberg_Untere", "STAGE_8", AllSprites[8], AllPositions[22].position);
        levelNames[23].Set("Level_Marstall", "STAGE_9", AllSprites[9], AllPositions[23].position);
        levelNames[24].Set("Level_Universitaet", "STAGE_10", AllSprites[10], AllPositions[24].position);
        levelNames[25].Set("Level_HotelRitter", "STAGE_22", AllSprites[22], AllPositions[25].position);
        levelNames[26].Set("Intro_Tilly", "INTRO_8", AllSprites[24], AllPositions[26].position);
        levelNames[27].Set("Level_Heidelberg_HLG", "STAGE_11", AllSprites[11], AllPositions[27].position);
        levelNames[28].Set("Intro_TillyEnd", "INTRO_9", AllSprites[24], AllPositions[28].position);
        levelNames[29].Set("Level_Heidelberg_HLG_Dach", "STAGE_12", AllSprites[12], AllPositions[29].position);
        levelNames[30].Set("Level_Flug", "STAGE_13", AllSprites[13], AllPositions[30].position);
        levelNames[31].Set("Intro_Schlossgarten", "INTRO_10", AllSprites[24], AllPositions[31].position);
        levelNames[32].Set("Level_Schlossgarten", "STAGE_19", AllSprites[19], AllPositions[32].position);
        levelNames[33].Set("Intro_Moonking", "INTRO_11", AllSprites[24], AllPositions[33].position);
        levelNames[34].Set("Level_Schloss_Hof", "STAGE_21", AllSprites[21], AllPositions[34].position);
        levelNames[35].Set("Intro_EndingA", "INTRO_12", AllSprites[24], AllPositions[35].position);
        levelNames[36].Set("Level_Schloss_Turm", "STAGE_20", AllSprites[20], AllPositions[36].position);

        Debug.Log(Application.persistentDataPath);
        localizationManager = FindObjectOfType<LocalizationManager>();
        string data = string.Empty;
        // The file lies inside persistentDataPath. It must exist, or the StreamReader throws.
        using (StreamReader sr = new StreamReader(Application.persistentDataPath + "/LevelUnlocked.txt"))
        {
            // Only the first line is read. On an empty file ReadLine returns null, and the Split
            // call below then throws a NullReferenceException.
            string line = sr.ReadLine();
            char[] seperator = { '!' };
            // Example: the line "Demo_Intro!Level_Kloster!" splits into two names, and the empty
            // piece after the last '!' is dropped.
            string[] levelSplit = line.Split(seperator, StringSplitOptions.RemoveEmptyEntries);

            

            // Buttons are created in table order, not file order, and a name listed twice in the
            // file still gives only one button.
            for(int l = 0; l < levelNames.Length; l++)
            {
                bool found = false;
                for(int f = 0; f < levelSplit.Length; f++)
                {
                    if(levelNames[l].DataName == levelSplit[f])
                    {
                        found = true;
                        break;
                    }
                }
                if(found == true)
                {
                    GameObject obj_temp = Instantiate(LevelClickButton, transform.position, transform.rotation);
                    Button obj_button = obj_temp.GetComponent<Button>();
                    TextMeshProUGUI obj_text = obj_temp.GetComponentInChildren<TextMeshProUGUI>();
                    obj_text.text = localizationManager.GetText(levelNames[l].LocalizedTag);
                    // An alpha of 0 hides the label, so only the sprite shows on the button.
                    obj_text.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    obj_button.image.sprite = levelNames[l].SpriteOfLevel;
                    Debug.Log("LevelName: " + levelNames[l].DataName);
                    // levelIndex is declared inside the loop body, so each lambda captures its own
                    // copy. Capturing l would make every button read l's final value, which is 40
                    // and out of range.
                    int levelIndex = 0;
                    
                    levelIndex = l;
                    obj_button.onClick.AddListener(() => { this.loadLevel(levelNames[levelIndex].DataName); });
                    // SetParent keeps the world position by default, and the next line then sets
                    // the world position from the table.
                    obj_temp.transform.SetParent(Parent);
                    obj_temp.transform.position = levelNames[l].positionOfButton;
                }
            }
            // Each clone was copied while the template was still active, so hiding the template
            // afterward leaves the clones visible.
            LevelClickButton.SetActive(false);
        }
    }

    /// <summary>
    /// Linear search by scene name that returns that row's sprite, or row 0's sprite when no row
    /// matches.
    /// </summary>
    Sprite getSpriteOfLevel(LevelName[] levelNameArray, string CheckFor)
    {
        for(int i = 0; i < levelNameArray.Length; i++)
        {
            if(CheckFor == levelNameArray[i].DataName)
            {
                return levelNameArray[i].SpriteOfLevel;                
            }
        }
        return levelNameArray[0].SpriteOfLevel;
    }

    /// <summary>
    /// Same search, but it returns the localization tag, with "PLAY" when the scene name is not in
    /// the table.
    /// </summary>
    string getLevelName(LevelName[] levelNameArray, string CheckFor)
    {
        for (int i = 0; i < levelNameArray.Length; i++)
        {
            if (CheckFor == levelNameArray[i].DataName)
            {
                return levelNameArray[i].LocalizedTag;
            }
        }
        return "PLAY";
    }

    /// <summary>
    /// Loads by scene name, so each DataName must match a scene that is included in the build.
    /// </summary>
    public void loadLevel(string _levelName)
    {
        SceneManager.LoadScene(_levelName);
    }

    void LevelNameLookUpTable()
    {

    }
}

/// <summary>
/// Plain data row that pairs a scene name with its localization tag, button sprite and button world
/// position; it is created empty and filled through Set.
/// </summary>
public class LevelName
{
    public string DataName;
    public string LocalizedTag;
    public Sprite SpriteOfLevel;
    public Vector3 positionOfButton;

    public LevelName()
    {

    }

    public void Set(string _dataName, string _localizedTag, Sprite _spriteOfLevel, Vector3 _position)
    {
        DataName = _dataName;
        LocalizedTag = _localizedTag;
        SpriteOfLevel = _spriteOfLevel;
        positionOfButton = _position;
    }

    public string GetDataName()
    {
        return DataName;
    }
}
