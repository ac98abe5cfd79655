/*
 * Drives a zombie enemy through a numbered state machine that runs in Update only while its
 * renderer is visible: 5 walks, 0 stands, 1 telegraphs, 2 attacks, 3 is stunned by a hit, 99
 * throws a projectile, 555 burns and 666 lies dead. Each timed state starts one coroutine, and the
 * CoroutineStarted flag keeps a second one from starting until the first sets the next state and
 * clears the flag. ApplyDamage, ApplyFireDamage and the trigger callback change state from outside
 * the loop, and StopParallelFunctions cancels whatever timed step was running. A dead body hands
 * off to the Flesh component on the same object, which can block revival once its explosion has
 * begun.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class Enemy_Zombie : MonoBehaviour
{
    public bool StartMirrored;
    [Header("The Zombie")]
    public int Health;
    public int Explosion;
    public float standTime;
    public float telegraphTime;
    public float attackTime;
    public float Speed_Min, Speed_Max;
    public float Pushback;
    public float getHitTime; //Gets hit and stunees the enemy for a certain amount of time
    private float Speed;
    [Header("Linked")]
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    private Renderer SpriteRenderer;
    /// <summary>
    /// Holds the current state code. The blocks in Update are separate ifs checked in order, so a
    /// state set by an earlier block is handled by a later block in the same frame.
    /// </summary>
    private int States;
    private Animator animator;
    private bool CoroutineStarted;
    public ChainExplosion chainExplosion;
    public Transform spawnExplosion;
    private PlatformerCharacter2D plattformerCharacter2D;
    public TextMesh textMesh;
    public SensorBox sensorBox;
    public SwordSlash swordSlash;
    public GameObject attackPlayerOnContact;


    [Header("Projectile - Extra Attack")]
    public bool Throw_The_Projectile;
    public Rigidbody2D Projectile;
    public Transform ProjectilePos;
    /// <summary>
    /// Starts at zero, so with Throw_The_Projectile set the first throw becomes available on the
    /// first frame.
    /// </summary>
    private float TimerForProjectileAttack;
    private bool AttackWithProjectile;




    private bool isDead;
    private bool jump;
    private Rigidbody2D rb2D;
    public Scream scream;
    public BoxCollider2D HitBox;
    [Header("Sounds")]
    public AudioSource audioSource;
    public AudioClip AttackSound;
    public AudioClip TelegraphSound;
    public AudioClip AwakenSound;
    Flesh flesh;
    private int CurrentMode;
    private bool autoAwake;
    private CentralSoundEffects centralSoundEffects;
    private void Awake()
    {
        attackPlayerOnContact = this.transform.Find("AttackOnContact").gameObject;
        plattformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        SpriteRenderer = GetComponent<Renderer>();
        rb2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        States = 5;
        CoroutineStarted = false;
        GetRandomSpeed();
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
        // Each instance shifts its telegraph time by up to 0.2 seconds either way. For example, a
        // base of 1.0 becomes some value between 0.8 and 1.2.
        telegraphTime += Random.Range(-0.2f, 0.2f);
        flesh = GetComponent<Flesh>();

        // A mode of 1 turns on automatic revival of dead zombies and the revive sound.
        CurrentMode = PlayerPrefs.GetInt("Mode");

        if(StartMirrored)
        {
            plattformerCharacter2D.Flip();
        }

    }
    private void GetRandomSpeed()
    {
        Speed = Random.Range(Speed_Min, Speed_Max);
    }
    // Update is called once per frame
    void Update()
    {
        if(Throw_The_Projectile && !AttackWithProjectile && Time.time > TimerForProjectileAttack)
        {
            AttackWithProjectile = true;
        }

        // While the zombie is off screen no state advances. Coroutines that are already running
        // still finish and set the next state.
        if (SpriteRenderer.isVisible)
        {
            if (States == 5)
            {
                //Basic Movement
                jump = false;
                attackPlayerOnContact.SetActive(true);

                // The timer is reset as soon as the throw is taken, so the next throw comes 2 to
                // 10 seconds later. It is taken only with no player or enemy ahead, whose checks
                // below would overwrite it.
                if(Throw_The_Projectile && AttackWithProjectile && !sensorBox.PlayerDetected && !sensorBox.EnemyDetected)
                {
                    TimerForProjectileAttack = Time.time + Random.Range(2f, 10f);
                    AttackWithProjectile = false;
                    States = 99;
                }


                //Player ist in sensor
                if (sensorBox.PlayerDetected)
                {
                    // A player ahead always leads to telegraph and attack. It also overrides the
                    // throw state chosen just above.
                    States = 1;
                }
                if (sensorBox.EnemyDetected)
                {
                    // When another enemy is ahead, there is an even chance of standing first or
                    // telegraphing at once.
                    bool rnd = Random.value > 0.5f;

                    if (rnd)
                    {
                        States = 0;
                    }
                    else
                    {
                        States = 1;
                    }
                }



                if (sensorBox.WallDetected)
                {
                    plattformerCharacter2D.Flip();
                }

                textMesh.text = "Movement";

                // Facing is left to the walk direction and wall flips here. Revival turns player
                // tracking back on.
                findPlayer.FlipTowardsPlayer = false;
                if (plattformerCharacter2D.M_FacingRight())
                {
                    plattformerCharacter2D.Move(Speed, false, jump);
                }
                else
                {
                    plattformerCharacter2D.Move(-Speed, false, jump);
                }
            }

            if (States == 0)
            {
                textMesh.text = "Stand";
                plattformerCharacter2D.StopMovement();

                if (!CoroutineStarted)
                {
                    StartCoroutine(Stand(standTime));
                }

                // The Stand coroutine keeps running after this switch. Telegraph then waits,
                // because CoroutineStarted stays true until Stand finishes.
                if (sensorBox.EnemyDetected)
                {
                    States = 1;
                }
            }
            if (States == 1)
            {

                textMesh.text = "Telegraph";
                plattformerCharacter2D.StopMovement();

                // Aim moves on to state 2 after telegraphTime, and Attack returns to walking after
                // attackTime. This makes one full attack cycle.
                if (!CoroutineStarted)
                {
                    StartCoroutine(Aim(telegraphTime));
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

            // Pushback is applied in ApplyDamage before this state is set. This state only holds
            // the stun for getHitTime.
            if (States == 3)
            {
                textMesh.text = "GetHit";

                if (!CoroutineStarted)
                {
                    StartCoroutine(GetHit(getHitTime));
                }
            }

            if(States == 99)
            {
                textMesh.text = "Throw";

                plattformerCharacter2D.StopMovement();

                if (!CoroutineStarted)
                {
                    StartCoroutine(ThrowProjectile(1f));
                }

            }
            // A burning zombie runs at 1.5 times its speed in the direction it faces.
            // ApplyFireDamage has already flipped it around.
            if (States == 555)
            {
                textMesh.text = "Dead";

                if (plattformerCharacter2D.M_FacingRight())
                {
                    plattformerCharacter2D.Move(Speed * 1.5f, false, jump);
                }
                else
                {
                    plattformerCharacter2D.Move(-Speed * 1.5f, false, jump);
                }

                // Once health reaches zero, this call kills the zombie through ApplyDamage. After
                // that, isDead makes any further calls do nothing.
                if (Health <= 0)
                {
                    ApplyDamage(new Vector3(0, 0, 1));
                }
                // Burning lasts a random 1 to 3 seconds before DieInSeconds applies lethal damage.
                if (!CoroutineStarted)
                {
                    float rnd2 = Random.Range(1f, 3f);
                    StartCoroutine(DieInSeconds(rnd2));
                }
            }
            if (States == 666)
            {
                textMesh.text = "Dead";

                attackPlayerOnContact.SetActive(false);

                plattformerCharacter2D.StopMovement();
                animator.ResetTrigger("Attack");

                // Shrinks the hit box to a low, flat shape for the body. AwakeFromTheDead restores
                // the standing size of 0.5 by 1.
                HitBox.size = new Vector2(1f, 0.5f);
                HitBox.offset = new Vector2(0, -0.75f);
                if(CurrentMode == 1 && !autoAwake) //im Challenge Modus wachen untote gleich wieder auf
                {
                    Invoke("AwakeFromTheDead", Random.Range(2.8f, 4.5f));
                    autoAwake = true;
                }

            }

            if (Input.GetKey(KeyCode.T))
            {
            }
        }
    }

    /// <summary>
    /// Ends every running coroutine and clears the guard flag, so the next state can start its own
    /// timer right away.
    /// </summary>
    private void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }

    /// <summary>
    /// Puts the zombie back into its living walking state with the enemy tag and layer 9. It does
    /// not touch health, the hit box or the animator.
    /// </summary>
    public void InitZombie()
    {
        isDead = false;
        
        gameObject.tag = "Enemy";
        gameObject.layer = 9;
        States = 5;
    }

    public void SetFlip()
    {
        plattformerCharacter2D.Flip();
    }

    /// <summary>
    /// Fire is ignored when the zombie is already burning or dead. Otherwise it cancels the current
    /// action and switches to the burn state.
    /// </summary>
    public void ApplyFireDamage()
    {
        if (States != 555)
        {
            if (!isDead)
            {
                Debug.Log("Brenn");
                StopParallelFunctions();
                plattformerCharacter2D.StopMovement();
                States = 555;

                int r = Random.Range(0, 1);

                // Turns the zombie around, so the burning run in state 555 goes the opposite way.
                plattformerCharacter2D.Flip();
                animator.SetTrigger("Burn");
            }
        }
    }


    /// <summary>
    /// Called after a delay by the Invoke in state 666. It undoes the death changes: tag, layer,
    /// hit box, animator flags and contact attack. It then walks again at Speed_Max.
    /// </summary>
    public void AwakeFromTheDead()
    {
        // Once the Flesh explosion has begun, the body stays dead.
        if(flesh.GetExplosionStarted())
        {
            return;
        }

        States = 5;
        particelBlood.Play();

        if(CurrentMode == 1)
        {
            centralSoundEffects.ReviveSound();
        }

        animator.SetBool("Death", false);
        findPlayer.FlipTowardsPlayer = true;
        gameObject.tag = "Enemy";
        gameObject.layer = 9; //Enemy
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        animator.ResetTrigger("Attack");
        animator.ResetTrigger("Aim");
        animator.Play("Walk", 0);

        if (audioSource != null)
        {
            audioSource.PlayOneShot(AwakenSound);
        }
        Speed = Speed_Max;
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0f, 0.25f);

        autoAwake = false;
    }
    /// <summary>
    /// The vector packs two things: z is the damage amount and x is the source's horizontal
    /// position. For example, z = 3 with Health 5 leaves 2 and stuns the zombie. A source at x = 2
    /// hitting a zombie at x = 5 pushes it right.
    /// </summary>
    public void ApplyDamage(Vector3 _PosDamage)
    {
        // After death, more hits do nothing until AwakeFromTheDead or InitZombie clears isDead.
        if(!isDead)
        {
            Health -= (int)_PosDamage.z;
            particelBlood.Play();
            StopParallelFunctions();
            if (Health <= 0)
            {
                States = 666;
                animator.SetTrigger("Die");
                animator.SetBool("Death", true);

                findPlayer.FlipTowardsPlayer = false;

                // Flesh awards the kill score only on its first call, so a zombie that is revived
                // and killed again does not score twice.
                flesh.SetFirstKill();

                if (scream != null)
                {
                    scream.PlayScream();
                }

                //Deaktiviert Lebendkörper
                gameObject.tag = "Flesh";
                // Changing the tag and layer takes the body out of Enemy-tag checks, such as
                // Explosion damage and the burning spread in OnTriggerEnter2D.
                gameObject.layer = 21; //MirrorShield

                isDead = true;

            }
            else
            {
                if (_PosDamage.x < transform.position.x)
                {
                    rb2D.AddForce(Vector2.right * Pushback, ForceMode2D.Impulse);

                }
                else
                {
                    rb2D.AddForce(Vector2.left * Pushback, ForceMode2D.Impulse);
                }
                States = 3;
            }
        }
    }


  
    IEnumerator SearchForPlayer(float _timer)
    {
        animator.SetTrigger("GetHit");
        CoroutineStarted = true;
        yield return new WaitForSeconds(_timer);

        States = 5;
        CoroutineStarted = false;

    }

    /// <summary>
    /// Waits 1 second in the aim pose, triggers the attack and launches after 0.1 seconds. It
    /// returns to walking 0.3 seconds later.
    /// </summary>
    IEnumerator ThrowProjectile(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Aim");

        yield return new WaitForSeconds(_timer);

        animator.SetTrigger("Attack");

        yield return new WaitForSeconds(0.1f);

        if (Projectile != null)
        {
            // Launches diagonally upward on the facing side: (-1, 1) when facing left, (1, 1) when
            // facing right, each scaled by 30 as an impulse.
            if(!plattformerCharacter2D.M_FacingRight())
            CreateBulletDirection(ProjectilePos.position, 1, 30, Vector2.up + Vector2.left, Projectile);
            else
                CreateBulletDirection(ProjectilePos.position, 1, 30, Vector2.up + Vector2.right, Projectile);

        }

        yield return new WaitForSeconds(0.3f);

        States = 5;
        CoroutineStarted = false;
    }

    /// <summary>
    /// Creates the projectile with the zombie's rotation and gives it a single impulse of direction
    /// times speed. The damage argument is not read here.
    /// </summary>
    public void CreateBulletDirection(Vector3 Pos, int _damage, float _speed, Vector3 _direction, Rigidbody2D _projectile)
    {
        Rigidbody2D rbproj = Instantiate(_projectile, Pos, transform.rotation);
        rbproj.AddForce(_direction * _speed, ForceMode2D.Impulse);
    }

    IEnumerator DieInSeconds(float _timer)
    {
        CoroutineStarted = true;

        yield return new WaitForSeconds(_timer);
        // Health is forced to zero so the following hit kills the zombie whatever its remaining
        // health was.
        Health = 0;
        ApplyDamage(new Vector3(0, 0, 10));

        CoroutineStarted = false;
    }

    /// <summary>
    /// Clears pending aim and attack triggers so the hit animation is not followed by an attack
    /// queued before the stun.
    /// </summary>
    IEnumerator GetHit(float _timer)
    {

        animator.ResetTrigger("Attack");
        animator.ResetTrigger("Aim");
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
       
        States = 1;
        CoroutineStarted = false;
    }

    IEnumerator Aim(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Aim");
        if (audioSource != null)
        {
            audioSource.PlayOneShot(TelegraphSound);
        }

        yield return new WaitForSeconds(_timer);

        States = 2;
        CoroutineStarted = false;
    }

    IEnumerator Attack(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Attack");
        if (audioSource != null)
        {
            audioSource.PlayOneShot(AttackSound);
        }

        yield return new WaitForSeconds(_timer);

        // The sword strike happens at the end of the wait, after the attack animation and sound
        // have run for attackTime.
        swordSlash.StartAttack();

        States = 5;
        CoroutineStarted = false;
    }

    /// <summary>
    /// A burning zombie that touches a living enemy sets that enemy on fire and dies at once.
    /// Because health is zeroed first, the zero-damage call still counts as lethal.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Enemy")
        {
            if(States == 555)
            {
                collision.SendMessage("ApplyFireDamage");
                StopAllCoroutines();
                Health = 0;
                ApplyDamage(Vector3.zero);
            }
        }
    }
}
