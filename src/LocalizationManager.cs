using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the texts of every language from Resources/Languages and gives the text of a key in the
/// language whose languageID is currentLanguageID (0 English, 1 Deutsch).
/// </summary>
public class LocalizationManager : MonoBehaviour
{
    public static LocalizationManager Instance;

    public int currentLanguageID;
    public List<Language> languages = new List<Language>();

    private void Awake()
    {
        Instance = this;
        JsonUtility.FromJsonOverwrite(Resources.Load<TextAsset>("Languages").text, this);
        // The choice of an earlier scene or run, kept by OnDestroy.
        currentLanguageID = PlayerPrefs.GetInt("Language", currentLanguageID);
    }

    private void OnDestroy()
    {
        PlayerPrefs.SetInt("Language", currentLanguageID);
    }

    /// <summary>
    /// A key missing in the current language comes back unchanged, so the gap shows on screen.
    /// </summary>
    public string GetText(string key)
    {
        for (int i = 0; i < languages.Count; i++)
        {
            if (languages[i].languageID == currentLanguageID)
            {
                for (int j = 0; j < languages[i].textKeyValueList.Count; j++)
                {
                    if (languages[i].textKeyValueList[j].key == key)
                    {
                        return languages[i].textKeyValueList[j].value;
                    }
                }
            }
        }
        return key;
    }
}
