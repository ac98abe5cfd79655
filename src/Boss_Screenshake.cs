/*
 * Shakes the camera for 0.5 s and optionally plays a particle effect and a hit sound, either when
 * ShakeCam is called or when the G key is pressed.
 */
using UnityEngine;

public class Boss_Screenshake : MonoBehaviour
{
    //Schattencamera
    private CameraShake cameraShake;

    [Header("Sound")]
    public AudioSource TheOneAudioSource;
    public AudioClip HitSound;
    [Header("Particle")]
    public ParticleSystem particleSystem;
    void Start()
    {
        // Looked up only once, so a CameraShake must exist in the scene when this starts.
        cameraShake = FindObjectOfType<CameraShake>();
    }


    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            ShakeCam();
        }
    }

    public void ShakeCam()
    {
        cameraShake.shakeDuration = 0.5f;
        if (particleSystem != null)
        {
            particleSystem.Play();
        }

        if (TheOneAudioSource != null && HitSound != null)
        {
            TheOneAudioSource.PlayOneShot(HitSound);
        }
    }

}
