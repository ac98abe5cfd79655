/*
 * On Start, records in PlayerPrefs that this level was reached, adds a SaveLevelNameToTXT
 * component to the same object and shows the localized level name for three seconds. LevelName
 * works both as the localization key and as the selector for the PlayerPrefs key that gets set.
 * The message appears only when a LocalizationManager exists in the scene.
 */
using UnityEngine;

public class LevelMetaData : MonoBehaviour
{
    public string LevelName;
    MessageOnScreen messageOnScreen;

    void Start()
    {
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
        LocalizationManager localizationManager = FindObjectOfType<LocalizationManager>();
        // The unlock comes before the localization check, so it is written even when no
        // LocalizationManager is found.
        UnlockPlayerPref();

        // A new SaveLevelNameToTXT component is added each time this Start runs, on the same
        // object.
        this.gameObject.AddComponent(typeof(SaveLevelNameToTXT));
        // messageOnScreen is not checked, so a MessageOnScreen must exist whenever a
        // LocalizationManager does.
        if (localizationManager != null)
        {
            messageOnScreen.DisplayText(localizationManager.GetText(this.LevelName), 3.0f);
        }
    }

    /// <summary>
    /// Sets an int flag of 1 under the PlayerPrefs key tied to the matching STAGE_n name. The key
    /// strings differ from the stage names, so this chain is the only place the two are linked. A
    /// LevelName that matches none of the checks writes nothing. Unity writes prefs to disk on a
    /// normal quit or on an explicit PlayerPrefs.Save.
    /// </summary>
    private void UnlockPlayerPref()
    {
        // Every check runs, but the compared names are all distinct, so at most one key is set.
        if(this.LevelName == "STAGE_0")
        {
            PlayerPrefs.SetInt("Odenwald_0", 1);
        }
        if (this.LevelName == "STAGE_1")
        {
            PlayerPrefs.SetInt("Eiterbach_1", 1);
        }
        if (this.LevelName == "STAGE_2")
        {
            PlayerPrefs.SetInt("Schönau_2", 1);
        }
        if (this.LevelName == "STAGE_3")
        {
            PlayerPrefs.SetInt("Kloster_3", 1);
        }
        if (this.LevelName == "STAGE_4")
        {
            PlayerPrefs.SetInt("Heidenloch_4", 1);
        }
        if (this.LevelName == "STAGE_5")
        {
            PlayerPrefs.SetInt("Neckarufer_5", 1);
        }
        if (this.LevelName == "STAGE_6")
        {
            PlayerPrefs.SetInt("AlteBrücke_6", 1);
        }
        if (this.LevelName == "STAGE_7")
        {
            PlayerPrefs.SetInt("Heidelberg_7", 1);
        }
        if (this.LevelName == "STAGE_8")
        {
            PlayerPrefs.SetInt("Untere_8", 1);
        }
        if (this.LevelName == "STAGE_9")
        {
            PlayerPrefs.SetInt("Marstall_9", 1);
        }
        if (this.LevelName == "STAGE_10")
        {
            PlayerPrefs.SetInt("Universität_10", 1);
        }
        if (this.LevelName == "STAGE_11")
        {
            PlayerPrefs.SetInt("HLG_11", 1);
        }
        if (this.LevelName == "STAGE_12")
        {
            PlayerPrefs.SetInt("HLG_Dach_12", 1);
        }
        if (this.LevelName == "STAGE_13")
        {
            PlayerPrefs.SetInt("Himmel_13", 1);
        }
        if (this.LevelName == "STAGE_14")
        {
            PlayerPrefs.SetInt("Felsenmeer_14", 1);
        }
        if (this.LevelName == "STAGE_15")
        {
            PlayerPrefs.SetInt("Heiligenberg_Landeplatz_15", 1);
        }
        if (this.LevelName == "STAGE_16")
        {
            PlayerPrefs.SetInt("Unterwelt_16", 1);
        }
        if (this.LevelName == "STAGE_17")
        {
            PlayerPrefs.SetInt("Uboot_17", 1);
        }
        if (this.LevelName == "STAGE_18")
        {
            PlayerPrefs.SetInt("Kanalisation_18", 1);
        }
        if (this.LevelName == "STAGE_19")
        {
            PlayerPrefs.SetInt("Schlossgarten_19", 1);
        }
        if (this.LevelName == "STAGE_20")
        {
            PlayerPrefs.SetInt("Riesenturm_20", 1);
        }
        if (this.LevelName == "STAGE_21")
        {
            PlayerPrefs.SetInt("Schlosshof_21", 1);
        }
        if (this.LevelName == "STAGE_22")
        {
            PlayerPrefs.SetInt("HotelRitter_22", 1);
        }
        if(this.LevelName == "STAGE_23")
        {
            PlayerPrefs.SetInt("Versailles_23", 1);
        }
    }
}
