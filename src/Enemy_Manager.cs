/*
 * Runs an enemy's movement and attack timing: Update rebuilds a velocity from walking and
 * knockback, and FixedUpdate writes it to the Rigidbody2D. Nothing moves until
 * LivingThing.isActivated is true and the starting phase has ended. An attack is a state sequence
 * driven by Invoke: StartAttack moves from Movement to Attack_Anticipation, DealDamage follows
 * after the telegraph time and sets Attack, and ReturnToMove restores Movement 0.4 seconds later.
 * GetState and GetLookRight feed AI_Sensors, which shows the state and aims its rays by the facing
 * direction.
 */
using UnityEngine;

public class Enemy_Manager : MonoBehaviour
{
    enum EnemyStates {Movement, GetHit, Attack, Locked, Attack_Anticipation, Dead, Ready }
    /// <summary>
    /// Defaults to Movement, the first enum value, so StartAttack can run before any state is set.
    /// </summary>
    EnemyStates enemyStates; 

    [Header("Player ")]
    public Transform PlayerPos;
    Vector3 StartPos;

    [Header("Facing Direction ")]
    public bool LookRight;

    [Header("Attributes ")]
    public int Health;
    public float Speed;

    [Header("Attack ")]
    public float AttackRate;
    float AttackTimer;
    bool readyToAttack;
    public int Damage;
    

    Vector2 newVelocity;

    public bool DoWalk;
    public bool DoAttack;
    public bool IsDead;

    [Header("Push When Attacked ")]
    private bool DoPushByForce;
    public float PushStrength = 1;
    private float PushRate;
    private float PushTimer;
    private Vector2 PushDirection;

    float IsStunnedRate;
    float StunnedTimer;
    public bool IsStunned;

    Rigidbody2D rb2D;
    Animator animator;
    BoxCollider2D collider;
    SpriteRenderer spriteRenderer;
    AI_Sensors aiSensors;

    [Header("Childs ")]
    AI_Enemy AI;

    bool StopAttack;

    bool DamageDirection;

    public bool StartingPhase;
    public float StartingPhaseLenght;
    private float StartingPhaseEnd;

    LivingThing livingThing;

    void Start()
    {

        LookRight = true;
        IsDead = false;
        DoPushByForce = false;


        //assigning Components
        spriteRenderer = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        collider = GetComponent<BoxCollider2D>();
        rb2D = GetComponent<Rigidbody2D>();
        aiSensors = GetComponent<AI_Sensors>();
        livingThing = GetComponent<LivingThing>();
        AI = GetComponent<AI_Enemy>();

        // Keeps the body from sleeping while its velocity is written each FixedUpdate.
        rb2D.sleepMode = RigidbodySleepMode2D.NeverSleep;

        //Setting Timer for starting Phase
        StartingPhaseEnd = Time.time + StartingPhaseLenght;

    }

    void Update()
    {

        newVelocity = Vector2.zero; //hier wird die neue Velocity resetet damit das Objekt bei keiner Eingabe auch stoppt 


        // Ends the starting phase once StartingPhaseLenght seconds have passed since Start and
        // clears the animator flag.
        if (StartingPhase && Time.time > StartingPhaseEnd)
        {
            animator.SetBool("StartingPhase", false);
            StartingPhase = false;
        }


        if (livingThing.isActivated && !StartingPhase)
        {
            if (DoPushByForce)
            {
                // Knockback is added on top of walking each frame until PushTimer passes; SetPush
                // sets both direction and duration.
                newVelocity += PushDirection * PushStrength;

                if (Time.time > PushTimer)
                {
                    DoPushByForce = false;
                }
            }

            // readyToAttack only turns true here; StartAttack clears it and moves AttackTimer
            // AttackRate seconds ahead.
            if (Time.time > AttackTimer)
            {
                readyToAttack = true;
            }


            if (DoWalk == true)
            {
                 Walk();
            }
            FlipSprite();
        }


    }
    void FixedUpdate()
    {
        rb2D.velocity = newVelocity;
    }

    public bool GetReadyToAttack()
    {
        return readyToAttack;
    }

    void SetPush(Vector2 _direction, float _rate)
    {

        PushDirection = _direction;
        PushTimer = Time.time + _rate;
        DoPushByForce = true;
    }

    void ChangeState()
    {
        enemyStates = EnemyStates.Movement;
        DoWalk = true;
    }

    public string GetState()
    {

        string enemyState = enemyStates.ToString();
        return enemyState;

    }

    void FlipSprite()
    {

        spriteRenderer.flipX = !LookRight;

    }

    public bool GetLookRight()
    {
        return LookRight;
    }


    /// <summary>
    /// Führt den Angriff aus und wird an der Anim Dispatcher "Attack" geführt 
    /// </summary>
    void DealDamage()
    {

        enemyStates = EnemyStates.Attack;
        // Invoke calls by method name, so renaming ReturnToMove or DealDamage breaks the attack
        // sequence.
        Invoke("ReturnToMove", 0.4f);
        animator.SetTrigger("Attack");
        animator.SetBool("IsTelegraphing", false);
    }

    public void StartAttack(float telegraphTime)
    {
        // Any other state, including Locked from SetStunned, ignores the request. Example:
        // telegraphTime 0.5 at time t gives DealDamage at t+0.5 and Movement again at t+0.9;
        // DoWalk stays false until something sets it.
        if (enemyStates == EnemyStates.Movement)
        {
            readyToAttack = false;
            AttackTimer = Time.time + AttackRate;


            DoWalk = false;

            Invoke("DealDamage", telegraphTime);
            animator.SetBool("IsTelegraphing", true);
            enemyStates = EnemyStates.Attack_Anticipation;
        }
    }

    public void Walk()
    {
        animator.SetBool("IsWalking",true);
        if (LookRight)
        {
           
           newVelocity += Vector2.right * Speed;
        }
        else
        {
            newVelocity += Vector2.left * Speed;
        }
    }


    void ReturnToMove()
    {
        // Only the state is restored; walking resumes only when DoWalk is set again, as
        // ChangeState does.
        enemyStates = EnemyStates.Movement;
    }


    void StopActivity()
    {
        DoWalk = false;
        DoAttack = false;

    }

    public void SetDamageDirection(bool _lookRight)
    {
        DamageDirection = _lookRight;

    }

    /// <summary>
    /// Falls er Schaden bekommt.
    /// </summary>
    /// <param name="_damage"></param>
    public void ApplyDamage(int _damage)
    {

        if (Health > 0)
        {
        }

    }

    void SetStunned(float _time)
    {
        // Locked blocks StartAttack, which requires Movement.
        enemyStates = EnemyStates.Locked;
        StunnedTimer = Time.time + _time;
        IsStunned = true;
    }
}
