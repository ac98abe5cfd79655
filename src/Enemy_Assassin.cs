/*
 * Drives a jumping, shooting enemy as an integer state machine whose states only advance while its
 * renderer is visible. In the idle state 5 it starts a telegraph when the sensor box sees the
 * player, or it walks in a random direction (state 88), or it makes a random jump. After a jump,
 * checkForGround waits for landing and then holds back the next jump for a random delay. The
 * telegraph (1) and attack (2) states each run one coroutine at a time, guarded by
 * CoroutineStarted, and the attack fires a projectile and returns to state 5. Lethal damage moves
 * it to state 666, and AwakeFromTheDead restores the living setup.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityStandardAssets._2D;

public class Enemy_Assassin : MonoBehaviour
{
    [Header("The Assasin")]
    public int Health;
    public int Explosion;


    public float standTime;
    public float telegraphTime;
    public float attackTime;

    public float jumpForce;

    public Rigidbody2D projectile;

    private Flesh flesh;
    private Scream scream;
    private GameObject attackPlayerOnContact;

    public Transform[] WayPoints;
    int currentWayPoint;
    public float speed;
    bool isJumping;


    [Header("Linked")]
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    Renderer SpriteRenderer;
    /// <summary>
    /// State codes used below: 5 idle and decide, 88 random walk, 1 telegraph, 2 attack, 666 dead.
    /// </summary>
    int States;
    Animator animator;
    /// <summary>
    /// Set while a state coroutine runs, so Update starts that state's coroutine only once instead
    /// of every frame.
    /// </summary>
    bool CoroutineStarted;
    PlatformerCharacter2D plattformerCharacter2D;

    public TextMesh textMesh;

    public SensorBox sensorBox;
    public SwordSlash swordSlash;
    Rigidbody2D rb2D;

    bool jump;
    /// <summary>
    /// Armed shortly after a jump starts, and cleared by Update once the character is grounded
    /// again.
    /// </summary>
    bool checkForGround;
    bool isDead;
    bool readytoJump;
    bool randomWalk;
    /// <summary>
    /// Walk direction for state 88: 0 moves right (+1), 1 moves left (-1).
    /// </summary>
    int rndWalk;


    void Start()
    {
        flesh = GetComponent<Flesh>();
        scream = GetComponent<Scream>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;

        plattformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        SpriteRenderer = GetComponent<Renderer>();
        animator = GetComponent<Animator>();
        findPlayer = GetComponent<Enemy_FindPlayer>();

        States = 5;
        CoroutineStarted = false;

        readytoJump = true;
        rb2D = GetComponent<Rigidbody2D>();
    }

    void SetReadyToJump()
    {
        readytoJump = true;
    }

    /// <summary>
    /// Ends a random walk only if the enemy is still walking, so a late call cannot override the
    /// telegraph, attack or dead states.
    /// </summary>
    void BackToNormalState()
    {

        if (States == 88)
        {
            States = 5;
        }
    }
    [Header("Sound")]
    public AudioSource audioSource;
    public AudioClip AttackSound;
    public AudioClip JumpSound;

    void Update()
    {
        // Runs even while the enemy is off screen, so a landing is always noticed and the next
        // jump is always re-enabled.
        if (checkForGround)
        {
            if (plattformerCharacter2D.m_Grounded)
            {
                rb2D.velocity = Vector2.zero;
                readytoJump = false;
                checkForGround = false;
                // For example, a delay of 0.9 lets the enemy jump again 0.9 seconds after landing,
                // through SetReadyToJump.
                float delay = Random.Range(0.4f, 1.5f);

                Invoke("SetReadyToJump", delay);
            }
        }


        // All state logic pauses while no camera renders the enemy.
        if (SpriteRenderer.isVisible)
        {
            animator.SetBool("isGrounded", plattformerCharacter2D.m_Grounded);

            if (States == 5)
            {
                animator.SetBool("Move", false);

                jump = false;
                findPlayer.FlipTowardsPlayer = true;
                if (sensorBox.PlayerDetected)
                {
                    if (plattformerCharacter2D.m_Grounded)
                    {
                        // StartJumping leaves CoroutineStarted set, so it has to be cleared here
                        // or the telegraph coroutine would never start.
                        StopParallelFunctions();
                        States = 1;
                    }

                }

                else if (plattformerCharacter2D.m_Grounded && readytoJump)
                {
                    // Random.Range with int arguments excludes the upper bound, so Chance is 0 or
                    // 1, an even split between walking and jumping.
                    int  Chance = Random.Range(0, 2);
                    if (Chance == 0)
                    {
                        rndWalk = Random.Range(0, 2);
                        States = 88;
                        // Clears end-of-walk calls left over from an earlier walk, so the new walk
                        // gets its full time.
                        CancelInvoke("BackToNormalState");
                    }
                    else
                    {
                        readytoJump = false;
                        StartCoroutine(StartJumping(5, true));
                    }

                }

                textMesh.text = "Movement" + readytoJump;
            }
            if (States == 88)
            {
                findPlayer.FlipTowardsPlayer = false;
                if (rndWalk == 0)
                {
                    plattformerCharacter2D.Move(1, false, false);
                }
                else
                {
                    plattformerCharacter2D.Move(-1, false, false);
                }
                if (sensorBox.WallDetected)
                {
                    States = 5;
                }
                if (sensorBox.PlayerDetected)
                {
                    if (plattformerCharacter2D.m_Grounded)
                    {
                        StopParallelFunctions();
                        States = 1;
                    }

                }
                animator.SetBool("Move", true);
                textMesh.text = "Walk";
                // This is queued again on every walking frame, so the first queued call ends the
                // walk about one second after it began.
                Invoke("BackToNormalState", 1);
            }
            if (States == 1)
            {
                findPlayer.FlipTowardsPlayer = false;
                textMesh.text = "Telegraph";
                plattformerCharacter2D.StopMovement();
                animator.SetBool("Move", false);
                if (!CoroutineStarted)
                {
                    StartCoroutine(Aim(telegraphTime));
                }
            }
            if (States == 2)
            {
                animator.SetBool("Move", false);
                findPlayer.FlipTowardsPlayer = false;

                textMesh.text = "Attack";

                if (!CoroutineStarted)
                {
                    StartCoroutine(Attack(attackTime));
                }

            }
            // State 666 only stops ground movement; ApplyDamage does the rest of the dying.
            if (States == 666)
            {
                if (plattformerCharacter2D.m_Grounded)
                {
                    plattformerCharacter2D.StopMovement();
                }
                animator.SetBool("Move", false);
                textMesh.text = "Dead";
             


            }
        }
    }

    /// <summary>
    /// Reverses the death changes in ApplyDamage: state, facing, contact attack, animation, tag and
    /// layer 9.
    /// </summary>
    public void AwakeFromTheDead()
    {
        States = 5;
        findPlayer.FlipTowardsPlayer = true;
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        animator.SetBool("Dead", false);
        animator.Play("Stand", 0);
        gameObject.tag = "Enemy";
        gameObject.layer = 9;
    }

    /// <summary>
    /// The rotation is -_degree around z, and the impulse follows the bullet's up axis. With 90, up
    /// turns clockwise to point right; with -90, it points left. _speed is the impulse size.
    /// </summary>
    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
        // Create a new bullet game object
        Rigidbody2D _bullet = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0f, 0f, -_degree)));

        // Add force to the bullet in the direction it's facing
        _bullet.AddForce(_bullet.transform.up * _speed, ForceMode2D.Impulse);
    }

    /// <summary>
    /// Stops every coroutine on this component, including a running jump or attack, and clears the
    /// guard so the current state can start its coroutine again.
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
    public void ApplyDamage(Vector3 _posDamage)
    {
        // The z component carries the damage amount and is truncated to an int; for example, a z
        // of 2.7 takes 2 health.
        Health -= (int)_posDamage.z;
        particelBlood.Play();
        StopParallelFunctions();
        // isDead keeps the death steps to one run, but health still drops and coroutines still
        // stop on later hits.
        if (Health <= 0 && !isDead)
        {
            States = 666;
            animator.SetBool("Dead", true);
            findPlayer.FlipTowardsPlayer = false;
            gameObject.tag = "Flesh";
            gameObject.layer = 21;
            flesh.SetFirstKill();
            scream.PlayScream();
            attackPlayerOnContact.SetActive(false);




            // Adds a final random jump to the death, after all coroutines were stopped.
            StartCoroutine(StartJumping(5, false));
            isDead = true;
        }
    }
    /// <summary>
    /// The 0.1 second wait gives the body time to leave the ground. If the grounded flag were
    /// checked at once, it could still be set and the jump's velocity would be zeroed.
    /// </summary>
    IEnumerator StartJumping(float _timer, bool _jumpToPlayer)
    {
        CoroutineStarted = true;
        isJumping = true;

        Jump();
        yield return new WaitForSeconds(.1f);

        checkForGround = true;
    }
    void Jump()
    {
        if (audioSource != null)
        {
            audioSource.PlayOneShot(JumpSound);

        }
        // The direction is (lean, 1) with lean between -1 and 1, so the jump tilts randomly left
        // or right, and its force is drawn between 80000 and 100000.
        float lean = Random.Range(-1f, 1f);
        float force = Random.Range(80000f, 100000f);
        plattformerCharacter2D.Jump2(new Vector2(lean, 1), force);
    }

    /// <summary>
    /// Waits _timer seconds and then moves to the telegraph state.
    /// </summary>
    IEnumerator Stand(float _timer)
    {
        CoroutineStarted = true;

        yield return new WaitForSeconds(_timer);
        States = 1;
        CoroutineStarted = false;
    }

    /// <summary>
    /// Plays the aim animation, waits telegraphTime and then hands over to the attack state.
    /// </summary>
    IEnumerator Aim(float _timer)
    {

        CoroutineStarted = true;

        animator.SetTrigger("Aim");

        yield return new WaitForSeconds(_timer);
        States = 2;
        CoroutineStarted = false;
    }

    IEnumerator Attack(float _timer)
    {
        CoroutineStarted = true;

        animator.SetTrigger("Attack");
        yield return new WaitForSeconds(_timer);


        // The bullet spawns half a unit above the enemy and one unit to the side it faces, so it
        // starts clear of the enemy's body.
        Vector3 yValue = new Vector3(0, 0.5f, 0);
        if (plattformerCharacter2D.M_FacingRight())
        {
            CreateBullet(transform.position + yValue + Vector3.right, 1, 10, 90);
        }
        else
        {
            CreateBullet(transform.position + yValue + Vector3.left, 1, 10, -90);
        }
        if (audioSource != null)
        {
            audioSource.PlayOneShot(AttackSound);

        }
        // The one second pause after the shot keeps the enemy in state 2 before it jumps or walks
        // again.
        yield return new WaitForSeconds(1);


        readytoJump = true;

        States = 5;
        CoroutineStarted = false;
    }
}
