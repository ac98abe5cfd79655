/*
 * Fills a stats panel from PlayerPrefs with kills, deaths, a derived kills-per-death value and the
 * game mode. Labels come from the LocalizationManager. The refresh runs at most every 0.5 s of
 * real time, and the panel can also toggle its synopsis submenu.
 */
using UnityEngine;
using TMPro;

public class IngameMenu_UltraMachine : MonoBehaviour
{
    public GameObject OptionMenu;
    public GameObject SynopsisMenu;
    public GameObject DebugMenu;
    public TextMeshProUGUI Text_FleshKills;
    public TextMeshProUGUI Text_Deaths;
    public TextMeshProUGUI Text_HumanWorth;
    public TextMeshProUGUI Text_Mode;
    float NextFrame;
    float UpdateRate = .5f;
    LocalizationManager localizationManager;

    private void Awake()
    {
        DebugMenu.SetActive(false);
        localizationManager = FindObjectOfType<LocalizationManager>();
    }

    private void Update()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the panel still refreshes while the game
        // is paused.
        if (Time.realtimeSinceStartup > NextFrame)
        {
            // GetInt returns 0 for a missing key, so a fresh profile shows zero kills and deaths.
            int _temp_NrOfKills = PlayerPrefs.GetInt("FleshKills");
            int _temp_PlayerDead = PlayerPrefs.GetInt("PlayerDeaths");
            // No deaths count as one. The random 0.1-1 offset changes the value on every refresh.
            float _temp_workOfHuman = (float)_temp_NrOfKills / Mathf.Max(_temp_PlayerDead, 1) + UnityEngine.Random.Range(0.1f, 1f);

            this.Text_FleshKills.text = _temp_NrOfKills.ToString() + " " + localizationManager.GetText("FLESHKILLS");
            this.Text_Deaths.text = _temp_PlayerDead.ToString() + " " + localizationManager.GetText("DEATHS");
            // Example: 12 kills and 3 deaths give 4 plus the offset, e.g. 4.37. With 0 deaths the
            // divisor is 1, giving 12 plus the offset.
            this.Text_HumanWorth.text = _temp_workOfHuman.ToString() + " " + localizationManager.GetText("HUMANWORTH");

            int _temp_mode = PlayerPrefs.GetInt("Mode");

            // Mode 0 shows the normal label; any other value shows the hard label.
            if(_temp_mode == 0)
            {
                this.Text_Mode.text = localizationManager.GetText("NORMAL_MODE");
            }
            else
            {
                this.Text_Mode.text = localizationManager.GetText("HARD_MODE");
            }

            this.NextFrame = Time.realtimeSinceStartup + UpdateRate;
        }
    }

    public void ToggleOptionsMenu()
    {
        
    }

    public void ToggleSynopsisMenu()
    {
        // activeInHierarchy also depends on the parents, so under an inactive parent this call
        // activates the menu rather than closing it.
        SynopsisMenu.SetActive(!SynopsisMenu.activeInHierarchy);
    }
}
