/*
 * Runs a timed state loop for a boss while its sprite is visible. Update starts the coroutine for
 * the current value of States. Each coroutine holds CoroutineStarted while it waits, then advances
 * States and clears the flag so the next frame starts the next state. A round goes stand 3 s, aim
 * 1.8 s, reload 3 s and back to stand, about 7.8 s. State 3 plays a hit animation for 1 s and then
 * returns to stand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Tilly : MonoBehaviour
{
  
    public int Health;
    private bool isDead;
    public Enemy_FindPlayer findPlayer;//RayCast to Player
    public ShootBullet Gun;

    private Renderer SpriteRenderer; //Check Sprite in Cameraview

    //States
    private int States;
    private Animator animator;
    
    //CorutineStarted
    private bool CoroutineStarted;


    public GameObject DeathExplosion;

    private Boss_RootManger rootManager;

    private void Awake()
    {
        rootManager = GetComponent<Boss_RootManger>();
        // Used only for its visibility; Update starts no state while the sprite is off screen.
        SpriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        States = 0;
        CoroutineStarted = false;
        DeathExplosion.SetActive(false);
    }

    void Update()
    {
        //STATUS UpdatBereiche
        if (SpriteRenderer.isVisible)
        {

            // Visibility is checked only before a state starts, so a coroutine already running
            // finishes even after the sprite leaves the view.
            if (States == 0 && CoroutineStarted == false)
            {
                StartCoroutine(Stand(3));
            }
            if (States == 1 && CoroutineStarted == false)
            {
                StartCoroutine(Aim(3));
            }
            if (States == 2 && CoroutineStarted == false)
            {
                StartCoroutine(Reload(3));
            }
            if (States == 3 && CoroutineStarted == false)
            {
                StartCoroutine(GetDamage(1));
            }
            if (Input.GetKey(KeyCode.T))
            {
            }

        }

    }

    /// <summary>
    /// Stopping the coroutines leaves States unchanged. Clearing the flag lets Update restart the
    /// interrupted state from its beginning.
    /// </summary>
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }

    IEnumerator GetDamage(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("GetDamage");
        yield return new WaitForSeconds(_timer);
        States = 0;
        CoroutineStarted = false;
    }
    IEnumerator Stand(float _timer)
    {
       
        CoroutineStarted = true;
        yield return new WaitForSeconds(_timer);
        States = 1;
        CoroutineStarted = false;
    }
    IEnumerator Aim(float _timer)
    {
        CoroutineStarted = true;
        // Aim does not use _timer; the three waits add up to 1.8 s.
        yield return new WaitForSeconds(0.5f);
        yield return new WaitForSeconds(1);
        yield return new WaitForSeconds(0.3f);
        States = 2;
        CoroutineStarted = false;
    }
    IEnumerator Reload(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Reload");
        yield return new WaitForSeconds(_timer);
        States = 0;
        CoroutineStarted = false;
    }

}
