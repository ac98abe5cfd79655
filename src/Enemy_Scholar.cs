/*
 * Fires a timed volley while visible and in state 0, and can be killed and revived. Update starts
 * ShootUP whenever no volley runs. ShootUP fires four projectiles that sweep from slightly below
 * horizontal up to straight up, then rests for DownTimeAfterShoot. ApplyDamage cancels the volley,
 * and at zero health it marks the enemy as "Flesh". AwakeFromTheDead reverses that.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class Enemy_Scholar : MonoBehaviour {


    public Rigidbody2D Projectile;
    public bool isRight;
    public Transform ProjectilePosUp;
    public float DownTimeAfterShoot;
    public int Health;
    public Animator animator;
    public ParticleSystem particelBlood;
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;
    public Flesh flesh;
    private Renderer SpriteRenderer;
    private int States;
    bool CoroutineStarted;
    bool isDead;
    
    Scream scream;

    private bool moveToPosition;
    private Vector3 DestinationOfMarch;

    GameProgress gameProgress;

    public BoxCollider2D HitBox;

    UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;

    private SpriteRenderer SpriteR;
    // Use this for initialization
    void Start () {
        scream = GetComponent<Scream>();
        platformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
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
    void Update () {
		if(SpriteRenderer.isVisible && States == 0)
        {
            if(!CoroutineStarted)
            {
                StartCoroutine(ShootUP(DownTimeAfterShoot));
            }
        }
     
    }

    private void StopParallelFunctions()
    {
        StopAllCoroutines();
        CoroutineStarted = false;
    }

    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (!isDead)
        {
            // The damage amount travels in z, truncated to int: z=2.7 removes 2, so Health 3
            // becomes 1.
            Health -= (int)_PosDamage.z;
            particelBlood.Play();

            // Any hit aborts the volley; if still alive and in state 0, Update restarts it from
            // the first shot.
            StopParallelFunctions();

            if (Health <= 0)
            {
                // Any nonzero state stops Update from firing; 666 also marks death here.
                States = 666;
                gameObject.tag = "Flesh";
                attackPlayerOnContact.SetActive(false);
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

        float pause = 1f;
        float speed = 2f;
        float XDir;

        if (isRight)   XDir = 1;
        else XDir = -1;
        // Directions are normalized so speed alone sets the impulse size; (±1, -0.1) aims about
        // 5.7° below horizontal.
        CreateBulletDirection(ProjectilePosUp.position, 1, speed, new Vector3(XDir,-0.1f,0).normalized, Projectile);
        yield return new WaitForSeconds(pause * 1.5f);
        CreateBulletDirection(ProjectilePosUp.position, 1, speed, new Vector3(XDir, 0, 0).normalized, Projectile);
        yield return new WaitForSeconds(pause);
        // (±1, 1) normalized gives a 45° diagonal, then the last shot goes straight up.
        CreateBulletDirection(ProjectilePosUp.position, 1, speed, new Vector3(XDir, 1, 0).normalized, Projectile);
        yield return new WaitForSeconds(pause);
        CreateBulletDirection(ProjectilePosUp.position, 1, speed, new Vector3(0, 1, 0).normalized, Projectile);
       
        // One cycle takes 3.5 s plus _timer before CoroutineStarted clears.
        yield return new WaitForSeconds(_timer);

        CoroutineStarted = false;
       
    }

    public void CreateBulletDirection(Vector3 Pos, int _damage, float _speed, Vector3 _direction, Rigidbody2D _projectile)
    {
        Rigidbody2D bullet = Instantiate(_projectile, Pos, Quaternion.identity);
        // The projectile is spawned unrotated and pushed by a single impulse of direction times
        // speed.
        bullet.AddForce(_direction * _speed, ForceMode2D.Impulse);
    }

   


}
