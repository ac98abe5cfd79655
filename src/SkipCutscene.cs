/*
 * Lets the player skip a cutscene. Releasing the jump button or Escape plays a one-shot sound and
 * starts a coroutine. After the given delay, the coroutine hides the skip text and makes the
 * LoadLevelAutomaticByTimer on this object change level at once.
 */
using UnityEngine;
using UnityStandardAssets._2D;
using System.Collections.Generic;
using System.Collections;
public class SkipCutscene : MonoBehaviour
{
	private LoadLevelAutomaticByTimer loadLevelAutomaticByTimer;
	private bool skipIsSet;
	public GameObject SkipText;

	private AudioSource oneShots;

	// Start is called before the first frame update
	void Start()
	{
		SkipText=GameObject.Find("SkipText");
		// Start needs an object tagged Music_OneShots that carries an AudioSource.
		oneShots = GameObject.FindGameObjectWithTag("Music_OneShots").GetComponent<AudioSource>();
		loadLevelAutomaticByTimer = GetComponent<LoadLevelAutomaticByTimer>();
	}
	public void SkipCutsceneNow(float _yieldTime)
	{
		StartCoroutine(SkippingProcess(_yieldTime));
	}

	IEnumerator SkippingProcess(float _yieldTime)
    {
		yield return new WaitForSeconds(_yieldTime);
		if (SkipText != null)
		{
			SkipText.SetActive(false);
		}
		loadLevelAutomaticByTimer.secondsToChange = 0;
		loadLevelAutomaticByTimer.ChangeLevel();
		// Update checks this flag and ignores further presses once the level change has been
		// started.
		skipIsSet = true;
	}

	// Update is called once per frame
	void Update()
	{
		if (Input.GetButtonUp("Player1_Jump") || Input.GetKeyUp(KeyCode.Escape))
		{
			if (skipIsSet == false)
			{
				oneShots.Play();
				SkipCutsceneNow(0);
			}
		}
	}
}
