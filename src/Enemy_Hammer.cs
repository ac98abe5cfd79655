/*
 * Runs a melee enemy through a timed cycle of stand (0), telegraph (1) and attack (2), back to
 * stand, while its renderer is visible. Each state starts one coroutine, guarded by
 * CoroutineStarted, which waits and then sets the next state. The attack widens the contact hitbox
 * for 0.1 seconds and triggers a chain explosion in the facing direction. Damage shakes the
 * camera, and lethal damage stops the cycle, sets state 666 and disables shooting and contact
 * damage until AwakeFromTheDead reverses this.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityStandardAssets._2D;

public class Enemy_Hammer : MonoBehaviour
{
    [Header("The Hammer")]
    public int Health;
    public int Explosion;


    public float standTime;
    public float telegraphTime;
    public float attackTime;

    public bool Shootprojectile;

    [Header("Linked")]
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
    Renderer SpriteRenderer;
    /// <summary>
    /// State codes: 0 stand, 1 telegraph, 2 attack, 3 hit reaction, 666 dead.
    /// </summary>
    int States;
    Animator animator;
    /// <summary>
    /// True while a state coroutine runs, so Update starts each state's coroutine only once.
    /// </summary>
    bool CoroutineStarted;
    public ChainExplosion chainExplosion;
    public Transform spawnExplosion;
    public SensorBox sensorBox;
    public GameObject AttackOnContact;
    PlatformerCharacter2D plattformerCharacter2D;
    private Enemy_ShootAtPlayer enemy_ShootAtPlayer;
    public TextMesh textMesh;

    bool isDead;
    CameraShake cameraShake;
    public AttackPlayerByContact AttackBox;
    [Header("Audio")]
    public AudioClip DeathScreamSound;
    public AudioSource audioSource;
    public AudioClip AimWeaponSound;
    public AudioClip AttackSound;

    Rigidbody2D rigidBody2D;

    void Start()
    {
        enemy_ShootAtPlayer = GetComponent<Enemy_ShootAtPlayer>();
        plattformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        SpriteRenderer = GetComponent<Renderer>();
        animator = GetComponent<Animator>();

        States = 0;
        CoroutineStarted = false;
        cameraShake = FindObjectOfType<CameraShake>();
        rigidBody2D = GetComponent<Rigidbody2D>();
    }


    void Update()
    {
        if (SpriteRenderer.isVisible)
        {
            if (States == 0)
            {
                textMesh.text = "Stand";
                // Restores the normal hitbox width on every standing frame. This also covers an
                // attack that was stopped between widening and restoring the hitbox.
                AttackOnContact.transform.localScale = new Vector3(1, 1, 1);
                if (!CoroutineStarted)
                {
                    StartCoroutine(Stand(standTime));
                }
            }
            if (States == 1)
            {
                textMesh.text = "Telegraph";
                if (!CoroutineStarted)
                {
                    StartCoroutine(Aim(telegraphTime));
                }
            }
            if (States == 2)
            {
                textMesh.text = "Attack";

                if (!CoroutineStarted)
                {
                    StartCoroutine(Attack(attackTime));
                }

            }
            if (States == 3)
            {
                textMesh.text = "GetHit";

                if (!CoroutineStarted)
                {
                    StartCoroutine(GetHit(0.5f));
                }

            }
            if (States == 666)
            {
                textMesh.text = "Dead";
                // Holds the body still for as long as it stays dead.
                rigidBody2D.velocity = Vector2.zero;

            }
        }
    }
    /// <summary>
    /// Stops every running coroutine and clears the guard, so the current state can start its
    /// coroutine again.
    /// </summary>
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }
    /// <summary>
    /// Undoes the death changes made in ApplyDamage and sets layer 9, then restarts the cycle from
    /// the stand state.
    /// </summary>
    public void AwakeFromTheDead()
    {
        animator.SetBool("Death", false);
        States = 0;
        findPlayer.FlipTowardsPlayer = true;
        gameObject.tag = "Enemy";
        gameObject.layer = 9;
        AttackOnContact.SetActive(true);
        isDead = false;
        enemy_ShootAtPlayer.enabled = true;
        animator.Play("Stand", 0);
    }

    public void ApplyDamage(Vector3 _PosDamage)
    {
        // Damage taken while dead is ignored completely.
        if (!isDead)
        {
            Health -= (int)_PosDamage.z;
            particelBlood.Play();
            if (cameraShake != null)
            {
                cameraShake.shakeDuration = 0.5f;
            }

            // Non-lethal hits do not stop coroutines, so the stand, telegraph and attack cycle
            // carries on through them.
            if (Health <= 0)
            {
                if (cameraShake != null)
                {
                    cameraShake.shakeDuration = 1f;
                }


                // Stopping coroutines first keeps a pending Stand, Aim or Attack from moving the
                // enemy out of state 666.
                StopParallelFunctions();
                States = 666;
                animator.SetTrigger("Die");
                findPlayer.FlipTowardsPlayer = false;
                enemy_ShootAtPlayer.enabled = false;
                AttackOnContact.SetActive(false);
                gameObject.tag = "Flesh";
                isDead = true;

                audioSource.PlayOneShot(DeathScreamSound);
            }
        }

    }

    /// <summary>
    /// Plays the hit animation, then waits _timer seconds before returning to stand.
    /// </summary>
    IEnumerator GetHit(float _timer)
    {
        
        animator.SetTrigger("GetHit");
        CoroutineStarted = true;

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

    /// <summary>
    /// The total wind-up is 0.5 seconds plus telegraphTime; with a telegraphTime of 1, the optional
    /// shot and the switch to attack come 1.5 seconds after the aim sound.
    /// </summary>
    IEnumerator Aim(float _timer)
    {
        audioSource.PlayOneShot(AimWeaponSound);
        CoroutineStarted = true;
        animator.SetTrigger("Aim");

        yield return new WaitForSeconds(.5f);
    
        yield return new WaitForSeconds(_timer);
        if (Shootprojectile)
        {
            enemy_ShootAtPlayer.ShootFromOutsideClass();
        }
        States = 2;
        CoroutineStarted = false;
    }

    IEnumerator Attack(float _timer)
    {
        CoroutineStarted = true;
        audioSource.PlayOneShot(AttackSound);
        animator.SetTrigger("Attack");
        yield return new WaitForSeconds(_timer);

        // Doubles the contact box along x for the 0.1 seconds around the explosion, so the hit
        // reaches further.
        AttackOnContact.transform.localScale = new Vector3(2, 1, 1);
        if (cameraShake != null)
        {
            cameraShake.shakeDuration = 0.5f;
        }

        CreateExplosion();
        yield return new WaitForSeconds(.1f);

        AttackOnContact.transform.localScale = new Vector3(1, 1, 1);
        States = 0;
        CoroutineStarted = false;
    }
    /// <summary>
    /// Places the chain explosion at spawnExplosion and sets its horizontal step to +1 when facing
    /// right or -1 when facing left, with the count taken from Explosion.
    /// </summary>
    void CreateExplosion()
    {
        chainExplosion.gameObject.SetActive(true);
        float xOffset = 1;
        if (plattformerCharacter2D.M_FacingRight())
        {
            chainExplosion.XPos = xOffset;
        }
        else
        {
            chainExplosion.XPos = -xOffset;
        }
        chainExplosion.SetPosition(spawnExplosion.position);
        chainExplosion.Explosions = Explosion;
        chainExplosion.PlayExplosion();
    }
}
