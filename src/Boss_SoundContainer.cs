/*
 * Plays one clip from Clips, chosen by index, on the boss's audio source.
 */
using UnityEngine;

public class Boss_SoundContainer : MonoBehaviour
{
    public AudioSource TheOneAudioSourceOnBoss;
    public AudioClip[] Clips;

    public void PlaySounds(int _nr)
    {
        // _nr must be a valid index into Clips; a null clip or a missing source plays nothing.
        if (Clips[_nr]!=null && TheOneAudioSourceOnBoss !=null)
        {
            TheOneAudioSourceOnBoss.PlayOneShot(Clips[_nr]);
        }
    }

    void Start()
    {

    }

    void Update()
    {

    }
}
