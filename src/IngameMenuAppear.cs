/*
 * Opens the pause menu when the Menu button is pressed: shows the menu and the cursor, selects the
 * play button for keyboard or controller navigation and freezes game time.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IngameMenuAppear : MonoBehaviour
{
    private GameObject menu;
    private bool isShowing;
    private AudioMixer audioMixerMusic;
    private GameObject saveMenu;
    private GameObject PlayButton;
    private EventSystem eventSystem;

    private void Start()
    {
        eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        PlayButton = GameObject.Find("Play_Button");
        // FindGameObjectWithTag finds only active objects, so the menu must start active in the
        // scene; it is hidden right after.
        menu = GameObject.FindGameObjectWithTag("IngameMenu");
        menu.SetActive(false);
    }

    private void Update()
    {
        if (Input.GetButtonDown("Menu"))
        {
            menu.SetActive(true);
            Cursor.visible = true;
            eventSystem.SetSelectedGameObject(PlayButton);
            // A timeScale of zero halts physics and scaled timers, while Update and input keep
            // running.
            Time.timeScale = 0;
        }
    }
}
