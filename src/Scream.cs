/*
 * Plays one clip at random from screams on audioSource.
 */
using UnityEngine;

public class Scream : MonoBehaviour {

    public AudioClip[] screams;
    public AudioSource audioSource;
    public void PlayScream()
    {
        int whichScreamIndex = 0;

        // Index 0 is read here, so the array needs at least one element. The int Random.Range
        // excludes its maximum, which keeps the index within 0 to Length-1.
        if(screams[0] != null)
        {
            whichScreamIndex = Random.Range(0, screams.Length);
        }

        if(audioSource != null)
        {
            audioSource.PlayOneShot(screams[whichScreamIndex]);
        }
    }
}
