/*
 * At start, stores 1 under the PlayerPrefs key named NameOfPlayerPref.
 */
using UnityEngine;

public class UnlockAlternateEndingAchievement : MonoBehaviour {

    public string NameOfPlayerPref;

	// Use this for initialization
	void Start () {

        PlayerPrefs.SetInt(NameOfPlayerPref, 1);
    }
	
}
