/*
 * In Awake, fetches all save games from the LoadAndSave component on the same object and writes
 * each slot's level number into one of five text fields. Calling loadSaveData again refreshes the
 * display.
 */
using UnityEngine;
using TMPro;
using UnityStandardAssets._2D;

public class ShowSaveStates : MonoBehaviour
{
    public TextMeshProUGUI Location1;
    public TextMeshProUGUI Location2;
    public TextMeshProUGUI Location3;
    public TextMeshProUGUI Location4;
    public TextMeshProUGUI Location5;
    private LoadAndSave loadAndSave;
    private GameData[] saveStates = new GameData[5];


	private void Awake()
	{
        loadAndSave = GetComponent<LoadAndSave>();
        loadSaveData();
	}

    public void loadSaveData()
    {
        saveStates = loadAndSave.GetAllSaveGames();
        DisplayValuesOnGuiElement();
    }

    public void DisplayValuesOnGuiElement()
    {
        // Indexes 0 to 4 directly, so the returned array needs at least five non-null entries.
        Location1.text = saveStates[0].levelNumber.ToString();
        Location2.text = saveStates[1].levelNumber.ToString();
        Location3.text = saveStates[2].levelNumber.ToString();
        Location4.text = saveStates[3].levelNumber.ToString();
        Location5.text = saveStates[4].levelNumber.ToString();
    }
}
