/*
 * At scene start, reads the three saved volumes from PlayerPrefs and sets the matching exposed
 * parameters on the sound, music and voice mixers.
 */
using UnityEngine;
using UnityEngine.Audio;

public class InitMusic : MonoBehaviour
{

    public AudioMixer audioMixer_Sound;
    public AudioMixer audioMixer_Music;
    public AudioMixer audioMixer_Voices;

    // Start is called before the first frame update
    void Start()
    {
        // Get values from prefs
        float MusicVolume = PlayerPrefs.GetFloat("MusicVolume");
        float SoundVolume = PlayerPrefs.GetFloat("SoundVolume");
        float VoiceVolume = PlayerPrefs.GetFloat("VoiceVolume");

        // Initialize Mixer-Volume
        audioMixer_Music.SetFloat("MusicVolume", Mathf.Log10(MusicVolume) * 20);
        // 20·log10 turns a linear 0–1 value into decibels: 1 gives 0 dB, 0.5 about -6 dB and 0.1
        // gives -20 dB. A missing key reads as 0, whose Log10 is negative infinity.
        audioMixer_Sound.SetFloat("SoundVolume", Mathf.Log10(SoundVolume) * 20);
        audioMixer_Voices.SetFloat("VoiceVolume", Mathf.Log10(VoiceVolume) * 20);
    }
}
