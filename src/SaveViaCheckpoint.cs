using UnityEngine;

public class SaveViaCheckpoint : MonoBehaviour {

    GameObject saveMenu;
    /// <summary>
    /// Set when a checkpoint trigger is entered, cleared on leaving it.
    /// </summary>
    bool allowToSave = false;
    Platformer2DUserControl controls;
    ShowSaveStates showSaveStates;
    bool Bugfix = false;
	// Use this for initialization
	void Start () {
        controls = GetComponent<Platformer2DUserControl>();
		
	}
	
	// Update is called once per frame
	void Update () {

        // Pushing up past 0.25 while allowed disables player input and opens the save menu;
        // DeactivateSaveMenu restores control.
        if(allowToSave && Input.GetAxis("Player1_Vertical") > 0.25f)
        {
            controls.enabled = false;
            saveMenu = FindObjectOfType<ShowSaveStates>(true).gameObject;
            saveMenu.SetActive(true);
        }
	}
    public void DeactivateSaveMenu()
    {
        saveMenu.SetActive(false);
        controls.enabled = true;
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Checkpoint")
        {
            allowToSave = true;
        }
    }
    void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.tag == "Checkpoint")
        {
            allowToSave = false;
        }
    }
}
