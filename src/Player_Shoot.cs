/*
 * Runs the player's combat. Update reads aim axes and the left trigger, places the crosshair, and
 * switches gun rotation, gun flipping and arm visibility from the isAiming, isReloading and
 * GunInHand flags. The public ShootMechanik and SwordMechanik take input names and drive the
 * musket and melee. The musket cycles loaded, then aiming, then trigger (which freezes the
 * crosshair and fires about 0.2 s later through Invoke), then empty (HasShot), then the reload
 * coroutine, and back to loaded. bulletManager.isLoaded mirrors that cycle. Most actions are gated
 * by inActiveTimer.readyForAction, and ForbidAttack blocks new attacks while a delayed shot is
 * pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;
using UnityEngine.SceneManagement;

public class Player_Shoot : MonoBehaviour
{
    #region globalvars
    public CameraShake cameraShake;
    public BulletManager bulletManager;
    public TextMesh text;
    public GameObject Gun;

    public Transform BulletSpawnRight;   
    public Transform BulletSpawnLeft;
    public Transform CrossHair;
    public InActiveTimer inActiveTimer;

    private UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;
    public ParticleSystem particleSystem;
    public SimpleAnimation SmallPowderExplosion;
    public Rigidbody2D projectile;
    private Animator animator;
    private Vector3  CrosshairPos = Vector3.zero;

    /// <summary>
    /// This component's own readiness flag, separate from inActiveTimer.readyForAction. SetTimer
    /// clears it, and Update sets it back once Time.time passes TimerReadyForAction.
    /// </summary>
    private bool readyForAction = true;
    private float angleForRotationGraphic;
    private float nextFire;
    /// <summary>
    /// True when the gun is empty and must be reloaded before it can aim. Start sets it from the
    /// ammo count, ResetFromShoot sets it, and ReloadProgression clears it.
    /// </summary>
    private bool HasShot;
    private float TimerReadyForAction;
    /// <summary>
    /// Counted in tenths of a second. The reload lockout is ReloadTime/10 seconds, and the
    /// coroutine waits 0.1 s per unit, so 15 gives 1.5 s.
    /// </summary>
    private int ReloadTime = 1;
    private bool isAiming;
    /// <summary>
    /// Set while a delayed ShootTheWeapon is queued. ShootMechanik and the sword attack both refuse
    /// to act while it is set.
    /// </summary>
    public bool ForbidAttack;
    public ShootBullet shootBullet;
    public SwordSlash swordSlash;
    public SwordSlash swordSlashDoubleJump;
    public bool isReloading;
    private MessageOnScreen messageOnScreen;
    public GameObject Arm;

    private float VerticalInput;
    private float HorizontalInput;
    private bool LeftTriggerSet;
    private bool doAim;
    private SpriteRenderer GunSprite;
    public FlipBasedOnCharacterOrientation flipGun;
    private Platformer2DUserControl UserControler;

    public string Input_Vertical;
    public string Input_Horizontal;
    private RotateToPosition gunRotateToPosition;
    public bool GunInHand;
    /// <summary>
    /// Step counter written to ReloadText during a reload.
    /// </summary>
    private int ReloadProgress = 0;
    public TMPro.TextMeshPro ReloadText;
    /// <summary>
    /// Holds 0 or 1, allowing one air slash per airborne stretch. Update resets it to 0 whenever
    /// the character is grounded.
    /// </summary>
    private int SwordAirSlashes;
    /// <summary>
    /// Combo step passed to the animator's StateOfSword integer. The kneeling attack sends 100 for
    /// a single call.
    /// </summary>
    public int StateOfSword;

    private PlayerSoundContainer playerSoundContainer;

    public Rigidbody2D bomb;
    private Vector3 ShootPositionOfGun;
    private Vector3 WalkPositionOfGun;
    private bool AimSoundHasplayed;

    private SubweaponManager subweaponManager;
    private Vector3 CrossHairPosGlobal;
    /// <summary>
    /// True from the trigger press until the delayed shot fires. It keeps aim forced on and holds
    /// the crosshair where it was.
    /// </summary>
    private bool freezeCrossHair = false;

    /// <summary>
    /// Inspector switches that ShootMechanik and SwordMechanik treat like a held attack or aim
    /// input.
    /// </summary>
    public bool Test_doAttack = false;
    public bool Test_doAim = false;

    //Audio
    public AudioSource audioSource;
    public AudioClip KissGirlSound;

    HealthManager healthManager;

    TemporaryData tmp_Data;

    //Gun
    public Gun currentGun;

    Vector3 mousePos;
    #endregion


    LocalizationManager localizatioManager;

    void Start()
    {
        // Resources.Load returns null if no asset of that type is at this path.
        tmp_Data = Resources.Load<TemporaryData>("ScriptableObjects/TemporaryData");
        localizatioManager = FindObjectOfType<LocalizationManager>();
        subweaponManager = GameObject.FindObjectOfType<SubweaponManager>();
        cameraShake = GameObject.FindObjectOfType<CameraShake>();
        UserControler = GetComponent<Platformer2DUserControl>();
        
        platformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        animator = GetComponent<Animator>();
        gunRotateToPosition = Gun.GetComponent<RotateToPosition>();
        playerSoundContainer = GetComponent<PlayerSoundContainer>();
        messageOnScreen = GameObject.FindObjectOfType<MessageOnScreen>();
        healthManager = GetComponent<HealthManager>();
        isAiming = false;
        LeftTriggerSet = false;
        doAim = false;

        // The initial loaded state comes from ammo. An empty gun starts as already fired, so
        // ShootMechanik goes straight to its reload branch.
        if (bulletManager.normalBullets <= 0)
        {
            HasShot = true;
            bulletManager.isLoaded = false;
        }
        else
        {
            HasShot = false;
            bulletManager.isLoaded = true;
        }
    }

    public Gun GetGun()
    { 
        // Defers to the linked ShootBullet.
        return shootBullet.GetGun();
    }

    // Update is called once per frame
    void Update()
    {
        animator.SetBool("isReloading", isReloading);
        // Ends the lockout started by SetTimer once its deadline passes.
        if (!readyForAction && Time.time > TimerReadyForAction)
        {
            Debug.Log("RfA " + readyForAction);
            readyForAction = true;
        }

        //Secondary weapon
        if (!isAiming && !isReloading && readyForAction && !GunInHand)
        {
            // The subweapon is used only when not aiming, not reloading, ready, and with the gun
            // not in hand. inActiveTimer is set to the subweapon's own delay before its attack
            // runs.
            if (Input.GetButtonDown("Player1_SecondaryAttack"))
            {            
                inActiveTimer.SetTimer(subweaponManager.GetAttackTimeDelay(), true);
                subweaponManager.SubAttack();
            }
        }
       
        // Branches are checked in priority order: aiming or frozen, then reloading, then gun in
        // hand, then idle. Only the idle branch clears AimSoundHasplayed, so the aim sound plays
        // once per aim.
        if (isAiming || freezeCrossHair)
        {
            gunRotateToPosition.enabled = true;
            flipGun.enabled = true;

            if(AimSoundHasplayed == false)
            {
                playerSoundContainer.Sound_Aim();
                AimSoundHasplayed = true;
            }

            // Stops automatic mirroring while aiming, so facing is changed only by the mouse-side
            // flip below.
            platformerCharacter2D.allowMiroorPlayer = false;
        }
        else if (isReloading)
        {
            flipGun.normalizeSprite();
            flipGun.enabled = false;
            Gun.SetActive(true);
            gunRotateToPosition.enabled = false;
        }
        else if(GunInHand == true && !isReloading)
        {
            flipGun.normalizeSprite();
            flipGun.enabled = false;
            Arm.SetActive(false);
            gunRotateToPosition.enabled = false;
        }
        else
        {
            AimSoundHasplayed = false;
        }

        VerticalInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(Input_Vertical);
        HorizontalInput = UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis(Input_Horizontal);

        animator.SetBool("Aim", isAiming);



        // Landing restores the single air slash.
        if (platformerCharacter2D.m_Grounded == true)
        {
            SwordAirSlashes = 0;
           
        }

        // While a shot is pending, the crosshair target is left unchanged.
        if (freezeCrossHair == false)
        {
            if (isAiming)
            {
                Vector3 Crosshaird = new Vector3(HorizontalInput, VerticalInput, 0);

                if (platformerCharacter2D.M_FacingRight() == true)
                {
                    // The stick offset is scaled by 1.6 on top of a base 3 units ahead and 0.5 up.
                    // Facing right with the stick at (1,0) gives (4.6, 0.5) from the player.
                    // Facing left with the stick at (0,1) gives (-3, 2.1).
                    CrossHairPosGlobal = this.transform.position + Vector3.right * 3 + Crosshaird * 1.6f + new Vector3(0, 0.5f, 0);
                }
                else
                {
                    CrossHairPosGlobal = this.transform.position + Vector3.left * 3 + Crosshaird * 1.6f + new Vector3(0, 0.5f, 0);
                }

                // Holding the right mouse button replaces the stick target with the mouse's world
                // point and turns the player toward the mouse side.
                if (Input.GetMouseButton(1))
                {
      
                    mousePos = Camera.main.ScreenToWorldPoint(UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.mousePosition);
                    CrossHairPosGlobal = mousePos;

                    if (platformerCharacter2D.M_FacingRight() == true)
                    {
                        if (mousePos.x < this.transform.position.x && isAiming == true)
                        {
                            // After this flip the player faces left while the mouse is still left
                            // of the player, so the next check fails and the player flips at most
                            // once per frame.
                            platformerCharacter2D.Flip();
                        }
                    }

                    if (platformerCharacter2D.M_FacingRight() == false)
                    {
                        if (mousePos.x > this.transform.position.x && isAiming == true)
                        {
                            platformerCharacter2D.Flip();
                        }
                    }
                }
            }           
        }

        // A lerp factor of 1 returns the target itself, so the crosshair snaps to
        // CrossHairPosGlobal.
        CrossHair.position = Vector3.Lerp(CrossHair.position, CrossHairPosGlobal, 1);

        //the left trigger is a axis I need to convert into a bool.

        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Left Trigger") >= 0.5f && inActiveTimer.readyForAction == true)
        {
            // The trigger is read as pressed at 0.5 or more. LeftTriggerSet records that aim came
            // from the trigger, so ShootMechanik can detect its release by the axis falling to 0.5
            // or below.
            doAim = true;
            LeftTriggerSet = true;            
        }
        else
        {
            doAim = false;
           
        }

        if(freezeCrossHair == true)
        {
            // Keeps aim forced on while a shot is frozen, so ShootMechanik doesn't drop aim before
            // the shot fires.
            doAim = true;
        }
    }

    private void SetTimer(float _time)
    {
        // Locks this component's readyForAction for _time seconds from now.
        TimerReadyForAction = Time.time + _time;
        readyForAction = false;
    }

    /// <summary>
    /// Called by message; if a delayed shot is pending, it is fired at once in its place before aim
    /// is dropped.
    /// </summary>
    void ApplyDamage()
    {
        if (freezeCrossHair == true)
        {             
            // Cancels the queued call before firing directly, so the pending shot goes off once
            // and not twice.
            CancelInvoke("ShootTheWeapon");
            shootBullet.Shoot();
            ForbidAttack = false;
            ResetFromShoot();
        }

        // Aim is dropped whether or not a shot was pending.
        animator.SetTrigger("QuitAim");
        animator.SetBool("Aim",false);
        isAiming = false;
        LeftTriggerSet = false;
        doAim = false;

    }

    public void SecondaryAttack(string _secondaryAttackInput)
    {
        // A bomb is thrown only on a fresh button press while not aiming, not forced to aim, and
        // with no pending shot. It always spawns at the right-hand spawn point.
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(_secondaryAttackInput) && isAiming == false && doAim == false && ForbidAttack == false)
        {
            Rigidbody2D bombClone = Instantiate(bomb, BulletSpawnRight.position,transform.rotation);
            bombClone.AddForce(transform.forward * 10, ForceMode2D.Impulse);
        }
    }

    void SetCamerShakeDuration()
    {
        if (cameraShake != null)
        {
            // A light, short shake, run 0.25 s after a sword attack starts.
            cameraShake.shakeAmount = 0.1f;
            cameraShake.shakeDuration = 0.05f;
        }
    }

    #region SwordMechaniks
    public void SwordMechanik(string _attackInput, bool _isKneeling)
    {
        // A jump press while airborne triggers the air slash, if it hasn't been used, there is no
        // aim or gun in hand, and the animator's SwordDown is false.
        if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown("Player1_Jump") && platformerCharacter2D.m_Grounded == false && SwordAirSlashes == 0 && isAiming == false && doAim == false && GunInHand == false && animator.GetBool("SwordDown") == false)
        {
            SwordAirSlash();
        }




        // An attack comes from the attack button, the right trigger at 0.5 or more, Test_doAttack
        // without Test_doAim, or a left click while the right button is not held.
        if ((UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(_attackInput)) || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Right Trigger") >= 0.5f || ((Test_doAttack && !Test_doAim) || (Input.GetMouseButtonDown(0) && !Input.GetMouseButton(1))))
        { 
            if (SwordAirSlashes == 0 && isAiming == false && doAim == false && ForbidAttack == false && GunInHand == false && animator.GetBool("SwordDown") == false)
            {


                // Invoke looks the method up by its string name, so renaming SetCamerShakeDuration
                // silently stops the shake.
                Invoke("SetCamerShakeDuration", 0.25f);


                if (platformerCharacter2D.m_Grounded == true && GunInHand == false)
                {
                    // The kneeling attack sends 100 to the animator for this call only, then
                    // returns before the combo logic. StateOfSword is back at 0, so the next
                    // standing attack starts the combo again.
                    if (_isKneeling == true)
                    {
                        StateOfSword = 100;
                        inActiveTimer.SetTimer(0.4f);
                        animator.SetTrigger("SwordAtk");
                        swordSlash.StartAttackFromKnees();
                        animator.SetInteger("StateOfSword", StateOfSword);
                        StateOfSword = 0;
                        return;
                    }

                    float jumpForce = 2.5f;
                    platformerCharacter2D.StopMovement();
                    // Stops current motion, then gives a small lunge along the horizontal input
                    // with force 2.5.
                    platformerCharacter2D.Jump3(new Vector2(HorizontalInput, 0), jumpForce);

                    float time = 0.35f;
                        bool movementAllowed = true;

                    // The five state blocks run the same steps. Combo steps differ only by the
                    // integer sent to the animator at the end.
                    if (StateOfSword == 0)
                    {
                        inActiveTimer.SetTimer(time, movementAllowed);
                        animator.SetTrigger("SwordAtk");
                        swordSlash.StartAttack();
                    }

                    if (StateOfSword == 1)
                    {
                        inActiveTimer.SetTimer(time, movementAllowed);
                        animator.SetTrigger("SwordAtk");
                        swordSlash.StartAttack();
                    }

                    if (StateOfSword == 2)
                    {
                        inActiveTimer.SetTimer(time, movementAllowed);
                        animator.SetTrigger("SwordAtk");
                        swordSlash.StartAttack();
                    }

                    if (StateOfSword == 3)
                    {
                        inActiveTimer.SetTimer(time, movementAllowed);
                        animator.SetTrigger("SwordAtk");
                        swordSlash.StartAttack();
                    }

                    if (StateOfSword == 4)
                    {
                        inActiveTimer.SetTimer(time, movementAllowed);
                        animator.SetTrigger("SwordAtk");
                        swordSlash.StartAttack();
                    }

                    // Traced from 0, presses give 1, then 2, then 3 (which becomes 4 below), then
                    // 5 (which becomes 0). The animator therefore sees 1, 2, 4, 0, repeating.
                    StateOfSword++; 
                }
                else if (ForbidAttack == false && animator.GetBool("SwordDown") == false) 
                {
                    // Airborne attacks become an air slash and don't advance StateOfSword.
                    SwordAirSlash();
                }



                if (StateOfSword >= 5)
                {
                    StateOfSword = 0;
                }

                if(StateOfSword == 3)
                {
                    StateOfSword = 4;
                }

                animator.SetInteger("StateOfSword", StateOfSword);
            }
        }
    }
    #endregion

    void SwordAirSlash()
    {
        // Locks other actions for 0.2 s, and the second argument is true as in the grounded sword
        // attacks. Both slash objects are started together.
        inActiveTimer.SetTimer(0.2f, true);
        animator.SetTrigger("SwordAtk");
        swordSlash.StartAttack();

        swordSlashDoubleJump.StartAttack();


        UserControler.ResetHigEdge();
        // Launches upward with force 40. The Jump trigger is reset so a queued jump animation
        // doesn't replace the slash.
        platformerCharacter2D.Jump4(new Vector2(0, 1), 40);
        animator.ResetTrigger("Jump");
        // Stops further air slashes until Update sees the character grounded.
        SwordAirSlashes = 1;
    }

    public void KissGirl()
    {
        // Raises maximum health by one and refills to the new maximum. The new maximum is stored
        // in PlayerPrefs under "HeartContainers".
        healthManager.MaxHealth = healthManager.MaxHealth + 1;

        healthManager.Health = healthManager.MaxHealth;

        PlayerPrefs.SetInt("HeartContainers", healthManager.MaxHealth);

        // Locks actions for one second, passing false where the sword attacks pass their
        // movementAllowed value of true.
        inActiveTimer.SetTimer(1.0f, false);
        animator.SetTrigger("KissGirl");

        audioSource.PlayOneShot(KissGirlSound);

        messageOnScreen.DisplayText(localizatioManager.GetText("KISS"));
    }

    #region ShootMechanik
    /// <summary>
    /// Runs through Invoke 0.2 s after the trigger press in ShootMechanik, or is cancelled by
    /// ApplyDamage. If inActiveTimer is not ready when it runs, no shot is fired and ForbidAttack
    /// and freezeCrossHair keep their current values.
    /// </summary>
    void ShootTheWeapon()
    {
        if (inActiveTimer.readyForAction == true)
        {
            shootBullet.Shoot();
            ForbidAttack = false;

            inActiveTimer.SetTimer(0.5f, true);

            float jumpForce = 5f;
            animator.SetTrigger("Shoot");
            // Recoil pushes away from the facing direction with force 5.
            if (platformerCharacter2D.M_FacingRight() == true)
            {
                platformerCharacter2D.Jump3(new Vector2(-1, 0), jumpForce);       
            }
            else
            {
                platformerCharacter2D.Jump3(new Vector2(1, 0), jumpForce);    
            }
            
            #region shake
            if (cameraShake != null )
            {
                cameraShake.shakeAmount = 0.1f;
                cameraShake.shakeDuration = 0.5f;
            }
            #endregion

            // Puts the gun into its empty state now that the shot is out.
            ResetFromShoot();
        }
    }
    #endregion
    /// <summary>
    /// Shared by the normal and the damage-interrupted shot. It marks the gun empty (HasShot true,
    /// bulletManager.isLoaded false), leaves the gun in hand, releases aim, and unfreezes the
    /// crosshair.
    /// </summary>
    void ResetFromShoot()
    {
        isAiming = false;        
        doAim = false;       
        HasShot = true;
        GunInHand = true;
        bulletManager.isLoaded = false;
        freezeCrossHair = false;
    }

    //Primary weapon
    public void ShootMechanik(string _attackInput,string _aimInput)
    {
        
        // The whole method does nothing while inActiveTimer is not ready or a delayed shot is
        // pending.
        if (inActiveTimer.readyForAction == true && ForbidAttack == false)
        {
            // Branch for a loaded gun: enter aim, leave aim, or fire.
            if (HasShot == false)
            {
                // Aim is held by the aim button, by doAim (from the trigger or a frozen shot), or
                // by the right mouse button. Stale QuitAim and Landing triggers are reset when
                // aiming begins, so they don't cancel it.
                if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton(_aimInput) || doAim == true || Input.GetMouseButton(1))
                {
                    
                    if (isAiming == false)
                    {
                        animator.ResetTrigger("QuitAim");
                        animator.ResetTrigger("Landing");
                        animator.SetBool("Aim", false);                        
                        isAiming = true;
                    }
                                    
                }

                // Aim ends on aim-button release, on trigger release after the trigger started
                // aiming, or on right-mouse release unless a shot is frozen.
                if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonUp(_aimInput) || (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Left Trigger") <= 0.5f && LeftTriggerSet == true) || (Input.GetMouseButtonUp(1) && freezeCrossHair == false))
                {
                    animator.SetTrigger("QuitAim");
                    animator.SetBool("Aim", false);                    
                    isAiming = false;
                    LeftTriggerSet = false;
                    doAim = false;
                  
                    
                }

                if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(_attackInput) || Test_doAttack == true || UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Right Trigger") >= 0.5f || Input.GetMouseButtonDown(0))
                {
                    
                    // Firing needs active aim. It freezes the crosshair, plays the powder sound
                    // and flash, and queues the real shot 0.2 s later. ForbidAttack is set so this
                    // method is skipped until then.
                    if (isAiming == true)
                    {
                        freezeCrossHair = true;
                        playerSoundContainer.Sound_FirstPowder();
                        SmallPowderExplosion.PlayAnimation(false, 0);
                        Invoke("ShootTheWeapon", 0.2f);
                        ForbidAttack = true;
                        return;
                    }
                }

            }
            
            // Branch for an empty gun, taken only when grounded.
            if(HasShot == true && platformerCharacter2D.m_Grounded == true && inActiveTimer.readyForAction == true && ForbidAttack == false)
            {
               
                // Holding aim while empty shows the gun in hand, ready for a reload.
                if (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton(_aimInput) || Test_doAim == true || doAim == true || Input.GetMouseButton(1))
                {
           
                    animator.SetBool("GunInHand", true);
                    GunInHand = true;

                }
                else
                {
                    animator.SetBool("GunInHand", false);
                    GunInHand = false;
                }


                // A reload starts on attack with aim held (button, trigger or test flags), on left
                // click with the right button held, or on the right trigger alone.
                if (((UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButtonDown(_attackInput) || Test_doAttack == true) && (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetButton(_aimInput) || doAim == true || Test_doAim == true)) || ((Input.GetMouseButtonDown(0) && Input.GetMouseButton(1))) || (UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.GetAxis("Right Trigger") >= 0.5f))
                {
                    // With no bullets left, only a message is shown and the gun stays empty.
                    if (bulletManager.normalBullets <= 0)
                    {
                        
                        messageOnScreen.DisplayText(localizatioManager.GetText("NO_AMMO"));
                        return;
                    }
              
                    animator.SetBool("GunInHand", false);
                    GunInHand = false;
                
                    animator.SetTrigger("Reload");
                    ReloadProgress = 0;
                    ReloadTime = shootBullet.GetReloadTime();
                    // Converts tenths to seconds, so a ReloadTime of 20 locks for 2 s.
                    inActiveTimer.SetTimer((float)ReloadTime/10);
                    // Guards against starting a second coroutine if a reload is already running.
                    if (isReloading == false)
                    {
                        StartCoroutine(ReloadProgression());
                    }                 
                    isReloading = true;
                    isAiming = false;

                    //Player cant do anything when reloading
                    inActiveTimer.readyForAction = false;
                    // Locks every timer-gated action until ReloadProgression clears ignoreTimer
                    // and sets readyForAction back.
                    inActiveTimer.ignoreTimer = true;
                    return;
                }

            }
           
            

        }

        
    }

    private System.Collections.IEnumerator ReloadProgression()
    {
        ReloadText.enabled = true;

        // A ReloadTime of 0 is treated as 1, so a reload always takes at least 0.1 s.
        if (ReloadTime == 0)
        {
            ReloadTime = 1;
        }
        // One step per 0.1 s. The text shows the value before each increment, so a ReloadTime of 3
        // shows 0, 1, 2 over 0.3 s.
        for (int ReloadSeconds = 0; ReloadSeconds < ReloadTime; ReloadSeconds++)
        {
             ReloadText.text = ReloadProgress.ToString();
            yield return new WaitForSeconds(0.1f);
            ReloadProgress++;
        }

        // Marks the gun loaded and lifts the lockout set by ShootMechanik.
        inActiveTimer.SetTimer(0);
        isReloading = false;
        HasShot = false;
        bulletManager.isLoaded = true;

        inActiveTimer.readyForAction = true;
        inActiveTimer.ignoreTimer = false;

        ReloadText.enabled = false;
    }

    /// <summary>
    /// StopAllCoroutines halts every coroutine on this component, including ReloadProgression.
    /// Invoke calls such as a pending ShootTheWeapon are not stopped. HasShot stays true, and
    /// inActiveTimer.readyForAction is not changed here.
    /// </summary>
    public void StopReloading()
    {
        ReloadProgress = 0;
        inActiveTimer.ignoreTimer = false;
        StopAllCoroutines();
        isReloading = false;
    }


    void SetReloadingToFalse()
    {
        isReloading = false;
    }

    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)   // Create the bullet to spawn.
    {
        // The z rotation is the negated degree, so positive degrees turn clockwise. At 90 the
        // bullet's up axis points right, and the impulse is applied along it.
        Rigidbody2D bulletClone = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, _degree * -1)));
        // Sends this GameObject's name to the bullet's SetFatherName handler.
        bulletClone.SendMessage("SetFatherName", transform.gameObject.name);
        bulletClone.AddForce(bulletClone.transform.up * _speed, ForceMode2D.Impulse);
    }

    void GetAngleForRotationGraphic(Transform _From, Transform _To)
    {
        Vector3 vectorToTaret = _From.position - _To.position;
        // Vector3.Angle is unsigned, so the result is 0 to 180 degrees between this object's left
        // direction and the vector from _To to _From.
        angleForRotationGraphic = Vector3.Angle(transform.right * -1, vectorToTaret);
    }


    #region Gettter

    public bool GetIsAiming()
    {
        return isAiming;
    }

    public bool GetReadyForAction()
    {
        // Returns this component's own flag, not inActiveTimer.readyForAction.
        return readyForAction;
    }
    #endregion
}
