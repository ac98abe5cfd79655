/*
 * Plays shared one-shot sound effects: other scripts look this component up and call one method
 * per game event, and each method plays its clip once on the AudioSource fetched in Start.
 */
using UnityEngine;

public class CentralSoundEffects : MonoBehaviour
{
    public static CentralSoundEffects centralSoundEffects_Instance;
    public AudioSource audioSource;
    public AudioClip explosionSound;
    public AudioClip spawnEnemySound;
    public AudioClip BigShotSound;
    public AudioClip Hit_Checkpoint;
    public AudioClip DeathOfLenkschädelSound;
    public AudioClip ReflectProjectileSound;
    public AudioClip ReactivationSound;

    private void Awake()
    {
    }

    private void Start()
    {
        // Start replaces any AudioSource set in the inspector with the one on this object.
        audioSource = GetComponent<AudioSource>();
    }

    /// <summary>
    /// Only this method and PlayExplosionSound check for a missing AudioSource; the others require
    /// one on this object.
    /// </summary>
    public void ReviveSound()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(ReactivationSound);
        }
    }

    public void PlayExplosionSound()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(explosionSound);
        }
    }

    public void DeathOfLenkSchädelSound()
    {
        audioSource.PlayOneShot(DeathOfLenkschädelSound);
    }

    public void PlayBigShotSound()
    {
        audioSource.PlayOneShot(BigShotSound);
    }

    public void PlayCheckpointSound()
    {
        audioSource.PlayOneShot(Hit_Checkpoint);
    }

    public void PlaySpawnSound()
    {
        audioSource.PlayOneShot(spawnEnemySound);
    }

    public void PlayReflectionSoun()
    {
        audioSource.PlayOneShot(ReflectProjectileSound);
    }
}
