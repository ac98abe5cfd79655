/*
 * Sets up and tears down the scene state around a boss fight. Awake takes the boss health bar from
 * Player_Ingame_UI and finds the MusicContainer. It hands the bar to activateObj and calls
 * DeactivateStarObjects. GetOutOfBossFight runs a timed sequence: ignore contact, wait 3 s, play
 * level music, wait 2 s, restore the camera target, then hide the bar and both walls.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class ReturnFromBossFight : MonoBehaviour {

    public SetNewCameraPos setNewCameraPos;
    public GameObject RightWall;
    public GameObject LeftWall;
    public GameObject BossHealthBar;
    public ActivateObj activateObj;
    MusicContainer musicContainer;

	public void GetOutOfBossFight()
    {
        StartCoroutine(TheReturnToNormal());
    }

    IEnumerator TheReturnToNormal()
    {
        activateObj.IgnoreContact();
        yield return new WaitForSeconds(3f);
        musicContainer.PlayLevelMusic();
        yield return new WaitForSeconds(2f);
        // The camera reset is the only optional step; the other references are used without a null
        // check.
        if (setNewCameraPos != null)
        {
            setNewCameraPos.SetOldTarget();
        }
        BossHealthBar.SetActive(false);
        RightWall.SetActive(false);
        LeftWall.SetActive(false);
    }
    private void Awake()
    {
        // This replaces any health bar assigned in the inspector with the one on the UI.
        BossHealthBar = FindObjectOfType<Player_Ingame_UI>().BossHealthBar;
        musicContainer = FindObjectOfType<MusicContainer>();
        activateObj.AddToArray_Activate(BossHealthBar);
        activateObj.DeactivateStarObjects();
    }
}
