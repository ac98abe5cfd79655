using UnityEngine;
using UnityEngine.UI;
using TMPro;

/// <summary>
/// Button target that closes the checkpoint save menu.
/// </summary>
public class InteractWithPlayer : MonoBehaviour
{
    GameObject Player1;
    SaveViaCheckpoint saveViaCheckpoint;

    // Start is called before the first frame update
    void Start()
    {
        // Requires an object named Player_1 with a SaveViaCheckpoint somewhere below it.
        this.Player1 = GameObject.Find("Player_1");
        this.saveViaCheckpoint = this.Player1.GetComponentInChildren<SaveViaCheckpoint>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void PlayerControlsAfterSaving()
    {
        this.saveViaCheckpoint.DeactivateSaveMenu();
    }
}
