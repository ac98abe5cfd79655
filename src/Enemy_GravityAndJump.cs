/*
 * Moves an enemy vertically by building a velocity in Update and writing it to the Rigidbody2D in
 * FixedUpdate. Each frame it first tests the ground, then applies gravity or, when grounded,
 * clears the vertical part, and then adds jump lift while a jump is running.
 */
using UnityEngine;

public class Enemy_GravityAndJump : MonoBehaviour
{
    [SerializeField] private LayerMask m_WhatIsGround;

    bool jump;
    float jumpTimer;
    public float gravity;
    private float gravityOriginal;
    bool isGrounded;
    public Transform GroundChecker;

    Rigidbody2D rb2D;
    Animator animator;


    [Header("Jump & Fall ")]
    public float jumpEnergy = 1;
    public float jumpTime = 1;

    Vector2 newVelocity = Vector2.zero;

    private void Start()
    {
        animator = GetComponent<Animator>();
        rb2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        CheckGround();
        Gravity();
        JumpCalculation();
    }

    void FixedUpdate()
    {
        rb2D.velocity = newVelocity;
    }

    /// <summary>
    /// Gravitation
    /// </summary>
    void Gravity()
    {
        if (isGrounded == false)
        {

            // Gravity is added once per Update frame, so the fall speed keeps growing until the
            // enemy lands.
            newVelocity += Vector2.down * gravity;

        }
        else
        {

            newVelocity = new Vector2(rb2D.velocity.x,0);
        }
    }

    /// <summary>
    /// Prüft ob der Enemy den Boden berührt
    /// </summary>
     void CheckGround()
    {

        isGrounded = false;
        // A 0.2 radius circle at GroundChecker counts any ground-layer collider except this
        // enemy's own.
        Collider2D[] colliders = Physics2D.OverlapCircleAll(GroundChecker.position, .2f, m_WhatIsGround);
        for (int c = 0; c < colliders.Length; c++)
        {
            if (colliders[c].gameObject != gameObject)
            {
                isGrounded = true;
            }
        }

        animator.SetBool("IsGrounded", isGrounded);

    }

    /// <summary>
    /// Person soll springen
    /// </summary>
    public void Jump()
    {
        jumpTimer = Time.time + jumpTime;
        jump = true;
        Debug.Log("Jump");
    }

    void JumpCalculation()
    {
        if (jump == true)
        {

            if (Time.time < jumpTimer)
            {

                // Lift is added every frame for jumpTime seconds after Jump; e.g. jumpTime 1 means
                // lift until Time.time passes jumpTimer one second later.
                newVelocity += Vector2.up * jumpEnergy;
            }
            else
            {

                jump = false;
            }
        }
    }
 }
