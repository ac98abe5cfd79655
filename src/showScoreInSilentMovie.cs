/*
 * Each frame, shows the score and combo from the TemporaryData asset in Resources, and the
 * highscore from PlayerPrefs, zero-padded in three text fields. It also adds a SaveLevelNameToTXT
 * component at start.
 */
using UnityEngine;
using TMPro;
using UnityStandardAssets._2D;

public class showScoreInSilentMovie : MonoBehaviour
{
	public TextMeshPro score;
	public TextMeshPro hiScore;
	public TextMeshPro multi;

	private TemporaryData tmp_Data;

	private void Start()
	{
		 tmp_Data = Resources.Load("ScriptableObjects/TemporaryData") as TemporaryData;

		gameObject.AddComponent(typeof(SaveLevelNameToTXT));
	}

	private void Update()
	{
		int scorenumber = tmp_Data.Score;
		int combonumber = tmp_Data.Combo;
		int highscorenumber = PlayerPrefs.GetInt("NEW_Highscore");

		// PadLeft only pads, e.g. 1234 becomes 00001234, while longer numbers show in full; a
		// missing highscore key reads as 0.
		score.text = "Score:" + scorenumber.ToString().PadLeft(8, '0');
		hiScore.text = "HI: " + highscorenumber.ToString().PadLeft(8, '0');
		multi.text = "Combo: " + combonumber.ToString().PadLeft(4, '0')+"X";
	}
}
