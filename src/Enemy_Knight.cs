/*
 * Patrols a knight between two x positions and attacks with a sword or a gun. Each state runs one
 * coroutine, guarded by CoroutineStarted, and a recursive coroutine pushes it from patrol into a
 * telegraph every 1 to 5 seconds. Ordinary hits cost one health, interrupt the current coroutine
 * and push the body back. At zero health the knight kneels, and a parasite is shown for
 * respawnAfterDeath seconds. If the parasite's health reaches zero, the body is destroyed;
 * otherwise the knight stands up with full health. All state logic runs only while the renderer is
 * visible.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityStandardAssets._2D;

public class Enemy_Knight : MonoBehaviour
{
    [Header("The Knight")]
    public int Health;
    public int Explosion;


    public float standTime;
    public float telegraphTime;
    public float aimTime;
    public float attackTime;
    public float respawnAfterDeath;
    public float Speed_Min;
    public float Speed_Max;
    /// <summary>
    /// Drawn once in Start between Speed_Min and Speed_Max, so each knight keeps its own patrol
    /// speed.
    /// </summary>
    float Speed;


    [Header("Linked")]
    public LivingThing parasite;
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    Renderer SpriteRenderer;
    /// <summary>
    /// State codes: 5 patrol, 0 stand, 1 sword telegraph, 2 sword attack, 3 gun aim, 666 kneeling
    /// after death.
    /// </summary>
    int States;
    Animator animator;
    bool CoroutineStarted;
    public ChainExplosion chainExplosion;
    public Transform spawnExplosion;
    PlatformerCharacter2D plattformerCharacter2D;

    public TextMesh textMesh;

    public SensorBox sensorBox;
    public SwordSlash swordSlash;

    bool isDead;

    bool jump;
    Rigidbody2D rb2D;
    public Transform RightPosition;
    public Transform LeftPosition;
    bool MoveRight;
    /// <summary>
    /// Health captured at Start, restored when the knight stands up again.
    /// </summary>
    int OldHealth;

    public Transform bulletSpawn;
    ShootBullet shootBullet;
    GameObject attackPlayerOnContact;
    Flesh flesh;
    void Start()
    {
        flesh = GetComponent<Flesh>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        plattformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        SpriteRenderer = GetComponent<Renderer>();
        shootBullet = GetComponent<ShootBullet>();
        rb2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        States = 5;
        CoroutineStarted = false;
        GetRandomSpeed();
        OldHealth = Health;
        StartCoroutine(AttackInterval());

        parasite.gameObject.SetActive(false);
    }

    void GetRandomSpeed()
    {
        Speed = Random.Range(Speed_Min, Speed_Max);
    }

    /// <summary>
    /// Waits a random 1 to 5 seconds and then starts a telegraph, but only if the knight is still
    /// patrolling; then it schedules itself again.
    /// </summary>
    IEnumerator AttackInterval()
    {
        float randomTime = Random.Range(1f, 5f);
        yield return new WaitForSeconds(randomTime);
        if (States == 5)
        {
            States = 1;
        }
        StartCoroutine(AttackInterval());
    }
    void Update()
    {
        // Checked every frame, visible or not, so destroying the parasite also ends the knight.
        if (parasite.Health <= 0)
        {
            flesh.scriptedActivation = false;
            flesh.DestroyBody();
        }
        if (SpriteRenderer.isVisible)
        {
            if (States == 5)
            {
                jump = false;
                animator.SetBool("Aim", false);
                // Returning skips the rest of this frame's patrol movement, so the knight does not
                // step while its telegraph begins.
                if (sensorBox.PlayerDetected)
                {
                    findPlayer.FlipTowardsPlayer = false;
                    States = 1;
                    return;
                }
                if (sensorBox.EnemyDetected)
                {
                    findPlayer.FlipTowardsPlayer = false;
                    States = 1;
                    return;
                }
                // Pressing Q switches from patrol to the gun attack.
                if (Input.GetKeyDown(KeyCode.Q))
                {
                    States = 3;
                }

                textMesh.text = "Movement";
                findPlayer.FlipTowardsPlayer = true;
               
                if (MoveRight)
                {
                    plattformerCharacter2D.SimpleMove(Speed);

                    // The direction turns only once the knight is past a bound, so it overshoots
                    // each bound by up to one frame's movement.
                    if (transform.position.x > RightPosition.position.x)
                    {
                        MoveRight = false;
                    }
                }
                else
                {
                    plattformerCharacter2D.SimpleMove(-Speed);
                    if (transform.position.x < LeftPosition.position.x)
                    {
                        MoveRight = true;
                    }
                }
                
            }
            // Standing lasts standTime and then returns to patrol.
            if (States == 0)
            {
                textMesh.text = "Stand";
                plattformerCharacter2D.StopMovement();
                if (!CoroutineStarted)
                {
                    StartCoroutine(Stand(standTime));
                }
            }
            if (States == 1)
            {
                textMesh.text = "Telegraph";
                plattformerCharacter2D.StopMovement();
                
                if (!CoroutineStarted)
                {
                    StartCoroutine(Aim(telegraphTime));
                }
            }

            // Uses the same "Telegraph" label as state 1, but leads to the gun attack.
            if (States == 3)
            {
                textMesh.text = "Telegraph";
                plattformerCharacter2D.StopMovement();
                if (!CoroutineStarted)
                {
                    StartCoroutine(AimGun(aimTime));
                }
            }
            if (States == 2)
            {
                textMesh.text = "Attack";
                plattformerCharacter2D.StopMovement();
                if (!CoroutineStarted)
                {
                    StartCoroutine(Attack(attackTime));
                }
                        
            }
            // While kneeling, ApplyDamage ignores hits because isDead is set, so only the parasite
            // can be damaged.
            if (States == 666)
            {
                textMesh.text = "Dead";
                plattformerCharacter2D.StopMovement();
          

                if (!CoroutineStarted)
                {
                    StartCoroutine(KneelToStand(respawnAfterDeath));
                }
            }


        }
    }
    /// <summary>
    /// Stops every coroutine on this knight and clears the guard, so the current state's coroutine
    /// starts again on the next visible frame.
    /// </summary>
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;

    }


    /// <summary>
    /// _posDamag xy is Damage Position, z is damage Number
    /// </summary>
    /// <param name="_posDamage"></param>
    public void ApplyDamage(Vector3 _PosDamage)
    {
        // A hit during a telegraph restarts it: the state stays 1, the guard is cleared, and
        // Update starts Aim again with the full telegraphTime.
        if (!isDead)
        {
            // Each hit costs exactly one health; the damage amount in the vector's z is not used.
            Health -= 1;
            particelBlood.Play();
            StopParallelFunctions();



            if (Health <= 0)
            {
                States = 666;
                animator.SetBool("isDead", true);
                animator.SetTrigger("Kneel");
                findPlayer.FlipTowardsPlayer = false;
                gameObject.tag = "Flesh";
                isDead = true;
              

    
            }
            else
            {
                // An impulse of 5 pushes the body opposite to its facing: right when it faces
                // left, and left when it faces right.
                if(!plattformerCharacter2D.M_FacingRight())
                {
                
                    rb2D.AddForce(Vector2.right * 5f, ForceMode2D.Impulse);
                }
                else
                {
                   
                    rb2D.AddForce(Vector2.left * 5, ForceMode2D.Impulse);
                }
              
            }


        }


    }
    /// <summary>
    /// Disables contact damage and shows the parasite, waits _timer seconds, then restores health,
    /// patrol, facing and contact damage and hides the parasite again. The tag becomes
    /// "Enemy_Armor".
    /// </summary>
    IEnumerator KneelToStand(float _timer)
    {
        CoroutineStarted = true;
        attackPlayerOnContact.SetActive(false);
        parasite.gameObject.SetActive(true);
        yield return new WaitForSeconds(_timer);

        isDead = false;
        gameObject.tag = "Enemy_Armor";
        Health = OldHealth;
        States = 5;
        findPlayer.FlipTowardsPlayer = true;
        animator.SetBool("isDead", false);
        attackPlayerOnContact.SetActive(true);
        parasite.gameObject.SetActive(false);
        CoroutineStarted = false;
    }
    IEnumerator SearchForPlayer(float _timer)
    {
        animator.SetTrigger("GetHit");
        CoroutineStarted = true;

        yield return new WaitForSeconds(_timer);
        States = 5;
        CoroutineStarted = false;
    }
    IEnumerator GetHit(float _timer)
    {
        animator.SetTrigger("GetHit");
        CoroutineStarted = true;

        yield return new WaitForSeconds(_timer);
        States = 5;
        CoroutineStarted = false;
    }
    IEnumerator Stand(float _timer)
    {
        CoroutineStarted = true;

        yield return new WaitForSeconds(_timer);
        States = 5;
        CoroutineStarted = false;
    }


    /// <summary>
    /// The guard stays set when this hands over, so Update does not restart the aim while
    /// AttackWithGun runs.
    /// </summary>
    IEnumerator AimGun(float _timer)
    {
        CoroutineStarted = true;

        animator.SetBool("AimGun", true);

        yield return new WaitForSeconds(_timer);

        StartCoroutine(AttackWithGun(attackTime));
    }

    IEnumerator AttackWithGun(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("FireGun");
        if (shootBullet != null)
        {

            Debug.Log("Shoot");
            // The bullet is fired at speed 20, straight right or left from bulletSpawn according
            // to facing.
            float speed = 20;
            if (plattformerCharacter2D.M_FacingRight())
            {
                shootBullet.ShootToDirection(bulletSpawn.position, Vector2.right, speed);
            }
            else
            {
                shootBullet.ShootToDirection(bulletSpawn.position, Vector2.left, speed);
            }

        }
        animator.SetBool("AimGun", false);
        // Waits attackTime after the shot before returning to patrol.
        yield return new WaitForSeconds(_timer);

        States = 5;
        CoroutineStarted = false;
    }


    /// <summary>
    /// Holds the aim pose for telegraphTime, then switches to the sword attack.
    /// </summary>
    IEnumerator Aim(float _timer)
    {

        CoroutineStarted = true;

        animator.SetBool("Aim", true);

        yield return new WaitForSeconds(_timer);
        States = 2;
        CoroutineStarted = false;
    }

    /// <summary>
    /// Starts the sword slash with the animation, clears the aim pose and returns to patrol after
    /// attackTime.
    /// </summary>
    IEnumerator Attack(float _timer)
    {
        CoroutineStarted = true;

        animator.SetTrigger("Attack");
        swordSlash.StartAttack();
        animator.SetBool("Aim", false);
        yield return new WaitForSeconds(_timer);



        States = 5;
        CoroutineStarted = false;
    }
}
