/*
 * Plays the boss's sub attack by firing the SubAttack animator trigger and, if an audio source is
 * set, its sound.
 */
using UnityEngine;

public class Boss_SubAttack : MonoBehaviour
{
    public AudioClip audioForSubAttack;
    public Animator animator;
    public AudioSource audioSource;


    public void SubAttackAnimation()
    {
        // animator must be assigned; only the sound is optional.
        animator.SetTrigger("SubAttack");
        if(audioSource != null)
        {
            audioSource.PlayOneShot(audioForSubAttack);
        }
    }
}
