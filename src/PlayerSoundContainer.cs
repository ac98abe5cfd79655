/*
 * Keeps the player's clips and four AudioSources and exposes one parameterless method per sound.
 * Each method plays its clip with PlayOneShot, so overlapping sounds on the same source don't cut
 * each other off. Voice lines go through Sound_Voices, and footstep, landing and edge sounds go
 * through Sound_feet. Sword, gun, aim, reload and pickup sounds all share Sound_Sword.
 */
using UnityEngine;

public class PlayerSoundContainer : MonoBehaviour
{
    #region Sounds
    public AudioSource Sound_Voices;
    public AudioSource Sound_feet;
    public AudioSource Sound_Sword;
    public AudioSource Sound_Gun;
    
    public AudioClip FootStep;
    public AudioClip ClimbEdge;
    public AudioClip ClimbHighEdge;
    public AudioClip Landing;
    public AudioClip AimWithGun;
    public AudioClip SwordAttack_0;    
    public AudioClip ReloadGun;
    public AudioClip GrapAmmo;
    public AudioClip GrapHeart;
    public AudioClip GrapKrankesHerz;
    public AudioClip GrapSubweapon;
    public AudioClip Gun_FirstPowderExplosion;

    /// <summary>
    /// Groups the following clip fields under a "Voices" heading in the Inspector.
    /// </summary>
    [Header("Voices")]
    public AudioClip Voice_KrankesHerz;
    public AudioClip Voice_Herz;
    public AudioClip Voice_Tot;
    public AudioClip Voice_FeindBesiegt;
    public AudioClip Voice_Schluessel;
    public AudioClip Voice_Entriegelt;
    public AudioClip Voice_PulverLadung;
    public AudioClip Voice_Verschossen;

    #endregion


    public void VoiceSound_Verschossen()
    {
        Sound_Voices.PlayOneShot(Voice_Verschossen);
    }

    public void VoiceSound_Entriegelt()
    {
        Sound_Voices.PlayOneShot(Voice_Entriegelt);
    }

    public void VoiceSound_Schluessel()
    {
        Sound_Voices.PlayOneShot(Voice_Schluessel);
    }

    public void VoiceSound_KrankesHerz()
    {
        Sound_Voices.PlayOneShot(Voice_KrankesHerz);
    }

    /// <summary>
    /// Plays the clip assigned to Voice_FeindBesiegt.
    /// </summary>
    public void VoiceSound_BossBesiegt()
    {
        Sound_Voices.PlayOneShot(Voice_FeindBesiegt);
    }

    public void VoiceSound_Tot()
    {
        Sound_Voices.PlayOneShot(Voice_Tot);
    }

    public void VoiceSound_PulverLadung()
    {
        Sound_Voices.PlayOneShot(Voice_PulverLadung);
    }

    public void VoiceSound_Herz()
    {
        Sound_Voices.PlayOneShot(Voice_Herz);
    }

    /// <summary>
    /// Goes through Sound_Sword, like the other weapon sounds.
    /// </summary>
    public void Sound_FirstPowder()
    {
        Sound_Sword.PlayOneShot(Gun_FirstPowderExplosion);
    }


    #region soundLogic
    public void Sound_FootStep()
    {

        Sound_feet.PlayOneShot(FootStep);
    }

 

    public void Sound_Landing()
    {
        Sound_feet.PlayOneShot(Landing);
    }

    public void Sound_Sword_1()
    {
        Sound_Sword.PlayOneShot(SwordAttack_0);
    }

    /// <summary>
    /// Plays ClimbEdge on the feet source.
    /// </summary>
    public void Sound_ToEdge()
    {
        Sound_feet.PlayOneShot(ClimbEdge);
    }

    public void Sound_Aim()
    {
        Sound_Sword.PlayOneShot(AimWithGun);
    }

    public void Sound_Reload()
    {
        Sound_Sword.PlayOneShot(ReloadGun);
    }

    public void Sound_GrapAmmo()
    {
        Sound_Sword.PlayOneShot(GrapAmmo);
    }

    public void Sound_GrapHeart()
    {
        Sound_Sword.PlayOneShot(GrapHeart);
    }

    /// <summary>
    /// This is the only method that checks its clip for null first. The others pass their clip to
    /// PlayOneShot unchecked.
    /// </summary>
    public void Sound_GrapSubweapon()
    {
        if(GrapSubweapon != null)
        {
            Sound_Sword.PlayOneShot(GrapSubweapon);
        }
    }

    public void Sound_GrapKrankesHerz()
    {
        Sound_Sword.PlayOneShot(GrapKrankesHerz);
    }
    #endregion
}
