/*
 * Shows a stored message while the player stands in the trigger and hides it when the player
 * leaves.
 */
using UnityEngine;
using UnityEngine.UI;

public class TriggerMessage : MonoBehaviour {

    public MessageOnScreen messageOnScreen;

    [TextArea(15, 20)]
    public string message;

    void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Buttons are checked only on entry, so holding attack later, while already inside, shows
        // nothing.
        if(collision.tag == "Player" && (Input.GetButton("Player1_Attack") || Input.GetMouseButton(0)))
        {
            messageOnScreen.ActivateText();
            messageOnScreen.DisplayConstantText(message);
        }
    }

    void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            messageOnScreen.DeactivateText();
        }
    }

}
