using UnityEngine;

/// <summary>
/// Plays the clip once each time the animation reaches the given frame; leaving that frame re-arms
/// it, so a looping animation plays it on every pass.
/// </summary>
public class playSoundOnFrame : MonoBehaviour
{
    public int Frame;
    public SimpleAnimation simpleAnimation;
    public AudioSource audioSource;
    public AudioClip audioClip;
    bool hasPlayed;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
        if(simpleAnimation.GetCurrentSprite() == Frame && hasPlayed == false)
        {
            audioSource.PlayOneShot(audioClip);
            hasPlayed = true;
        }

        if (simpleAnimation.GetCurrentSprite() != Frame)
        {
            hasPlayed = false;
        }


    }
}
