/*
 * Runs the end credits. Start locks the button and writes completion flags to PlayerPrefs, then a
 * coroutine shows a heading and each credit line in turn. At the end it reveals the picture and
 * unlocks the button.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class FinalCredits : MonoBehaviour
{

    public TMP_Text CreditText;
    public GameObject ThePicture;
    public Button button;
    int someInt;
    // Start is called before the first frame update
    string[] names = new string[11] {"A Game Created by", "TORTALIX GAMES 2021", "and made by", "Jonas Feldmann", "Timo Berger" , "Narrative by Mark Ellison"
     , "Music by Dan Whitmore", "Paintings by Nora Vale", "Cover Art by Ivan Petrov", "Thanks For Playing!",
    string.Empty};
    void Start()
    {
        button.interactable = false;
        PlayerPrefs.SetInt("Durchgespielt_24", 1);

        if(PlayerPrefs.GetInt("Mode") == 1)
        {
            // The hard-mode flag is set only when mode 1 is active and VisitFirstStage has been
            // recorded, which FirstStageVisited writes.
            if(PlayerPrefs.GetInt("VisitFirstStage") == 1)
            {
                PlayerPrefs.SetInt("HardModeBeaten", 1);
            }
        }


        StartCoroutine(CreditPopUp());
    }

    /// <summary>
    /// Timing: 4 seconds for the heading, then 2 seconds per entry. With all 11 entries shown, the
    /// button unlocks after 26 seconds. The empty last entry shows a blank text for its 2 seconds.
    /// </summary>
    IEnumerator CreditPopUp()
    {
        CreditText.text = "HEIDELBERG 1693";
        yield return new WaitForSeconds(4);

        for (int i = 0; i < names.Length; ++i)
        {
            Debug.Log("HÄ:" + names[i] + "  " + i);
            if (names[i] != null)
            {
                CreditText.text = names[i];
                yield return new WaitForSeconds(2);
            }
        }
        ThePicture.SetActive(true);
        button.interactable = true;
    }

}
