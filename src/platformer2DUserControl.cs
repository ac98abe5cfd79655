/*
 * Reads player input each frame, runs ledge detection and scripted climbing by moving the
 * transform directly, and hands movement to PlatformerCharacter2D. Update sets a one-shot jump
 * latch (m_Jump), and FixedUpdate passes horizontal input, crouch and that latch to Move and then
 * clears it. inActiveTimer.readyForAction gates movement, jumps, attacks and ledge entry, and
 * SetTimer is called after each climb, hang, landing or hit. Ledge state is shared by
 * EdgeHandling, ClimbWall, ApplyDamage and Update: isAtHighEdge, wasOnHighEdge,
 * ForcedClimbSmallEdge, movetoPosition and ClimbWallState. A jump starts its animation at once,
 * and 0.25 s later SetHasJumped arms the landing check.
 */
using UnityEngine;

using UnityStandardAssets.CrossPlatformInput;
using UnityStandardAssets._2D;


    public class Platformer2DUserControl : MonoBehaviour
    {
        //----------------------

        public bool isDead;
        public InActiveTimer inActiveTimer;

        //----------------------

        private PlatformerCharacter2D m_Character;

        private Player_Shoot m_playerShoot;
        private BoxCollider2D boxCol2D;
        
        
        // Inputs
        private bool m_Jump;
        private bool m_Shoot;

        // Movement
        private float horizontalMovement;
        private float verticalMovement;
        private Rigidbody2D rb2D;
        private bool AtLadder;

        //LayerMask
        public LayerMask WhatIsLadder;
        public LayerMask WhatIsPermeableGround;
        public LayerMask WhatIsEdge;

        private GameObject lastPermeablePlatform;
        

        //Animator
        private Animator animator;

        //Effects
        public GameObject jumpEffect;
        public Transform jumpStartPos;

        //Crouch
        public bool m_Crouch;

        //New Pos
        private Vector2 newPos;

        //Climb Ladder
        private Vector3 ClimbTarget;
        /// <summary>
        /// Set by SetHasJumped 0.25 s after a jump starts, so the grounded test in Update does not
        /// count the take-off frame as a landing.
        /// </summary>
        private bool hasJumped;
        /// <summary>
        /// True while hanging on a high ledge. Horizontal input is zeroed, mirroring is disabled,
        /// and attacks are skipped while it is set.
        /// </summary>
        private bool isAtHighEdge;
        /// <summary>
        /// Marks that the current hang was already used to climb or let go, so one hang cannot
        /// start a second climb or release.
        /// </summary>
        private bool wasOnHighEdge;
        /// <summary>
        /// Set during ClimbWallState 3 so that the next EdgeHandling pass starts a small-ledge
        /// climb without any button input.
        /// </summary>
        private bool ForcedClimbSmallEdge;

        //Sprite Renderer
        private SpriteRenderer spriteRenderer;

        //HealthManager
        private HealthManager healthManager;

        // CameraShake
        public CameraShake cameraShake;

        //Inputs
        public string JumpInput;
        public string AttackInput;
        public string SecondaryAttackInput;
        public string ClimbInput;
        public string AimInput;
        public string HorizontalInput;
        public string VerticalInput;

        // Cheats
        private bool GodMode;

        //Progress
        private GameProgress gameProgress;

        //Jump
        private int JumpNumber;

        //Swortd Down
        public GameObject Hitbox_SwordDown;

        //Climb Wall
        private bool movetoPosition;
        private bool HorizontalForce;
        /// <summary>
        /// True for 0.5 s after a hit, and ApplyDamage ignores further hits while it is set. A
        /// landing clears it early.
        /// </summary>
        private bool DamageFly;
        /// <summary>
        /// 0 means idle. 1 rises to FirstPos and 2 moves forward to SecondPos (small ledge). 3
        /// rises from a high-ledge hang to FirstPos.
        /// </summary>
        private int ClimbWallState;
        private Vector3 FirstPos;
        private Vector3 SecondPos;
        private Vector3 HangPosition = Vector3.zero;
        /// <summary>
        /// Restored after climbs, hits and jumps, because ledge handling sets gravityScale to 0
        /// while the transform is moved by hand.
        /// </summary>
        private float gravityScaleNormal = 0.3f;

        /*--------------------------------------------------*/

        // ------------------ AWAKE ------------------

        void Awake()
        {
        // All of these components must sit on the same object. cameraShake and gameProgress come
        // from the scene, and cameraShake is null-checked before use.
        m_Character = GetComponent<PlatformerCharacter2D>();
        m_playerShoot = GetComponent<Player_Shoot>();
        boxCol2D = GetComponent<BoxCollider2D>();
        rb2D = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
        healthManager = GetComponent<HealthManager>();
        cameraShake = FindObjectOfType<CameraShake>();
        gameProgress = FindObjectOfType<GameProgress>();
        }

        //------------------- FIXED UPDATE --------------

        void FixedUpdate()
        {
        if(inActiveTimer.readyForAction == false)
        {
        m_Character.allowMiroorPlayer = false;
        }

        m_Character.allowMiroorPlayer = false;

        // Clears only horizontal velocity, so the body keeps falling or rising.
        if(inActiveTimer.readyForAction == false && inActiveTimer.MovementAllowed == false)
        {
        m_Character.StopMovement();
        }


        // While not aiming, the sprite may mirror except when hanging on a high ledge, where
        // turning would face it away from the wall.
        if(m_playerShoot.GetIsAiming()==false)
        {
        m_Character.allowMiroorPlayer = isAtHighEdge==false;
        }
        
        if(inActiveTimer.readyForAction && isDead == false)
        {
        if(m_playerShoot.GetReadyForAction() && animator.GetBool("GunInHand") == false)
        {
         //if player is not aiming use normal movement
         if(m_playerShoot.GetIsAiming()==false) 
         {
             // horizontalMovement is the raw axis (-1, 0 or 1). It is scaled by the step, so with
             // a 0.02 s step and full input Move gets 0.02 and sets velocity x to 0.02 ×
             // m_MaxSpeed.
             m_Character.Move(horizontalMovement*Time.fixedDeltaTime, m_Crouch, m_Jump);   
         }
         else if(m_playerShoot.GetIsAiming() && m_Character.m_Grounded)
         {
             // Aiming on the ground gives a third of the normal speed. Aiming in the air skips
             // Move entirely, so there is no steering and no jump.
             m_Character.Move((horizontalMovement*Time.fixedDeltaTime)/3, m_Crouch, m_Jump);  
         }
        } 
        else
        {
        m_Character.StopMovement();
        }
        }

        //Reset m_Jump
        m_Jump = false;
        }


    public void SetNewPos()
    {
        transform.position = newPos;
    }

    public bool GetHighEdge()
    {
        return isAtHighEdge;
    }

    /// <summary>
    /// Casts two L-shaped ray pairs toward the facing side against WhatIsEdge. Each pair is a
    /// forward ray and a downward ray dropped from its end. A downward hit with no forward hit
    /// means a ledge top lies within reach. The low pair catches tops between 0.5 below and 0.5
    /// above the pivot, and the high pair catches tops between 1.1 and 1.8 above it.
    /// </summary>
    private void EdgeHandling()
    {

    RaycastHit2D hitRayHigh;
    RaycastHit2D hitRayLow;
    RaycastHit2D hitRayHighUp;
    RaycastHit2D hitRayHighDown;
    
    

    //First ray (low)
    if(m_Character.M_FacingRight())
    {
    float LowerRayLenght = 0.5f;  
    float LowerHeigth = 1f;
    Vector3 positionDebug = transform.position + new Vector3(0f,(LowerHeigth/2),0f);
    Vector3 postionDebugSecondRay = transform.position + new Vector3(LowerRayLenght,(LowerHeigth/2),0f);

    hitRayHigh = Physics2D.Raycast(positionDebug,Vector2.right,LowerRayLenght,WhatIsEdge);
    hitRayLow = Physics2D.Raycast(postionDebugSecondRay,new Vector2(0,-1),LowerHeigth,WhatIsEdge);
    Debug.DrawRay(positionDebug ,new Vector2(LowerRayLenght,0),Color.red);
    Debug.DrawRay(postionDebugSecondRay,new Vector2(0,-LowerHeigth),Color.blue);
    }
    else
    {
    float LowerRayLenght = 0.5f;  
    float LowerHeigth = 1f;
    Vector3 positionDebug = transform.position + new Vector3(0f,(LowerHeigth/2),0f);
    Vector3 postionDebugSecondRay = transform.position + new Vector3(-LowerRayLenght,(LowerHeigth/2),0f);

    hitRayHigh = Physics2D.Raycast(positionDebug,Vector2.left,LowerRayLenght,WhatIsEdge);
    hitRayLow = Physics2D.Raycast(postionDebugSecondRay,new Vector2(0,-1),LowerHeigth,WhatIsEdge);
    Debug.DrawRay(positionDebug ,new Vector2(-LowerRayLenght,0),Color.red);
    Debug.DrawRay(postionDebugSecondRay,new Vector2(0,-LowerHeigth),Color.blue);
    }
    

    //Second Ray (High)

    if(m_Character.M_FacingRight())
    {
    float HigherRayLenght = 0.35f;  
    float HigherHeigth = 0.7f;
    Vector3 positionDebug = transform.position + new Vector3(0f,1.8f,0f);
    Vector3 postionDebugSecondRay = transform.position + new Vector3(HigherRayLenght,1.8f,0f);

    hitRayHighUp =  Physics2D.Raycast(positionDebug,Vector2.right,HigherRayLenght,WhatIsEdge);
    hitRayHighDown = Physics2D.Raycast(postionDebugSecondRay,new Vector2(0,-1),HigherHeigth,WhatIsEdge);
    Debug.DrawRay(positionDebug,new Vector2(HigherRayLenght,0),Color.red);
    Debug.DrawRay(postionDebugSecondRay,new Vector2(0,-HigherHeigth),Color.green);
    }
    else
    {
    float HigherRayLenght = 0.35f;  
    float HigherHeigth = 0.7f;
    Vector3 positionDebug = transform.position + new Vector3(0f,1.8f,0f);
    Vector3 postionDebugSecondRay = transform.position + new Vector3(-HigherRayLenght,1.8f,0f);

    hitRayHighUp =  Physics2D.Raycast(positionDebug,Vector2.left,HigherRayLenght,WhatIsEdge);
    hitRayHighDown = Physics2D.Raycast(postionDebugSecondRay,new Vector2(0,-1),HigherHeigth,WhatIsEdge);
    Debug.DrawRay(positionDebug,new Vector2(-HigherRayLenght,0),Color.red);
    Debug.DrawRay(postionDebugSecondRay,new Vector2(0,-HigherHeigth),Color.green);
    }
   
   

    //High Ledge
    if(isAtHighEdge)
    {
   
    // Up or jump on a fresh hang starts the high climb: gravity off, target 1.5 above the current
    // position, and ClimbWall runs state 3.
    if(PressUp() || Input.GetButton(JumpInput))
    {
    if(wasOnHighEdge == false && inActiveTimer.readyForAction)
    {
    Debug.Log("Jap_1");
    rb2D.constraints = RigidbodyConstraints2D.None;
    rb2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    rb2D.simulated=true;
    inActiveTimer.SetTimer(0.75f);
    rb2D.gravityScale = 0f;
    FirstPos = transform.position + new Vector3(0f,1.5f,0f);
    ClimbWallState = 3;
    movetoPosition = true;
    wasOnHighEdge = true;
    animator.SetBool("ClimbHgEdge",true);
    }
    }

    if(m_Character.M_FacingRight() && CrossPlatformInputManager.GetAxis(HorizontalInput) < -0.2f || m_Character.M_FacingRight() == false && CrossPlatformInputManager.GetAxis(HorizontalInput) > 0.2f || PressDown() && wasOnHighEdge == false && inActiveTimer.readyForAction)
    {
    rb2D.constraints = RigidbodyConstraints2D.None;
    rb2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    rb2D.simulated=true;
    rb2D.gravityScale = gravityScaleNormal;
    m_playerShoot.ForbidAttack = false;
    inActiveTimer.SetTimer(0.5f);
    isAtHighEdge = false;
    wasOnHighEdge = true;
    animator.Play("Idle");
    }
    rb2D.constraints = RigidbodyConstraints2D.FreezePosition;
    rb2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    


    // The high downward ray hits while the high forward ray is clear, so there is a ledge top at
    // head height with open space above it.
    if(hitRayHighDown && !hitRayHighUp && inActiveTimer.readyForAction)
    {
    // Grabbing needs headroom and free hands, and is refused while holding down so the player can
    // drop past a ledge.
    if(isAtHighEdge == false  && m_Character.CheckCeiling()==false && m_playerShoot.isReloading == false && m_playerShoot.GetIsAiming() == false && m_playerShoot.GunInHand == false && PressDown() == false)
    {
    
    inActiveTimer.SetTimer(0.4f);
    isAtHighEdge = true;
    m_playerShoot.ForbidAttack = true;
    animator.SetTrigger("IsAtHighEdge");
    rb2D.velocity = Vector2.zero;
    rb2D.gravityScale = 0f;
        if(m_Character.M_FacingRight())
        {
        // Example: facing right with a hit at (10, 5) hangs at (9.7, 3.5), which is 0.3 back from
        // the edge and 1.5 below its top.
        HangPosition = hitRayHighDown.point + new Vector2(-0.3f,-1.5f);
        }
        else
        {
        HangPosition = hitRayHighDown.point + new Vector2(0.3f,-1.5f);
        }
        transform.position = HangPosition;
        wasOnHighEdge = false;
        hasJumped = false;
        // Returns so the small-ledge check below cannot start a second climb in the same frame.
        return;
    }
    }

    
    // The low downward ray hits while the low forward ray is clear: a step low enough to climb
    // directly.
    if(hitRayLow && m_playerShoot.isReloading == false && m_playerShoot.GetIsAiming() == false && !m_playerShoot.GunInHand && !hitRayHigh)
    {
    
    //Normal Ledge
    if(CrossPlatformInputManager.GetButton(JumpInput) || PressUp() || ForcedClimbSmallEdge)
    {
    ResetSwordDown();    
    animator.SetTrigger("ClimbSmEdge");
    wasOnHighEdge = false;
    animator.SetBool("ClimbHgEdge",false);
    rb2D.velocity = Vector2.zero;
    inActiveTimer.SetTimer(0.5f);
    rb2D.gravityScale = 0f;
        if(m_Character.M_FacingRight())
        {
        // Example: facing right with a hit at (10, 2) gives FirstPos (9.5, 3) and SecondPos (10.1,
        // 3). The player first rises behind the edge to 1 above the surface, then steps 0.1 past
        // it.
        FirstPos = hitRayLow.point + new Vector2(-0.5f,1f);
        SecondPos = hitRayLow.point + new Vector2(0.1f,1f);
        }
        else
        {
        FirstPos = hitRayLow.point + new Vector2(+0.5f,1f);
        SecondPos = hitRayLow.point + new Vector2(-0.1f,1f); 
        }
        ClimbWallState = 1;
        movetoPosition = true;
    }       
    }

    }



    /// <summary>
    /// Runs each Update while movetoPosition is set. It moves the transform with MoveTowards at a
    /// speed scaled by deltaTime, so climb time does not depend on frame rate. It advances when
    /// within 0.1 of the target.
    /// </summary>
    private void ClimbWall()
    {

   
    float ClimbSpeed = 4.5f;
    
    //Up
    if(ClimbWallState == 1)
    {
    hasJumped = false;
    animator.ResetTrigger("Jump");
    ForcedClimbSmallEdge = false;
    isAtHighEdge = false;
    transform.position = Vector3.MoveTowards(transform.position,FirstPos,Time.deltaTime * ClimbSpeed);
    if(Vector3.Distance(transform.position,FirstPos) < 0.1f)
    {
    ClimbWallState = 2;
    }
    }

    //Forward
    if(ClimbWallState == 2)
    {
    // The forward step moves at 2 units/s. On arrival it restores gravity and attacking and ends
    // the sequence.
    transform.position = Vector3.MoveTowards(transform.position,SecondPos,Time.deltaTime * 2f);
     if(Vector3.Distance(transform.position,SecondPos) < 0.1f)
     {
     animator.ResetTrigger("ClimbSmEdge");
     rb2D.gravityScale = gravityScaleNormal;
     m_playerShoot.ForbidAttack = false;
     ClimbWallState = 0;
     movetoPosition=false;
     inActiveTimer.SetTimer(0.05f);
     }
    }

    // Ends with gravity 0.5 and ForcedClimbSmallEdge still set, so EdgeHandling then starts state
    // 1 from the low rays. isAtHighEdge stays true until state 1 clears it.
    if(ClimbWallState == 3)
    {
    ForcedClimbSmallEdge = true;
    transform.position = Vector3.MoveTowards(transform.position,FirstPos,Time.deltaTime * ClimbSpeed);
    if(Vector3.Distance(transform.position,FirstPos) < 0.1f)
     {
    rb2D.gravityScale = 0.5f;
    ClimbWallState = 0;
    movetoPosition=false;
     }
    }

    }


        /// <summary>
        /// Hits are ignored during invincibility frames, god mode, or the DamageFly window. A hit
        /// cancels reloading and the combo and applies knockback.
        /// </summary>
        public void ApplyDamage(Vector3 _PosDamage)
        {
        if(healthManager.InvincibleFrame == false && GodMode == false && DamageFly == false) 
        {
        m_playerShoot.StopReloading();
        gameProgress.ResetCombo();

        // CameraShake
            if(cameraShake!= null)
            {
            cameraShake.shakeDuration = 0.4f;
            }

        m_Character.StopMovement();
        // Two impulses add up. After horizontal velocity is cleared, a hit from the right gives
        // (0,25)+(-10,10) = (-10, 35): mostly up and away from the source.
        m_Character.Jump3(new Vector2(0f,1f),25f);

        float _jumpForce = 10f;

        // A source to the right (larger x) pushes left; a source level with or left of the player
        // pushes right.
        if(_PosDamage.x > transform.position.x )
        {
        m_Character.Jump3(new Vector2(-1f,1f),_jumpForce);
        }
        else
        {
        m_Character.Jump3(new Vector2(1f,1f),_jumpForce);
        }
        

        DamageFly = true;
        Invoke("DamageFlyFalse",0.5f);


        

        // Any hang or climb is cancelled, so transform moves in ClimbWall cannot override the
        // knockback and no forced small-ledge climb is left pending.
        movetoPosition = false;
        ForcedClimbSmallEdge = false;
        isAtHighEdge = false;
        rb2D.gravityScale = gravityScaleNormal;
        rb2D.constraints = RigidbodyConstraints2D.None;
        rb2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        rb2D.simulated=true;
        animator.SetBool("Aim",false);
        animator.SetTrigger("GetDamage");
        m_playerShoot.ForbidAttack = false;
        inActiveTimer.SetTimer(0.4f);
        ResetSwordDown();
        }
        }

        private void DamageFlyFalse()
        {
        DamageFly = false;
        }


    private void ShakeCamera()
    {
    if(cameraShake!= null)
    {
    cameraShake.shakeDuration = 0.2f;
    }
    }

   /// <summary>
   /// The order matters. Death stops movement, input is read, a running climb advances, landing is
   /// checked, and ledges are scanned. Crouch and sword-down come next, and only then are the jump
   /// latch and attacks handled, and only when ready.
   /// </summary>
   void Update()
    {

    //Dead Bool
    isDead = healthManager.isDead;


    if(isDead)
    {
    m_Character.StopMovement();
    }


    //Quit EdgeMode
   if(isAtHighEdge)
   {
   // While hanging, the hang animation is re-triggered whenever the animator leaves that state,
   // unless a forced small-ledge climb is pending.
   if(animator.GetCurrentAnimatorStateInfo(0).IsName("IsAtHighEdge") == false && ForcedClimbSmallEdge == false)
   {
   animator.SetTrigger("IsAtHighEdge");
   ResetSwordDown();
   }
   }

    if(isAtHighEdge == false)
    {
    horizontalMovement = CrossPlatformInputManager.GetAxisRaw(HorizontalInput);
    }
    else
    {
    horizontalMovement = 0;
    }
    verticalMovement = CrossPlatformInputManager.GetAxisRaw(VerticalInput);

    animator.SetFloat("Speed",Mathf.Abs(horizontalMovement));
    animator.SetFloat("vSpeed",verticalMovement);


    // Runs before EdgeHandling so a climb in progress moves first, and the ledge scan sees the
    // updated position.
    if(movetoPosition)
    {
    ClimbWall();
    }


    // Once armed, the first grounded frame counts as the landing. The running branch also locks
    // input for 0.15 s and stops horizontal motion.
    if(hasJumped)
    {
        //Jumped while Aiming
        if(m_Character.m_Grounded && m_playerShoot.GetIsAiming())
        {  
        ResetSwordDown();   
        animator.ResetTrigger("Jump");
        animator.ResetTrigger("Landing");
        hasJumped = false;
        DamageFly = false;
        // The dust effect is placed 0.25 below jumpStartPos when landing, but exactly at it when
        // taking off.
        jumpEffect.transform.position = jumpStartPos.position + new Vector3(0f,-0.25f,0f);
        jumpEffect.SetActive(true);
        }



        //Jumped while Running
        if(m_Character.m_Grounded && m_playerShoot.GetIsAiming()==false)
        {
      //Reset Jump
        ResetSwordDown();    
        animator.ResetTrigger("Jump");
        animator.SetTrigger("Landing");
        jumpEffect.transform.position = jumpStartPos.position + new Vector3(0f,-0.25f,0f);
        jumpEffect.SetActive(true);
        inActiveTimer.SetTimer(0.15f);
        hasJumped = false;
        m_Character.StopMovement();
        DamageFly = false;
        }
    }


    //Enhanced Platform Detection
    if(m_playerShoot.GetIsAiming()==false)
    {
    EdgeHandling();
    }

    
    
   
    // Uses the smoothed axis with a -0.4 threshold, while PressDown uses the raw axis at -0.5.
    if(CrossPlatformInputManager.GetAxis(VerticalInput) < -0.4 && m_Character.m_Grounded && inActiveTimer.readyForAction && m_playerShoot.GetIsAiming()==false && animator.GetBool("GunInHand")==false)
    {
    m_Crouch = true;
    }
    else 
    {
    m_Crouch = false;
    }


    SwordDownMechanic();

    if(inActiveTimer.readyForAction && isDead==false)
    {

    //Jumping
    if(!m_Jump)
    { 
    // Read the jump input in Update so button presses aren't missed.
    if(m_Character.m_Grounded || m_Character.ghostJump)
    {
    // JumpNumber is 1 for 0.25 s after a jump, which blocks a new press in that window even on a
    // coyote frame.
    if(m_playerShoot.GetIsAiming()==false && animator.GetBool("GunInHand")==false && isAtHighEdge == false && JumpNumber == 0)
    {
    // GetButtonDown is true only on the press frame. The latch holds it until the next FixedUpdate
    // reads and clears it.
    m_Jump = Input.GetButtonDown(JumpInput);
    }
    }
    }

    Jumping();


    //Attacking
    if(isAtHighEdge == false)
    {
    m_playerShoot.SwordMechanik(AttackInput,m_Crouch);
    m_playerShoot.ShootMechanik(AttackInput,AimInput);
    }
    }


    }





    /// <summary>
    /// Landing always clears the downward sword. Holding down in the air turns on the animation and
    /// its hitbox.
    /// </summary>
    public void SwordDownMechanic()
    {
    if(m_Character.m_Grounded)
    {
    ResetSwordDown();
    }

    if(PressDown() && m_Character.m_Grounded==false && inActiveTimer.readyForAction && m_playerShoot.GetIsAiming()==false)
    {
    animator.SetBool("SwordDown",true);
    Hitbox_SwordDown.SetActive(true);
    }
    
    }



    public void ResetHigEdge()
    {
    isAtHighEdge = false;
    wasOnHighEdge = false;
    }

        private void ResetSwordDown()
        {
        animator.SetBool("SwordDown",false);
        Hitbox_SwordDown.SetActive(false);
        }


        /// <summary>
        /// Only the animation and effect are started here, once per press while the latch waits for
        /// the next FixedUpdate. The jump force itself is applied by Move in that FixedUpdate.
        /// </summary>
        private void Jumping()
        {
            if (m_Jump && JumpNumber == 0)
            {
            rb2D.gravityScale = gravityScaleNormal;    
            animator.SetTrigger("Jump");
            jumpEffect.transform.position = jumpStartPos.position;
            jumpEffect.SetActive(true);
            JumpNumber=1;
            // JumpNumber returns to 0 and landing detection is armed together, 0.25 s after
            // take-off.
            Invoke("SetHasJumped",0.25f);
            }
        }

        private void SetHasJumped()
        {
        hasJumped = true;
        JumpNumber = 0;
        }


        /// <summary>
        /// Reads verticalMovement as last set in Update, so FixedUpdate-time callers see the
        /// previous frame's raw input.
        /// </summary>
        bool PressDown()
        {

        if(verticalMovement < -0.5f)
        {
        return true;
        }
        else
        {
        return false;
        }
        }

        bool PressUp()
        {
        if(verticalMovement > 0.5f)
        {
        return true;
        }
        else
        {
        return false;
        }
        }

    }
