/*
 * Shows or hides the in-game menu canvas on the Menu button, and the cursor visibility and the
 * optional IngameMenu object follow the canvas state.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ToggleIngameMenu : MonoBehaviour {

    public GameObject Canvas;
    public GameObject IngameMenu;

    public EventSystem eventsystem;
    public Button selectedButton;

    void Awake()
    {
        // The canvas is hidden at wake, so the first press opens the menu.
        Canvas.SetActive(false);
    }
    void Update()
    {
        if (Input.GetButtonDown("Menu"))
        {
            Debug.Log("Jupp");
            Canvas.SetActive(!Canvas.activeInHierarchy);
            Cursor.visible = Canvas.activeInHierarchy;

            if(IngameMenu != null)
            {
                IngameMenu.SetActive(Canvas.activeInHierarchy);
            }

            if(selectedButton!=null && eventsystem!=null)
            {
                selectedButton.OnSelect(null);
                selectedButton.Select();
                
            }
        }
    }
}
