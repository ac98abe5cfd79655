/*
 * A fixed plant that fires fans of projectiles upward while it is rendered and in state 0. Update
 * starts ShootUP whenever no coroutine is flagged, so volleys repeat with a DownTimeAfterShoot
 * pause between them. ApplyDamage subtracts the damage carried in z, and at zero health switches
 * to state 666, which stops further volleys and tints the sprite cyan. AwakeFromTheDead returns it
 * to state 0 and the normal colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;

public class Enemy_Plant_Spray : MonoBehaviour
{
    public Rigidbody2D Projectile;
    public Transform ProjectilePosUp;

    public float DownTimeAfterShoot;
    
    public int Health;
    public Animator animator;
    public float PikeDownTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;
    public Flesh flesh;
    Renderer SpriteRenderer;
    int States;

    bool CoroutineStarted;
    bool isDead;
    Scream scream;
    bool moveToPosition;
    Vector3 DestinationOfMarch;
    GameProgress gameProgress;
    public BoxCollider2D HitBox;
    PlatformerCharacter2D platformerCharacter2D;
    SpriteRenderer SpriteR;
    // Start is called before the first frame update
    void Start()
    {
        scream = GetComponent<Scream>();
        platformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        SpriteR = GetComponent<SpriteRenderer>();
        SpriteRenderer = GetComponent<Renderer>();
        States = 0;
        CoroutineStarted = false;
    }
    public void SetState(int _state)
    {
        States = _state;
    }
    // Update is called once per frame
    void Update()
    {
        // CoroutineStarted keeps a second volley from starting while one, with its pause, is still
        // running.
        if (SpriteRenderer.isVisible && States == 0  && !CoroutineStarted)
        {
            StartCoroutine(ShootUP(DownTimeAfterShoot));
        }
    }
    void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }
    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            // The damage is the z of the vector, truncated to an integer.
            Health-= (int)_PosDamage.z;
            particelBlood.Play();
            // A hit cancels a volley midway through its fan, and the next frame starts a new one
            // while the plant lives.
            StopParallelFunctions();
            if (Health <= 0)
            {
                States = 666;
                scream.PlayScream();
                gameObject.tag = "Flesh";
                attackPlayerOnContact.SetActive(false);
                // The cyan tint marks the dead plant; AwakeFromTheDead sets it back to white.
                SpriteR.color = Color.cyan;
                isDead = true;
            }
        }
    }
    public void AwakeFromTheDead()
    {
        States = 0;
        SpriteR.color = Color.white;
        gameObject.tag = "Enemy";
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0, 0.25f);
    }
    IEnumerator ShootUP(float _timer)
    {
        CoroutineStarted = true;
        // i from 0 to 10 gives x from -1 to 1 in steps of 0.2 with y 1. i 0 is (-1,1), normalized
        // to about (-0.71,0.71).
        for (int i = 0; i < 11; i++)
        {
            Vector3 Direction = new Vector3(-1 + (i * 0.2f), 1, 0);
            // Skipping i 5, the straight-up (0,1) direction, leaves 10 projectiles, one every 0.1
            // s, about 1.1 s per fan before the pause.
            if(i != 5){CreateBulletDirection(ProjectilePosUp.position, 1, 5f, Direction.normalized, Projectile);}
            
            yield return new WaitForSeconds(0.1f);
        }
        yield return new WaitForSeconds(_timer);
        CoroutineStarted = false;
    }
    IEnumerator Stand(float _timer)
    {
        CoroutineStarted = true;
        yield return new WaitForSeconds(_timer);
        CoroutineStarted = false;
    }
    IEnumerator PikeDown(float _timer)
    {
        CoroutineStarted = true;
        float rndFactor = Random.Range(0.5f, 2.5f);

        animator.SetBool("PikeUp", false);
        animator.SetBool("PikeDown", true);
        yield return new WaitForSeconds(_timer * rndFactor);

        animator.SetBool("PikeUp", true);
        animator.SetBool("PikeDown", false);
        yield return new WaitForSeconds(_timer / 2);
        CoroutineStarted = false;
    }
    public void CreateBulletDirection(Vector3 Pos, int _damage, float _speed, Vector3 _direction, Rigidbody2D _projectile)
    {
        Rigidbody2D bullet = Instantiate(_projectile, Pos, Quaternion.identity);
        // An impulse changes velocity by force over mass, so a projectile of mass 1 leaves at 5
        // units per second along the direction.
        bullet.AddForce(_direction * _speed, ForceMode2D.Impulse);
    }
}
