/*
 * Keeps the volumes of three mixers in step with three UI sliders and stores the slider values in
 * PlayerPrefs. Awake restores the saved values into the sliders and mixers. Each Set method pushes
 * one slider's value to its mixer parameter, and OnDestroy writes the current values back.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

public class MusicVolumeChange : MonoBehaviour
{
    public AudioMixer audioMixer_Sound, audioMixer_Music, audioMixer_Voices;
    public Slider MusicSlider, SoundSlider, VoiceSlider;

    private void Awake()
    {
        float musicLevelToSet = PlayerPrefs.GetFloat("MusicVolume");
        float soundLevelToSet = PlayerPrefs.GetFloat("SoundVolume");
        float voiceLevelToSet = PlayerPrefs.GetFloat("VoiceVolume");
        MusicSlider.value = musicLevelToSet;
        SoundSlider.value = soundLevelToSet;
        VoiceSlider.value = voiceLevelToSet;
        // Linear slider values become decibels via 20·log10: 1 gives 0 dB, 0.5 about −6 dB and 0.1
        // gives −20 dB. A key never saved reads 0, and log10(0) is negative infinity.
        audioMixer_Music.SetFloat("MusicVolume", Mathf.Log10(musicLevelToSet) * 20f);
        audioMixer_Sound.SetFloat("SoundVolume", Mathf.Log10(soundLevelToSet) * 20f);
        audioMixer_Voices.SetFloat("VoiceVolume", Mathf.Log10(voiceLevelToSet) * 20f);
    }

    void Update()
    {
      
    }

    /// <summary>
    /// Values are saved only when this component is destroyed, for example on a scene change.
    /// </summary>
    public void OnDestroy()
    {
        float musicLevelToSave = MusicSlider.value;
        float soundLevelToSave = SoundSlider.value;
        float voiceLevelToSave = VoiceSlider.value;
        PlayerPrefs.SetFloat("MusicVolume", musicLevelToSave);
        PlayerPrefs.SetFloat("SoundVolume", soundLevelToSave);
        PlayerPrefs.SetFloat("VoiceVolume", voiceLevelToSave);
    }

    public void SetMusicLvl()
    {
        float value = MusicSlider.value;
        audioMixer_Music.SetFloat("MusicVolume", Mathf.Log10(value) * 20f);
    }

    public void SetSoundLvl()
    {
        float value = SoundSlider.value;
        audioMixer_Sound.SetFloat("SoundVolume", Mathf.Log10(value) * 20f);
    }

    public void SetVoiceLvl()
    {
        float value = VoiceSlider.value;
        audioMixer_Voices.SetFloat("VoiceVolume", Mathf.Log10(value) * 20f);
    }
}
