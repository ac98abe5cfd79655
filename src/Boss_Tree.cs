/*
 * Runs a timed stand, aim and reload loop while the sprite is visible and adds damage and death.
 * ApplyDamage lowers the Boss_RootManger health by one and writes the result back through
 * SetHealth. At zero, it stops the state loop and plays a death animation of scattered explosions.
 * Health here only mirrors the root manager's value after each hit, and Update drives no states
 * once isDead is set.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Boss_Tree : MonoBehaviour
{
  
    public int Health;
    private bool isDead;
    public ParticleSystem particelBlood;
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
        SpriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        States = 0;
        CoroutineStarted = false;
        DeathExplosion.SetActive(false);
    }

    void Update()
    {
        //STATUS UpdatBereiche
        if (SpriteRenderer.isVisible && isDead == false)
        {

            // Each state coroutine holds CoroutineStarted until it finishes, so only one runs at a
            // time. A round is stand 3 s, aim 1.8 s and reload 3 s.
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
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }

    /// <summary>
    /// Each hit costs exactly 1 of the root manager's health, hard mode's doubled one included,
    /// and always goes to the root manager, even after death.
    /// </summary>
    public void ApplyDamage()
    {
            // Reads the root manager's value rather than this Health, so damage dealt through any
            // other SetHealth call is counted too; for example, 20 becomes 19.
            Health = rootManager.Health - 1;
            particelBlood.Play();
            rootManager.SetHealth(Health);
        if (Health <= 0 && isDead == false)
        {
            // Stopping here cancels the running state coroutine; once dead, Update starts no state
            // again.
            StopParallelFunctions();
            StartCoroutine("DeathAnimation");
        }
    }

    IEnumerator DeathAnimation()
    {
        // Set before the first yield, so it is already true when StartCoroutine returns. A second
        // hit in the same frame therefore does not start another death animation.
        isDead = true;

        // Ten moves 0.25 s apart: the explosion jumps to a new spot around the boss for 2.5 s and
        // is then hidden.
        for (int i = 0; i < 10; i++)
        {
            // Integer Random.Range excludes the upper bound, so the offsets are whole units from
            // -3 to 2 on each axis.
            Vector3 RndPos = new Vector3(Random.Range(-3, 3), Random.Range(-3, 3), 0);
            yield return new WaitForSeconds(0.25f);
            DeathExplosion.SetActive(true);
            DeathExplosion.transform.position = transform.position + RndPos;
        }
        DeathExplosion.SetActive(false);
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
        // _timer is not used here; the three waits total 1.8 s.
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
