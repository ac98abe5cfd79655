/*
 * Plays the clip at a given index on voiceAudio; CutsceneTextChanger calls it with its text index,
 * and empty clip slots play nothing.
 */
using UnityEngine;

public class CutsceneVoice : MonoBehaviour
{
    public AudioClip[] audioClips;
    public AudioSource voiceAudio;
    
    public void PlayVoiceSample(int _number)
    {
        if(voiceAudio != null && audioClips[_number] != null) {voiceAudio.PlayOneShot(audioClips[_number]);}
        
    }
    
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
