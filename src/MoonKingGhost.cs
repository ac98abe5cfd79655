/*
 * Boss that keeps looking for an object that was tagged "Enemy" at start and is now tagged
 * "Flesh". It glides above that object with a phantom marker and drops a health pill there, and
 * between such visits it circles slowly around where it stood. SearchForDeadEnemies runs every 2.5
 * s and starts the ActivateEnemy coroutine. Update moves the boss, hides the phantom after two
 * seconds and drives the circling. Each ApplyDamage costs one health, stops all scheduled work,
 * throws the boss above the player, fires two shots and restarts the search. The boss is destroyed
 * at zero health.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MoonKingGhost : MonoBehaviour
{

    public GameObject MoonKingPhantom;

    public ShootBullet shootBullet;
    public Enemy_FindPlayer findPlayer;

    public int Health = 2;
    public Rigidbody2D HealthPill;
    private GameObject[] Enemies;
    private int localDeadEnemy;
    private bool isActivatingEnemy;
    private bool moveToPosition;
    private bool breathAndCircle;

    private Vector3 Destination;
    private Vector3 Disposition = Vector3.up * 2f;
    private int LastDeadOne = -1;

    private float Radius = 2f;
    private float _angle = 0;
    public float amplitude = 10.0f;
    public float period = 5.0f;
    private float speed;
    private Vector3 PivotPunkt;

    public ParticleSystem particleSystem;
    public ParticleSystem particleSystemBlood;

    private AudioSource audioSource;
    public AudioClip MoveToHealingSound, HealSound;

    private Animator animator;

    private bool phantomAktivated;
    /// <summary>
    /// Time.time at which Update hides the phantom again.
    /// </summary>
    private float showMoonKingPhantom;

    private Enemy_ShootAtPlayer shootAtPlayer;

    public GameObject FinaleSwords;

    void Start()
    {
        // Enemies are found by tag once, here; objects tagged later are not in the array, and
        // indices stay fixed even after entries are destroyed.
        Enemies = GameObject.FindGameObjectsWithTag("Enemy");
        audioSource = GetComponent<AudioSource>();
        animator = GetComponent<Animator>();
        shootAtPlayer = GetComponent<Enemy_ShootAtPlayer>();

        for (int i = 0; i < Enemies.Length; i++)
        {
        }
        InvokeRepeating("SearchForDeadEnemies", 1f,2.5f );
    }

    void Update()
    {
        // The glide advances only while the chosen enemy still exists.
        if (moveToPosition == true && Enemies[localDeadEnemy] != null)
        {
            moveToNewPosition(Destination);
        }
        // Swords switch on once health is below 3; with the default of 2 that is from the first
        // frame.
        if(Health < 3)
        {
            FinaleSwords.SetActive(true);
        }

        if (Health <= 0)
        {
            MoonKingPhantom.SetActive(false);
            Destroy(this.gameObject);
        }
        if(phantomAktivated == true)
        {
            MoonKingPhantom.transform.position = Destination;
            if(Time.time >= showMoonKingPhantom)
            {
                MoonKingPhantom.SetActive(false);
                phantomAktivated = false;
            }
        }
        if(breathAndCircle == true)
        {
            breath();
        }
    }

    private void moveToNewPosition(Vector3 _destination)
    {
        float stepDepth = speed * Time.deltaTime; //to slow down the moment
        // Applies the smoothstep curve 6t^5 − 15t^4 + 10t^3 to the frame step t. At speed 30 and
        // 60 fps, t is 0.5 and the step stays 0.5; at 30 fps, t is 1 and the step stays 1.
        stepDepth = stepDepth * stepDepth * stepDepth * (stepDepth * (6f * stepDepth - 15f) + 10f); //ease in animation curve
        transform.position = Vector3.MoveTowards(transform.position, _destination, stepDepth);

        // Within 0.2 units the glide ends and the LookFront animation trigger fires.
        if(Vector3.Distance(transform.position, _destination) < .2f)
        {
            moveToPosition = false;
            animator.SetTrigger("LookFront");
        }
    }

    public void ApplyDamage(Vector3 _posDamage)
    {
        Debug.Log("HitMe");
        Health -= 1;
        // CancelInvoke with no argument drops the repeating search, and StopAllCoroutines ends any
        // ActivateEnemy in progress before its pill drops. The flag is reset so a later search can
        // start a new visit.
        CancelInvoke();
        StopAllCoroutines();
        isActivatingEnemy = false;
        
        particleSystemBlood.transform.position =  transform.position;
        particleSystemBlood.Play();
        breathAndCircle = false;
        float sideShift = Random.Range(-5f, 5f);
        Vector3 jumpTarget = findPlayer.GetPlayerPos() + new Vector3(sideShift, 5f, 0f);

        // The boss is placed on the target directly, so the following call finds zero distance
        // left; it only ends any glide and fires LookFront.
        transform.position = jumpTarget;
        moveToNewPosition(jumpTarget);
        shootBullet.ShootToDirection(transform.position + Vector3.up, 90f, 0);
        shootBullet.ShootToDirection(transform.position + Vector3.down, -90f, 0);

        // Searching resumes after five seconds, then every 2.5 s.
        InvokeRepeating("SearchForDeadEnemies", 5f, 2.5f);

    }

    IEnumerator ActivateEnemy()
    {
        audioSource.PlayOneShot(MoveToHealingSound);
        moveToPosition = true;
        MoonKingPhantom.SetActive(true);
        showMoonKingPhantom = Time.time + 2f;
        phantomAktivated = true;
        speed = 30f;

        // Timeline: sound and phantom at once, particles at 1.8 s, a snap above the enemy at 2 s,
        // then the heal sound and pill at 3.5 s.
        yield return new WaitForSeconds(1.8f);
        particleSystem.Play();
        yield return new WaitForSeconds(.2f);
        if (Enemies[localDeadEnemy] != null)
        {
            // Snaps to two units above the enemy even if the glide has not arrived yet.
            transform.position = Enemies[localDeadEnemy].transform.position + Disposition;
        }
        particleSystem.Play();
        
        yield return new WaitForSeconds(1f);
        yield return new WaitForSeconds(.5f);
        audioSource.PlayOneShot(HealSound);
        Instantiate(HealthPill, transform.position, transform.rotation);
        isActivatingEnemy = false;
    }

    void breath()
    {
        // The angle grows by 0.1 radian per second, so one circle of radius 2 takes about 63 s;
        // moving at 5 units per second lets the boss keep up with the moving point.
        _angle += .1f * Time.deltaTime;

        Vector3 offset = new Vector2(Mathf.Sin(_angle), Mathf.Cos(_angle)) * Radius;
        float stepDepth = 5f * Time.deltaTime;
        transform.position = Vector3.MoveTowards(transform.position, PivotPunkt + offset, stepDepth);
    }

    void breakActivation()
    {

    }


    void SearchForDeadEnemies()
    {
        if (isActivatingEnemy == false)
        {
            for (int i = 0; i < Enemies.Length; i++)
            {
                // The one raised last is skipped; LastDeadOne starts at no index.
                if (Enemies[i] != null && Enemies[i].gameObject.tag == "Flesh" && i != LastDeadOne)
                {
                    // Earlier non-matching entries in this same pass may have switched circling
                    // on, so it is switched off again here; if no entry matches, circling stays
                    // on.
                    breathAndCircle = false;
                    LastDeadOne = i;
                    localDeadEnemy = i;
                    Destination = Enemies[localDeadEnemy].transform.position + Disposition;
                    MoonKingPhantom.transform.position = Destination;
                    StartCoroutine("ActivateEnemy");
                    // Blocks further searches until the coroutine finishes or a hit resets the
                    // flag.
                    isActivatingEnemy = true;
                    break;
                }
                else
                {
                    // The circle's centre is taken where the circling starts and kept while it goes on.
                    if (breathAndCircle == false)
                    {
                        PivotPunkt = transform.position;
                    }
                    breathAndCircle = true;
                }
            }
            // Particles play on every pass that was not blocked by a running visit, whether or not
            // an enemy was found.
            particleSystem.Play();
        }
    }

}
