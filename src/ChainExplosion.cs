/*
 * Plays a row of explosions that steps sideways by XPos after each blast. PlayExplosion fires the
 * particles, the sound and the Splash trigger. The Explode coroutine then waits Time seconds,
 * lowers Explosions and shifts the object, then plays again until the count runs out and the
 * object deactivates itself.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ChainExplosion : MonoBehaviour
{
    public float Time;
    public float XPos;
    public int Explosions;
    Vector3 OldPosition;

    private Animator animator;
    private SpriteRenderer spriteRenderer;
    private AudioSource audioSource;
    public ParticleSystem particles;

    private void  Awake()
    {
        animator = GetComponent<Animator>();
        audioSource = GetComponent<AudioSource>();
        // The object starts inactive, and Unity cannot start a coroutine on an inactive object, so
        // a caller must activate it before PlayExplosion.
        gameObject.SetActive(false);
    }

    private void OnEnable()
    {
        
    }

    public void SetPosition(Vector3 _newPos)
    {
        transform.position = _newPos;
    }

    public void PlayExplosion()
    {
        particles.Play();
        audioSource.Play();
        animator.SetTrigger("Splash");
        OldPosition = transform.position;
        StartCoroutine(Explode(Time));
    }

    IEnumerator Explode(float _timer)
    {
        yield return new WaitForSeconds(_timer);
        // Explosions is used up, so a second chain needs it set again; e.g. 3 plays at X, X+XPos
        // and X+2·XPos, and 0 or less still plays once.
        Explosions -= 1;
        transform.position = new Vector3(XPos  + OldPosition.x, OldPosition.y, OldPosition.z);

        if (Explosions >= 1)
        {
            PlayExplosion();
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
