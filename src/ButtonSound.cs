/*
 * Plays a UI sound when a control is hovered by the pointer or selected by navigation, using the
 * AudioSource on the object tagged Music_OneShots found in Start.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonSound : MonoBehaviour, IPointerEnterHandler, ISelectHandler
{
    public AudioClip UISound;
    public float Volume;
    private AudioSource audiosource;

    private void Start()
    {
        audiosource = GameObject.FindGameObjectWithTag("Music_OneShots").GetComponent<AudioSource>();
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (audiosource != null)
        {
            audiosource.PlayOneShot(UISound, Volume);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if(audiosource != null)
        {
            audiosource.PlayOneShot(UISound, Volume);
        }
    }
}
