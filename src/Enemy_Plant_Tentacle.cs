/*
 * Makes a plant enemy strike at the player's spot from below. While visible, in state 0, and with
 * a grounded player less than one unit above or below it, Update starts one attack coroutine;
 * CoroutineStarted blocks another until that coroutine clears it. The attack shows Earth at the
 * target, swaps it for the Tentacle, and checks SensorTentacle for flesh. If flesh is found, the
 * attack pulls it over, destroys it, plays the blood fountain and lets bulletPattern auto-fire
 * briefly. SetState, AwakeFromTheDead and StopParallelFunctions reset the state or the flag from
 * outside.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy_Plant_Tentacle : MonoBehaviour {

    public Animator Tentacle_Animator;
    private SpriteRenderer TentacleSpriteRenderer;
    public GameObject Tentacle;
    public GameObject Earth;

    public Sprite _NormalPlant;
    public Sprite _AttackPlant;

    public Rigidbody2D Projectile;
    public Transform ProjectilePosUp;
    public float DownTimeAfterShoot;
    public Enemy_FindPlayer FindPlayer;
    public int Health;
    public Animator animator;
    public float PikeDownTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    public GameObject attackPlayerOnContact;
    public SensorBox sensorBox;

    public Flesh flesh;
    private Renderer spriteRenderer;
    private SpriteRenderer SpriteR;
    private int States;
    bool CoroutineStarted;
    bool isDead;
    Scream scream;
    private bool moveToPosition;
    private Vector3 DestinationOfMarch;

    GameProgress gameProgress;

    public BoxCollider2D HitBox;


    UnityStandardAssets._2D.PlatformerCharacter2D platformerCharacter2D;

    [Header("TentacleSensor")]
    public SensorBox SensorTentacle;


    public BulletPattern bulletPattern;

    [Header("Blutfontaene")]
    public ParticleSystem BlutFontaene;


    [Header("AUDIO")]
    public AudioSource audioSource;
    public AudioClip ErdeSound;
    public AudioClip AttackSound;
    // Use this for initialization
    void Start ()
    {

        // Tentacle must be assigned in the Inspector; its Animator and SpriteRenderer are cached
        // here and checked for null in the attack.
        Tentacle_Animator = Tentacle.GetComponent<Animator>();
        TentacleSpriteRenderer = Tentacle.GetComponent<SpriteRenderer>();
        scream = GetComponent<Scream>();
        platformerCharacter2D = GetComponent<UnityStandardAssets._2D.PlatformerCharacter2D>();
        // Find needs a direct child named "AttackOnContact"; AwakeFromTheDead re-enables it.
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        spriteRenderer = GetComponent<Renderer>();
        SpriteR = GetComponent<SpriteRenderer>();
        animator = GetComponent<Animator>();
        States = 0;
        CoroutineStarted = false;
        Earth.SetActive(false);
        Tentacle.SetActive(false);
    }

    public void SetState(int _state)
    {
        States = _state;
    }

    // Update is called once per frame
    void Update ()
    {

        if (spriteRenderer.isVisible && States == 0)
        {
            Vector3 playerPos = FindPlayer.GetPlayerPos(); 
            Vector3 PosMe = transform.position;
            float limiting = 1;
            bool AllowAttack = false;
            // The band is strict: with this object at y=2, a player at y=2.9 allows an attack, but
            // one at y=3.0 does not.
            if (playerPos.y > PosMe.y - limiting && playerPos.y < PosMe.y + limiting)
            {
                AllowAttack = true;
            }
           


            if (!CoroutineStarted && FindPlayer.GetPlayerIsGrounded())
            {
                if (AllowAttack)
                {
                    StartCoroutine(TentacleRape(DownTimeAfterShoot));
                }
                    

            }
        }

    }

   IEnumerator TentacleRape(float _time)
    {
        CoroutineStarted = true;
        // Random x offset in [-0.2, 0.2], added once to the Earth position and again to the
        // tentacle position.
        Vector3 DispostionBugFix = new Vector3(Random.Range(-0.2f, 0.2f), 0, 0);


        Vector3 PlayerPos = FindPlayer.GetPlayerPos();
        Vector3 ZielPosition = PlayerPos + DispostionBugFix;

        audioSource.PlayOneShot(ErdeSound);
        // Earth
        if (Earth != null)
        {
            Earth.SetActive(true);
            Earth.transform.position = ZielPosition;
        }


        animator.SetBool("Attack", true);

        yield return new WaitForSeconds(1);
        audioSource.PlayOneShot(AttackSound);
        if (Earth != null) Earth.SetActive(false);
        // Each attack toggles flipX, so successive tentacles alternate their facing.
        if (Tentacle != null) Tentacle.SetActive(true);


        // Tentacle Position 
        if (TentacleSpriteRenderer != null)
            TentacleSpriteRenderer.flipX = !TentacleSpriteRenderer.flipX;
        if (Tentacle_Animator != null)
                Tentacle_Animator.SetTrigger("Attack");

        // The offset counts twice here: with player x=5 and offset 0.1, Earth was at 5.1 and the
        // tentacle goes to 5.2.
        if (Tentacle != null)
            Tentacle.transform.position = ZielPosition + DispostionBugFix;
        


        // The sensor is checked once, 0.7 s after the tentacle appears; flesh arriving later in
        // this attack is ignored.
        yield return new WaitForSeconds(0.7f);

        bool fleshGet = false;
        if (SensorTentacle.FleshDetected)
        {
            yield return new WaitForSeconds(0.1f);
            GameObject fleshObj = null;
            if (SensorTentacle != null)
                fleshObj = SensorTentacle.GetLastFlesh();
            if (fleshObj != null)
                fleshObj.transform.position = new Vector3(ZielPosition.x, fleshObj.transform.position.y, fleshObj.transform.position.z);
            yield return new WaitForSeconds(0.2f);
            // GetLastFlesh is queried again after the 0.2 s wait, so whatever the sensor holds
            // then is destroyed.
            if(SensorTentacle != null)
                Destroy(SensorTentacle.GetLastFlesh());
            fleshGet = true;
        }

        //Delay
        yield return new WaitForSeconds(1);




        // Shooting
        if (fleshGet)
        {
            // Auto-fire stays on for the one second before it is switched off below.
            BlutFontaene.Play();
            bulletPattern.AutoAttack = true;
        }


        // Deactivate TentAnim
        if (Tentacle != null)
            Tentacle.SetActive(false);


        animator.SetBool("Attack", false);
        yield return new WaitForSeconds(1);

        bulletPattern.AutoAttack = false;


        // A full attack takes 3.7 s without flesh and 4.0 s with it; only then can Update start
        // another.
        CoroutineStarted = false;


    }
    private void StopParallelFunctions()
    {
        StopAllCoroutines();
        // Clearing the flag lets Update start a new attack on the next frame.
        CoroutineStarted = false;
    }

    public void ApplyDamage(Vector3 _PosDamage)
    {
    }

    public void AwakeFromTheDead()
    {


        // State 0 resumes the attack checks in Update; the hitbox returns to 0.5 by 1, raised
        // 0.25.
        States = 0;

        gameObject.tag = "Enemy";
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0, 0.25f);
    }



    IEnumerator Stand(float _timer)
    {
        // delay not go on
        CoroutineStarted = true;
        // Holding the flag for _timer seconds keeps Update from starting attacks during that time.
        yield return new WaitForSeconds(_timer);
        CoroutineStarted = false;
    }


}
