using System;
using UnityEngine;

namespace UnityStandardAssets._2D
{
    /// <summary>
    /// Moves the body by setting velocity directly. The child transforms "GroundCheck" and
    /// "CeilingCheck" must exist, because Update and the ceiling checks read their positions.
    /// </summary>
    public class PlatformerCharacter2D : MonoBehaviour
    {
        [SerializeField] private float m_MaxSpeed = 10f;                    // The fastest the player can travel in the x axis.
        [SerializeField] private float m_JumpForce = 400f;                  // Amount of force added when the player jumps.
        [Range(0, 1.5f)] [SerializeField] private float m_AirSpeed = .36f;
        [SerializeField] private bool m_AirControl = false;                 // Whether or not a player can steer while jumping;
        [SerializeField] private LayerMask m_WhatIsGround;                  // A mask determining what is ground to the character
        private Transform m_GroundCheck;    // A position marking where to check if the player is grounded.
        const float k_GroundedRadius = .2f; // Radius of the overlap circle to determine if grounded
        public bool m_Grounded;            // Whether or not the player is grounded.
        private Transform m_CeilingCheck;   // A position marking where to check for ceilings
        const float k_CeilingRadius = .2f; // Radius of the overlap circle to determine if the player can stand up
        private Animator m_Anim;            // Reference to the player's animator component.
        private Rigidbody2D m_Rigidbody2D;
        private bool m_FacingRight = true;  // For determining which way the player is currently facing.

        //Slopes
        public bool WalkSlopes;

        //Coyote Jump
        public bool ghostJump;
        private bool lastFrame;

        // Mirror Player
        public bool allowMiroorPlayer = true;


        //Sprite Renderer
        private SpriteRenderer spriteRenderer;
        

        private void Awake()
        {
            // Setting up references.
            m_GroundCheck = transform.Find("GroundCheck");
            m_CeilingCheck = transform.Find("CeilingCheck");
            m_Anim = GetComponent<Animator>();
            m_Rigidbody2D = GetComponent<Rigidbody2D>();
        }


        private void Update()
        {
        // Recomputed every Update. Any ground-layer collider other than this object's own counts.
        m_Grounded = false;

        // The player is grounded if a circlecast to the groundcheck position hits anything designated as ground
        // This can be done using layers instead but Sample Assets will not overwrite your project settings.
        Collider2D[] collidersHit = Physics2D.OverlapCircleAll(m_GroundCheck.position, k_GroundedRadius, m_WhatIsGround);
        for (int i = 0; i < collidersHit.Length; i++)
        {
            if (collidersHit[i].gameObject != gameObject)
            {

            m_Grounded = true;

            }
        }

        if (m_Anim != null)
        {
        m_Anim.SetBool("Ground", m_Grounded);
        }
        }

        /// <summary>
        /// Called from Move each physics step. Leaving the ground without jumping grants a 0.2 s
        /// window in which a jump is still accepted.
        /// </summary>
        public void CheckForGhostJump(bool _jump)
        {
        //check if was on ground last frame
        if(m_Grounded == false && lastFrame && _jump == false)
        {
        ghostJump = true;
        Invoke("GhostJumpFalse",0.2f);
        }

        //save current ground in bool for next frame
        lastFrame = m_Grounded;
        }


        public void GhostJumpFalse()
        {
        ghostJump = false;
        }



        public bool CheckCeiling()
        {
        // This check uses a 0.1 × 1 box. The stand-up check in Move uses a 0.2 radius circle.
        if(Physics2D.OverlapBox(m_CeilingCheck.position, new Vector2(0.1f,1f), 0f ,m_WhatIsGround))
        {return true;}
        else 
        {return false;}
        }




        public void MoveLadder(float move)
        {
        Debug.Log("MoveValue" + move);

        if(move >= 0.25f)
        {
        m_Rigidbody2D.velocity = new Vector2(0,1.5f);
        }
        else if(move < -0.5f)
        {
        // Climbing up is slow at 1.5, down is fast at 10. Inputs between -0.5 and 0.25 hold the
        // body still.
        m_Rigidbody2D.velocity = new Vector2(0,-10);
        }
        else
        {
        m_Rigidbody2D.velocity = new Vector2(0,0);
        }

        }




        public void Jump(Vector2 Direction)
        {
        m_Rigidbody2D.AddForce(Direction * m_JumpForce, ForceMode2D.Impulse);
        }



        public void Jump2(Vector2 Direction,float _jumpForce)
        {
        //Add a vertical force to the player.
        m_Rigidbody2D.AddForce(Direction * _jumpForce * Time.deltaTime);
        }

        public void Jump3(Vector2 Direction, float _jumpForce)
        {
        m_Rigidbody2D.AddForce(Direction * _jumpForce, ForceMode2D.Impulse);
        }

        public void Jump4(Vector2 Direction, float _jumpForce)
        {

        float ConstantY = 0f;    
        
        if(m_Rigidbody2D.velocity.y != 0)
        {
        // Halves the current vertical speed before the impulse. A speed of -6 becomes -3, and zero
        // stays zero.
        ConstantY = m_Rigidbody2D.velocity.y / 2;
        }
        else
        {
        ConstantY = 0;
        }


        m_Rigidbody2D.velocity = new Vector2(m_Rigidbody2D.velocity.x , ConstantY);
        m_Rigidbody2D.AddForce(Direction * _jumpForce, ForceMode2D.Impulse);
        }



        public void Move(float move, bool crouch, bool jump)
        {

        CheckForGhostJump(jump);

        // If crouching, check to see if the character can stand up
        if (!crouch && m_Anim.GetBool("Crouch"))
        {
            // If the character has a ceiling preventing them from standing up, keep them crouching
            if (Physics2D.OverlapCircle(m_CeilingCheck.position, k_CeilingRadius, m_WhatIsGround))
            {
                crouch = true;
            }
        }

        // Set whether or not the character is crouching in the animator
        m_Anim.SetBool("Crouch", crouch);

            //only control the player if grounded or airControl is turned on
            if (m_Grounded || m_AirControl)
            {
                if (m_AirControl)
                {
                // In the air, input is scaled by m_AirSpeed. An input of 0.02 becomes 0.0072.
                move = (m_Grounded ? move : move * m_AirSpeed);
                }

                // If the input is moving the player right and the player is facing left...
                if (move > 0 && !m_FacingRight && allowMiroorPlayer)
                {
                // ... flip the player.
                Flip();
                }
                // Otherwise if the input is moving the player left and the player is facing right...
                else if (move < 0 && m_FacingRight && allowMiroorPlayer)
                {
                // ... flip the player.
                Flip();
                }


            // A crouching character does not move horizontally
            if (crouch)
            {

            move = 0f;

            }


            // Move the character
            m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);
           
            }


            // If the player should jump...
            if (m_Grounded || ghostJump)
            {
            if (jump)
            {


            // Clearing grounded and vertical velocity makes jump height independent of falling
            // speed. Clearing lastFrame and cancelling the ghost jump prevent a second coyote jump.
            m_Grounded = false;
            lastFrame = false;
            m_Anim.SetBool("Ground", false);

            // Add a vertical force to the player.
            m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed,0);
            // Force-mode push within one physics step, so its effect scales with the fixed
            // timestep. An input of 0.02 adds 20 sideways alongside the default 400 upward.
            m_Rigidbody2D.AddForce(new Vector2(move * 1000 , m_JumpForce));
            CancelInvoke("GhostJumpFalse");
            GhostJumpFalse();
            }
            }

            
        }

    

        public void SimpleMove(float move)
        {
            m_Rigidbody2D.velocity = new Vector2(move * m_MaxSpeed, m_Rigidbody2D.velocity.y);
        }

        public void StopMovement()
        {
            // Only horizontal velocity is cleared. Falling and jumping continue.
            m_Rigidbody2D.velocity = new Vector2(0, m_Rigidbody2D.velocity.y);
        }

        public void Flip()
        {
            // Switch the way the player is labelled as facing.
            m_FacingRight = !m_FacingRight;

            // Multiply the player's x local scale by -1.
            Vector3 theScale = transform.localScale;
            // Negating the x scale also mirrors child transforms and colliders.
            theScale.x *= -1;
            transform.localScale = theScale;
        }


        public bool M_FacingRight()
        {
        return m_FacingRight;
        }

    }
}
