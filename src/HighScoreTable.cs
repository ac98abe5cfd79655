/*
 * Runs the end-of-run high score screen. Start reads ten "NAME,SCORE" rows from Highscore.txt in
 * persistentDataPath and takes the player's score from the shared TemporaryData asset. It then
 * picks the first row whose score is lower than the player's. If such a row exists, Update drives
 * a three-character name entry each frame, and confirming shifts the table down, inserts the new
 * row, rewrites the file and starts DisplayHighScoreTable. Otherwise the table is displayed at
 * once. The display coroutine adds one row widget per entry every half second and then loads
 * MainMenu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System.IO;
using UnityEngine;
using TMPro;

public class HighScoreTable : MonoBehaviour
{
    /// <summary>
    /// Start allocates ten slots and fills each one from the file. The rank search needs the rows
    /// in descending score order, which is how InitHighscoreSaveGame writes them and how the insert
    /// keeps them.
    /// </summary>
    public HighScoreEntry[] AllHighScoreEntries;
    public Transform Parent;
    public GameObject EntryElementGrafix;
    TemporaryData tmp_Data;

    [Header("TextMeshs")]
    public TextMeshProUGUI Comment;
    public TextMeshProUGUI YourScore;
    public TextMeshProUGUI YourRank;
    public TextMeshProUGUI ScoreEntry;
    public TextMeshProUGUI TemporaryData;
    public TextMeshProUGUI LastName;

    AudioSource audioSource;

    [Header("AudioSource")]
    public AudioClip _ClickSound;
    public AudioClip _EnterSound;
    public AudioClip _ReturnSound;

    [Header("Tables")]
    public GameObject HighscoreTable;
    public GameObject NameEintragen;
    /// <summary>
    /// Position in alphabet of the character currently highlighted; EnterName clamps it to 0..34.
    /// </summary>
    int index = 0;
    /// <summary>
    /// Row the new score will take, found in Start; stays 0 when the score makes no row.
    /// </summary>
    int indexOfEntrieHighscore;
    /// <summary>
    /// Name-entry step: 0 to 2 pick the first to third character, 3 asks for confirmation and 4
    /// commits the row.
    /// </summary>
    int stateOfEnter;
    /// <summary>
    /// Time.time before which stick input is ignored. Each accepted move sets it clickRate (0.3 s)
    /// ahead, so holding the stick steps about three characters per second.
    /// </summary>
    float nextClick;
    float clickRate = .3f;
    /// <summary>
    /// Set when the row is committed, so the save runs once and later input is ignored.
    /// </summary>
    bool SetFinal;
    bool inHighscore;
    int newScore;

    /// <summary>
    /// 35 choices: A to Z, then the digits 1 to 9.
    /// </summary>
    char[] alphabet = new char[] { 'A', 'B', 'C', 'D', 'E', 'F', 'G', 'H', 'I', 'J', 'K', 'L', 'M', 'N', 'O', 'P', 'Q', 'R', 'S', 'T', 'U', 'V', 'W', 'X', 'Y', 'Z', ('1'), ('2'), ('3'), ('4'), ('5'), ('6'), ('7'), ('8'), ('9') };
    char[] enteredName = new char[] { 'X', 'X', 'X' };

    string lastName = "SEX";

    private void Awake()
    {
        // The score checked in Start comes from this asset, so it must exist at this Resources
        // path.
        tmp_Data = Resources.Load("ScriptableObjects/TemporaryData") as TemporaryData;
        TemporaryData.text = tmp_Data.ToString() + "TMP";
        TemporaryData.text += tmp_Data.Score.ToString();
        TemporaryData.text += tmp_Data.Combo.ToString();
    }

    // Start is called before the first frame update
    void Start()
    {
        HighscoreTable.SetActive(false);
        NameEintragen.SetActive(false);
        this.audioSource = GetComponentInChildren<AudioSource>();
        this.AllHighScoreEntries = new HighScoreEntry[10];
        this.Comment.text = "Check";

        // Name saved by a previous entry, falling back to the field's default when none was
        // stored.
        this.lastName = PlayerPrefs.GetString("LastName", this.lastName);
        TextUpdate_LastName();

        // The file lies inside persistentDataPath. Format: "NAME,SCORE!"
        // repeated, one line.
        using (StreamReader reader = new StreamReader(Application.persistentDataPath + "/Highscore.txt"))
        {
            // The whole table is one line, e.g. "XXX,1000!XXX,900!". Splitting on '!' with empty
            // entries removed gives "XXX,1000" and "XXX,900", and the trailing '!' adds no empty
            // item.
            string _temp_highscoreString = reader.ReadLine();
            char[] charToSplit = new char[] { '!' };
            string[] scoreList = _temp_highscoreString.Split(charToSplit,System.StringSplitOptions.RemoveEmptyEntries);
            AllHighScoreEntries = new HighScoreEntry[10];

            for (int i = 0; i < scoreList.Length; i++)
            {
                Debug.Log("One Entrie: " + scoreList[1]);
            }

            //for each entrye
            for(int i = 0; i < AllHighScoreEntries.Length; i++)
            {
                Debug.Log(scoreList[0]);
                // create a new highscoreentr
                string[] _nameAndScore = new string[2];
                // "XXX,1000" splits into the name "XXX" and the score text "1000". The loop reads
                // ten items, so the file must hold at least ten entries.
                _nameAndScore = scoreList[i].Split(new char[] { ',' });
                int _temp_score = 0;
                Debug.Log(_nameAndScore[0] + "/" + _nameAndScore[1]);
                if (_nameAndScore[1] != null)
                {
                    // Int32.Parse throws on text that is not a whole number, so each score field
                    // must be plain digits.
                    _temp_score = System.Int32.Parse(_nameAndScore[1]);
                }
                // Each row gets its position i as both multiplier and kill count; these are the
                // values the table widgets show.
                AllHighScoreEntries[i] = FillHighScoreEntrie(_nameAndScore[0], i, i, _temp_score, false);
            }
        }
        newScore = 0;
        newScore = tmp_Data.Score;
        YourScore.text = newScore.ToString();
        //siehe ob entrie niederiger ist als score
        for(int i = 0; i < AllHighScoreEntries.Length; i++)
        {
            // The comparison is strict. With rows 1000, 900 … 100 and a score of 750, the first
            // lower row is index 3 (700), so the player gets rank 4. A score equal to a row does
            // not beat it, and a score of 100 or less gets no row.
            if (AllHighScoreEntries[i].score < newScore)
            {
                Debug.Log(AllHighScoreEntries[i].score.ToString() + "/" + newScore.ToString());
                //trage wert an stelle des entrie ein
                indexOfEntrieHighscore = i;
                Comment.text = "Highscoretable is open";
                inHighscore = true;
                // The new score goes into that row and the lower rows shift down one.
                NameEintragen.SetActive(true);
                
                // Stopping at the first lower row lets the rows below it be pushed down instead of
                // overwritten.
                break;
            }
        }
        // Shows index + 1 as the rank; it is overwritten below when the score did not qualify.
        YourRank.text = "Rank: " + (this.indexOfEntrieHighscore + 1);
        if(inHighscore == false)
        {
            // With no qualifying row the table is shown straight away, and Update never runs name
            // entry.
            StartCoroutine(DisplayHighScoreTable());
            this.YourRank.text = "Worthless";
            this.Comment.text = "You are weak!";
            this.ScoreEntry.text = "To Bad!";
        }
    }

    /// <summary>
    /// Writes ten placeholder rows named XXX. Row i gets 1000 - i*100 (row 3 is 700), giving scores
    /// 1000 down to 100 in the layout Start reads.
    /// </summary>
    public void InitHighscoreSaveGame()
    {
        using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Highscore.txt"))
        {
            string _temp_highscoreString = string.Empty;
            for(int i = 0; i < AllHighScoreEntries.Length; i++)
            {
                HighScoreEntry _singleEntrye = new HighScoreEntry("XXX", 1, 1, 1000 - (i * 100) , false, 1);
                _temp_highscoreString += _singleEntrye.name.ToString() + "," + _singleEntrye.score.ToString() + "!";
            }

            writer.WriteLine(_temp_highscoreString);
        }
    }

    /// <summary>
    /// Rewrites the whole file from AllHighScoreEntries in the same NAME,SCORE! form. A
    /// StreamWriter on a path replaces the existing file.
    /// </summary>
    private void SaveHighscore()
    {
        using (StreamWriter writer = new StreamWriter(Application.persistentDataPath + "/Highscore.txt"))
        {
            string _temp_highscoreString = string.Empty;
            for (int i = 0; i < AllHighScoreEntries.Length; i++)
            {
                HighScoreEntry _singleEntrye = AllHighScoreEntries[i];
                _temp_highscoreString += _singleEntrye.name.ToString() + "," + _singleEntrye.score.ToString() + "!";
            }
            
            writer.WriteLine(_temp_highscoreString);
        }
    }

    /// <summary>
    /// Shifts the rows from _index down one, dropping the last, writes the new row at _index and
    /// starts the table display, which then loads MainMenu.
    /// </summary>
    private void TrageNeuenWertEin(int _index)
    {
        // Walks from the bottom up so each row is copied before it is overwritten. For _index 3,
        // row 9 takes row 8, and so on down to row 4 taking row 3; the old row 9 is lost.
        for (int i = AllHighScoreEntries.Length - 1; i > _index; i--)
        {
            AllHighScoreEntries[i] = AllHighScoreEntries[i - 1];
        }
        AllHighScoreEntries[_index]= FillHighScoreEntrie(enteredName.ArrayToString(), _index, _index, newScore, false);
        StartCoroutine(DisplayHighScoreTable());
    }

    private void EnterName()
    {
        if(SetFinal == false)
        {
            // Stick navigation works only while picking characters (steps 0 to 2) and only after
            // the click delay.
            if (Time.time > nextClick && stateOfEnter < 3)
            {
                if (Input.GetAxis("Horizontal") < -0.4f || Input.GetAxis("Vertical") < -0.4f)
                {
                    if (index > 0)
                    {
                        index--;
                    }
                    audioSource.PlayOneShot(_ClickSound);
                    nextClick = Time.time + clickRate;
                }
                if (Input.GetAxis("Horizontal") > 0.4f || Input.GetAxis("Vertical") > 0.4f)
                {
                    if (index < alphabet.Length)
                    {
                        index++;
                    }
                    audioSource.PlayOneShot(_ClickSound);
                    nextClick = Time.time + clickRate;
                }
            }
            // Keeps index within 0 to 34 even after the increment above.
            index = Mathf.Clamp(index, 0, alphabet.Length - 1);

            // Confirm and back move one step per press (GetButtonDown), capped at 4 and at 0.
            if (Input.GetButtonDown("Player1_Jump") || Input.GetMouseButtonDown(0))
            {
                audioSource.PlayOneShot(_EnterSound);
                if (stateOfEnter < 4)
                {
                    stateOfEnter++;
                }
            }
            if (Input.GetButtonDown("Player1_Attack") || Input.GetMouseButtonDown(1))
            {
                audioSource.PlayOneShot(_ReturnSound);
                if (stateOfEnter > 0)
                {
                    stateOfEnter--;
                }
            }

            // Reuses the saved name and jumps straight to the confirmation step.
            if (Input.GetButtonDown("Player1_SecondaryAttack"))
            {
                enteredName = lastName.ToCharArray();
                stateOfEnter = 3;
            }

        }
        

        // Steps 0 to 2 write the highlighted character into its slot every frame, so the name
        // follows the stick live.
        if (stateOfEnter == 0)
        {
            Comment.text = "Enter 1st Char";
            enteredName[0] = alphabet[index];
        }
        if (stateOfEnter == 1)
        {
            Comment.text = "Enter 2nd Char";
            enteredName[1] = alphabet[index];
        }
        if (stateOfEnter == 2)
        {
            Comment.text = "Enter 3rd Char";
            enteredName[2] = alphabet[index];
        }
        if (stateOfEnter == 3)
        {
            Comment.text = "Okay?";
        }
        if (stateOfEnter == 4)
        {
            // Runs once. It stores the name for next time, then inserts the row before
            // SaveHighscore, so the rewritten file contains the new row.
            if (SetFinal == false)
            {
                PlayerPrefs.SetString("LastName", enteredName.ArrayToString());
                lastName = enteredName.ArrayToString();
                TextUpdate_LastName();

                Comment.text = "Final";
                TrageNeuenWertEin(indexOfEntrieHighscore);
                SaveHighscore();
                SetFinal = true;
            }

        }

        ScoreEntry.text = enteredName.ArrayToString();
        
    }

    // Update is called once per frame
    void Update()
    {
        if(inHighscore == true)
        {
            EnterName();
        }
    }

    private HighScoreEntry FillHighScoreEntrie(string _name, int _highestMulti, int _kills, int _score, bool _fromHuman)
    {
        HighScoreEntry _temp_singleEntrie = new HighScoreEntry(_name, _highestMulti, _kills, _score, _fromHuman, 1);
        return _temp_singleEntrie;
    }

    /// <summary>
    /// Hides name entry, shows the table and adds one widget per entry every 0.5 s; with ten rows,
    /// MainMenu loads about five seconds later.
    /// </summary>
    IEnumerator DisplayHighScoreTable()
    {
        NameEintragen.SetActive(false);
        HighscoreTable.SetActive(true);

        for (int i = 0; i < AllHighScoreEntries.Length; i++)
        {
            audioSource.PlayOneShot(_EnterSound);
            GameObject _tempGameOb = Instantiate(EntryElementGrafix, this.transform.position, this.transform.rotation);
            HighScoreEntrie_UIHandle UI_Handler = _tempGameOb.GetComponent<HighScoreEntrie_UIHandle>();
            HighScoreEntry ScrEntr = AllHighScoreEntries[i];
            UI_Handler.EnterValues(ScrEntr.name, ScrEntr.highestMulti, ScrEntr.kills, ScrEntr.score);
            _tempGameOb.transform.SetParent(this.Parent);
            yield return new WaitForSeconds(0.5f);
        }
        SceneManager.LoadScene("MainMenu");
    }

    private void TextUpdate_LastName()
    {
        LastName.text = "[SUBWEAPON BUTTON] for: " + lastName;
    }
}

/// <summary>
/// Row data built by FillHighScoreEntrie and InitHighscoreSaveGame; only name and score are written
/// to the file.
/// </summary>
public class HighScoreEntry
{
    public string name;
    public int highestMulti;
    public int kills;
    public int score;
    bool fromHuman;
    public int character;

    public HighScoreEntry(string _name, int _highestMulti, int _kills, int _score, bool _fromHuman, int _character)
    {
        this.name = _name;
        this.highestMulti = _highestMulti;
        this.kills = _kills;
        this.score = _score;
        this.fromHuman = _fromHuman;
        this.character = _character;
    }
}
