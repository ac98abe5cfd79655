/*
 * A ground gunman driven by a timed state machine in States: 0 stand, 1 aim and fire, 2 reload, 3
 * hit stagger, 4 surrender, 666 dead. Update first advances any march toward DestinationOfMarch.
 * Then, only when the player is within DistanceToPlayerForActivation and no march is running, it
 * starts the coroutine for the current state. The shared CoroutineStarted flag stops a second
 * coroutine from starting, and each coroutine sets the next state and clears the flag when it
 * ends. ApplyDamage and AwakeFromTheDead are the outside entry points; Moral falls with each hit
 * and decides surrender, and in mode 1 the dead rise again after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;

public class Enemy_Musketeer : MonoBehaviour
{


    /// <summary>
    /// Compared with "Aggro" and "Trombon"; any other value means Reload schedules no march.
    /// </summary>
    public string AI;
    /// <summary>
    /// Aim fires this many shots, localFireRate seconds apart.
    /// </summary>
    public int ShotsInARow = 1;
    public float localFireRate = 0.2f;
    public bool ExplodeWhenDead;
    /// <summary>
    /// Loses 10 per hit; under 5 with the player closer than 1 unit, the stand state turns into
    /// surrender; AwakeFromTheDead resets it to 100 if it fell below -20.
    /// </summary>
    public int Moral = 30;
    public float DistanceToPlayerForActivation;
    public int Health;
    public float AimTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    public ShootBullet Gun;
    RotateToPosition GunRotator;
    
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;
    public FlipBasedOnCharacterOrientation flipBasedOnCharacterOrientation;
    Renderer SpriteRenderer;
    int States;

    Animator animator;
    bool CoroutineStarted;
    bool isDead;
    Scream scream;
    bool moveToPosition;
    Vector3 DestinationOfMarch;
    GameProgress gameProgress;
    public BoxCollider2D HitBox;
    PlatformerCharacter2D platformerCharacter2D;
    Vector3 StartPos;
    bool PingPongStartPosEnemyPos;
    Flesh flesh;
    bool CloseToPlayer, superClose;
    [Header("Audio")]
    public AudioSource audioSource;
    public AudioClip AimWeaponSound, AttackSound, ReloadSound;
    CameraShake cameraShake;
    /// <summary>
    /// Read once from PlayerPrefs "Mode"; only the value 1 enables revival and the revive sound.
    /// </summary>
    int CurrentMode;
    bool autoAwake;
    CentralSoundEffects centralSoundEffects;
    // Start is called before the first frame update
    void Start()
    {
        cameraShake = FindObjectOfType<CameraShake>();
        scream = GetComponent<Scream>();
        StartPos = transform.position;
        platformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        GunRotator = Gun.GetComponent<RotateToPosition>();
        SpriteRenderer = GetComponent<Renderer>();
        animator = GetComponent<Animator>();
        States = 0;//0 = Stands;1 = Aim;2=Recharge Action; 3=Getting Shot
        CoroutineStarted = false;
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
        // GameObject.Find returns null when nothing sits at "Player_1/Character", and calling
        // GetComponent on that throws, so Start requires that object to exist.
        GunRotator.target = GameObject.Find("Player_1/Character").GetComponent<Transform>();
        // True means the next Aggro reload advances toward the player; Reload toggles it, so
        // advances and returns to StartPos alternate.
        PingPongStartPosEnemyPos = true;
        flesh = GetComponent<Flesh>();
        CurrentMode = PlayerPrefs.GetInt("Mode");
        if (AI == "Trombon")
        {
            SetMarchDestination(findPlayer.GetPlayerPos());
        }
        Gun.gameObject.SetActive(false);

    }
    public void SetState(int _state)
    {
        States = _state;
    }
    public void SetMarchDestination(Vector3 _destination)
    {
        moveToPosition = true;
        DestinationOfMarch = _destination;
    }
    /// <summary>
    /// Sensor contact ends the march, but the step below still runs this frame. A wall always stops
    /// it; the player stops it only on the advancing leg, while PingPongStartPosEnemyPos is still
    /// true.
    /// </summary>
    void moveToNewPosition(Vector3 _destination)
    {
        if (sensorBox != null)
        {
            if (sensorBox.PlayerDetected || sensorBox.WallDetected)
            {
                if (PingPongStartPosEnemyPos)
                {
                    States = 0;
                    StopAllCoroutines();
                    moveToPosition = false;
                }
            }

            if (sensorBox.WallDetected)
            {
                States = 0;
                StopAllCoroutines();
                moveToPosition = false;
            }
        }


        // Flattening the destination's height makes arrival a horizontal check; a target on
        // another level would otherwise never come within 0.2 units.
        _destination.y = transform.position.y;
        float speed = 5f;
        float maxDelta = speed * Time.deltaTime;
        Vector2 direction = _destination - transform.position;
        // Faces the direction of travel; an x difference of exactly zero keeps the current facing.
        if (direction.x < 0)
        {
            if (platformerCharacter2D.M_FacingRight())
            {
                platformerCharacter2D.Flip();
            }
        }
        if (direction.x > 0)
        {
            if (!platformerCharacter2D.M_FacingRight())
            {
                platformerCharacter2D.Flip();
            }
        }
        direction.Normalize();
        // Because y was flattened, the normalized x is -1, 0 or 1. A destination 3 units to the
        // left gives (-3,0), so SimpleMove gets -1.
        platformerCharacter2D.SimpleMove(direction.x);
        if (Vector3.Distance(transform.position, _destination) < 0.2f)
        {
            moveToPosition = false;
        }

    }
    // Update is called once per frame
    void Update()
    {

        if (moveToPosition)
        {
            // Turning off FlipTowardsPlayer while marching stops it from overriding the facing set
            // by the travel direction.
            findPlayer.FlipTowardsPlayer = false;
            moveToNewPosition(DestinationOfMarch);
        }
        else
        {
            platformerCharacter2D.StopMovement();
        }
        animator.SetBool("Move", moveToPosition);
        Vector3 PlayerPos = findPlayer.GetPlayerPos();
        // Moving the point to the musketeer's x and the player's y leaves a distance that is the
        // horizontal gap when the z values match.
        Vector3 projectedPlayerPos = new Vector3(transform.position.x, PlayerPos.y, transform.position.z);
        float dist = Vector3.Distance(projectedPlayerPos, PlayerPos);
        if (dist < DistanceToPlayerForActivation)
        {
            CloseToPlayer = true;
        }
        else
        {
            CloseToPlayer = false;
        }
        if (dist < 1)
        {
            superClose = true;
        }
        else
        {
            superClose = false;
        }
        // Far away or marching, no new coroutine starts, but one already running finishes and
        // still sets its next state.
        if (CloseToPlayer && !moveToPosition)
        {
            if (States == 0)
            {
                flipBasedOnCharacterOrientation.enabled = false;
                findPlayer.FlipTowardsPlayer = true;
                GunRotator.enabled = false;
                if (!CoroutineStarted)
                {
                    StartCoroutine(Stand(1.5f));
                }
                moveToPosition = false;
                if (superClose && Moral < 5)
                {
                    States = 4;
                }
            }
            if (States == 1)
            {
                flipBasedOnCharacterOrientation.enabled = true;
                GunRotator.enabled = true;
                findPlayer.FlipTowardsPlayer = false;
                if (!CoroutineStarted)
                {
                    StartCoroutine(Aim(AimTime));
                }
                moveToPosition = false;

            }
            if (States == 2)
            {
                flipBasedOnCharacterOrientation.enabled = false;
                GunRotator.enabled = false;
                findPlayer.FlipTowardsPlayer = false;
                if (!CoroutineStarted)
                {
                    StartCoroutine(Reload(ReloadTime));
                }
                moveToPosition = false;
                if (!platformerCharacter2D.M_FacingRight())
                {
                    Gun.transform.localScale = new Vector3(-1, -1, 1);
                }
            }
            if (States == 3)
            {
                if (!CoroutineStarted)
                {
                    StartCoroutine(GetDamage(1f));
                }
                moveToPosition = false;
                GunRotator.enabled = false;
            }

            // While close, this block runs every frame in state 4, stopping coroutines and firing
            // the Surrender trigger again each time.
            if (States == 4)
            {
                attackPlayerOnContact.SetActive(false);
                StopParallelFunctions();
                animator.SetTrigger("Surrender");
                moveToPosition = false;
                Gun.gameObject.SetActive(false);
            }
        }
    }
    /// <summary>
    /// The flag must be cleared together with StopAllCoroutines; a stopped coroutine never reaches
    /// its own reset, and Update would then never start another.
    /// </summary>
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }
    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            // Damage travels in the z of the vector and is truncated, so a z of 2.7 removes 2
            // health.
            Health -= (int)_PosDamage.z;
            particelBlood.Play();
            // Any hit hides the gun and aborts the running coroutine, so an aim in progress never
            // fires; state 3 then plays the stagger.
            Gun.gameObject.SetActive(false);
            StopParallelFunctions();
            Moral -= 10;
            if (Health <= 0)
            {
                moveToPosition = false;
                flesh.SetFirstKill();
                // The body is destroyed at once, but the rest of the death setup still runs.
                if (ExplodeWhenDead)
                {
                    flesh.DestroyBody();
                }
                Gun.enabled = false;
                States = 666;
                animator.SetTrigger("Die");
                animator.SetBool("Death", true);
                scream.PlayScream();
                findPlayer.FlipTowardsPlayer = false;
                gameObject.tag = "Flesh";
                gameObject.layer = 21;
                attackPlayerOnContact.SetActive(false);
                isDead = true;
                // The hitbox shrinks to a lying shape; AwakeFromTheDead restores the 0.5 by 1
                // standing box.
                HitBox.size = new Vector2(1f, 0.5f);
                HitBox.offset = new Vector2(0, -0.75f);
                if (CurrentMode == 1)
                {
                    // The revival is scheduled by method name, 2.8 to 4.5 seconds after death.
                    Invoke("AwakeFromTheDead", Random.Range(2.8f, 4.5f));
                }
            }
            else
            {
                States = 3;
            }

        }
    }
    public void AwakeFromTheDead()
    {
        // A body whose explosion has begun stays dead.
        if (flesh.GetExplosionStarted())
        {
            return;
        }
        // From the starting 30, six hits leave -30 and revival sets 100; after five hits Moral is
        // -20, not below -20, and stays so.
        if (Moral < -20)
        {
            Moral = 100;
        }
        if (CurrentMode == 1)
        {
            centralSoundEffects.ReviveSound();
        }
        animator.SetBool("Death", false);
        States = 0;
        particelBlood.Play();
        findPlayer.FlipTowardsPlayer = true;
        gameObject.tag = "Enemy";
        gameObject.layer = 9;
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        // A revived musketeer always uses the Aggro marching pattern after each reload.
        AI = "Aggro";
        // Playing "Stand" directly on layer 0 skips the transition out of the death animation.
        animator.Play("Stand", 0);
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0, 0.25f);
    }
    IEnumerator GetDamage(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("GetDamage");
        yield return new WaitForSeconds(_timer);
        States = 0;
        CoroutineStarted = false;
    }
    /// <summary>
    /// The state 4 block stops this coroutine, so it cannot set state 1 over a surrender.
    /// </summary>
    IEnumerator Stand(float _timer)
    {
        CoroutineStarted = true;

        yield return new WaitForSeconds(_timer);
        States = 1;
        CoroutineStarted = false;
    }
    /// <summary>
    /// Timeline with AimTime 1, one shot and localFireRate 0.2: 0.1 s, then 1 s of tracking, a 0.3
    /// s freeze, 0.2 s after the shot and 0.3 s more, about 1.9 s before reload.
    /// </summary>
    IEnumerator Aim(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Aim");

        if (AimWeaponSound != null)
        {
            audioSource.PlayOneShot(AimWeaponSound);
        }
        GunRotator.enabled = true;
        bool notShot = false;
        GunRotator.StopRotate = false;
        yield return new WaitForSeconds(0.1f);
        yield return new WaitForSeconds(_timer);
        GunRotator.StopRotate = true;
        yield return new WaitForSeconds(0.3f);
        // Range is checked again after aiming; if the player has left, nothing fires and the state
        // goes back to 0 instead of reload.
        if (CloseToPlayer)
        {
            for (int i = 0; i < ShotsInARow; i++)
            {
                Gun.Shoot();
                if (cameraShake != null)
                {
                    cameraShake.shakeDuration = 0.2f;
                }
                
                yield return new WaitForSeconds(localFireRate);
            }
        }
        else
        {
            notShot = true;
        }
        yield return new WaitForSeconds(0.3f);
        GunRotator.StopRotate = false;
        States = 2;
        if (notShot)
        {
            States = 0;
        }
        CoroutineStarted = false;
    }
    IEnumerator Reload(float _timer)
    {
        CoroutineStarted = true;
        animator.SetTrigger("Reload");
        if (!platformerCharacter2D.M_FacingRight())
        {
            // Tilts and flips the gun for the reload pose when facing left; state 2 in Update keeps
            // the flipped scale each frame.
            Gun.transform.localRotation = Quaternion.Euler(0, 0, -45);
            Gun.transform.localScale = new Vector3(-1, -1, 1);
        }
        if (ReloadSound != null)
        {
            audioSource.PlayOneShot(ReloadSound);
        }
        yield return new WaitForSeconds(_timer);

        if (AI == "Aggro")
        {
            States = 0;
            findPlayer.FlipTowardsPlayer = true;
            if (PingPongStartPosEnemyPos)
            {
                float _t = Random.Range(0.1f, 0.5f);
                // With the musketeer at x 0, the player at x 10 and _t 0.3, it marches to x 3.
                Vector3 PosMovedTowards = Vector3.Lerp(transform.position, findPlayer.GetPlayerPos(), _t);
                SetMarchDestination(PosMovedTowards);
            }
            if (!PingPongStartPosEnemyPos)
            {
                SetMarchDestination(StartPos);
                platformerCharacter2D.Flip();
            }
            PingPongStartPosEnemyPos = !PingPongStartPosEnemyPos;
        }
        if (AI == "Trombon")
        {
            SetMarchDestination(findPlayer.GetPlayerPos());
        }
        // Whatever AI is set, the next state is stand.
        States = 0;
        CoroutineStarted = false;
    }
}
