/*
 * Keeps a list of collected Key components on the player. Touching a Key-tagged object adds its
 * Key, shows a localized message, plays the pickup sounds and destroys the key object. Touching a
 * Door-tagged object searches the list for a key whose type equals the door's OpenWith. On a match
 * it opens the door and removes the used key; otherwise it plays the closed sound and shows
 * NO_KEY.
 */
using System.Collections.Generic;
using UnityEngine;

public class KeyManager : MonoBehaviour
{
    public List<Key> Keys = new List<Key>(); 

    Key localKeyCopy;
    MessageOnScreen messageOnScreen;
    LocalizationManager localizationManager;

    public AudioSource audioSource;
    public AudioClip sound_takeKey;
    public AudioClip sound_openDoor;
    public AudioClip sound_DoorIsClosed;

    void Start()
    {
        // PlayerSoundContainer must sit on the same GameObject; the field is declared below Start.
        playerSoundContainer = GetComponent<PlayerSoundContainer>();
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
        localizationManager = FindObjectOfType<LocalizationManager>();
    }
    PlayerSoundContainer playerSoundContainer;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Key"))
        {
            Debug.Log("KeyToPlayer");
            Key tmp_KeyToAdd = collision.gameObject.GetComponent<Key>();
            this.Keys.Add(tmp_KeyToAdd);
            messageOnScreen.DisplayText(localizationManager.GetText("GET_KEY"));
            audioSource.PlayOneShot(sound_takeKey);
            playerSoundContainer.VoiceSound_Schluessel();
            Destroy(collision.gameObject);
        }
        if (collision.CompareTag("Door"))
        {
            bool tmp_DoorOpened = false;
            Door tmp_Door = collision.gameObject.GetComponent<Door>();
            foreach(Key key in Keys)
            {
                if (key.keyType == tmp_Door.OpenWith)
                {
                    messageOnScreen.DisplayText(localizationManager.GetText("OPEN_DOOR"));
                    audioSource.PlayOneShot(sound_openDoor);
                    tmp_Door.OpenDoor(key.keyType);
                    // The key is removed after the foreach, because changing Keys inside the loop
                    // would throw. If several keys match, each one opens the door, and only the
                    // last of them is removed.
                    localKeyCopy = key;
                    playerSoundContainer.VoiceSound_Entriegelt();
                    tmp_DoorOpened = true;
                }
            }
            // If Keys is empty, the loop does not run and the door counts as closed.
            if(tmp_DoorOpened == false)
            {
                audioSource.PlayOneShot(sound_DoorIsClosed);
                messageOnScreen.DisplayText(localizationManager.GetText("NO_KEY"));
            }
            else if(tmp_DoorOpened == true)
            {
                Keys.Remove(localKeyCopy);
            }
        }
    }
}
