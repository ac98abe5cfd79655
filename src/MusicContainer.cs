/*
 * Switches between level and boss music by changing which of two music objects is active. It can
 * also swap the level track's clip and play one-shot effects. Start fetches the level AudioSource
 * and begins with level music.
 */
using UnityEngine;

public class MusicContainer : MonoBehaviour
{
    public GameObject Level_Music;
    public GameObject Boss_Music;
    public AudioSource OneShots;
    public AudioClip VictorySound;
    private AudioSource levelMusicAudioSource;

    // Start is called before the first frame update
    void Start()
    {
        levelMusicAudioSource = Level_Music.GetComponent<AudioSource>();
        PlayLevelMusic();
    }

    public void SetnewLevelMusic(AudioClip _newAudioClip, bool _playSong)
    {
        // Without _playSong, the new clip waits until the source plays again.
        levelMusicAudioSource.clip = _newAudioClip;
        if(_playSong)
        {
            levelMusicAudioSource.Play();
        }

    }

    public void PlayLevelMusic()
    {
        Level_Music.SetActive(true);
        Boss_Music.SetActive(false);
    }

    /// <summary>
    /// The victory tune reuses the boss music source: it activates that source, plays the clip once
    /// and turns looping off, which stays off for that source afterwards.
    /// </summary>
    public void PlayVictoryTune()
    {
        PlayBossMusic();
        AudioSource bossSource = Boss_Music.GetComponent<AudioSource>();
        bossSource.clip = VictorySound;
        bossSource.Play();
        bossSource.loop = false;
    }

    public void PlayBossMusic()
    {
        Level_Music.SetActive(false);
        Boss_Music.SetActive(true);
    }

    public void OneShot(AudioClip _newAudioClip)
    {
        OneShots.PlayOneShot(_newAudioClip);
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
