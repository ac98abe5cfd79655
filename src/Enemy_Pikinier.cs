/*
 * A pike soldier that marches to a destination, then, while rendered and not marching, cycles
 * between standing and lowering its pike. States 0 and 1 each start a coroutine guarded by the
 * shared CoroutineStarted flag; Stand moves on to 1 unless FightInSquad holds it, and PikeDown
 * leaves the state at 1, so it repeats. Update has no branch for state 3 after a hit, so only
 * SetState or AwakeFromTheDead changes it from there. State 4 is surrender and 666 is death.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets._2D;
public class Enemy_Pikinier : MonoBehaviour
{
    public string AI;
    public bool FightInSquad;
    public int Health;
    public Animator animator;
    public float PikeDownTime;
    public float ReloadTime;
    public ParticleSystem particelBlood;
    public Enemy_FindPlayer findPlayer;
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
    // Start is called before the first frame update
    void Start()
    {
        scream = GetComponent<Scream>();
        platformerCharacter2D = GetComponent<PlatformerCharacter2D>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        SpriteRenderer = GetComponent<Renderer>();
        States = 0;
        CoroutineStarted = false;
        if (AI == "Aggro")
        {
            // An Aggro pikeman starts by marching to where the player stands.
            SetMarchDestination(findPlayer.GetPlayerPos());
        }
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
    void moveToNewPosition(Vector3 _destination)
    {
        if(sensorBox!=null)
        {
            // Sensor contact switches to the pike state and ends the march, though the step below
            // still runs this frame.
            if(sensorBox.PlayerDetected || sensorBox.WallDetected)
            {
                States = 1;
                StopAllCoroutines();
                moveToPosition = false;
            }
        }
        float speed = 5f;
        float maxDelta = speed * Time.deltaTime;
        Vector2 direction = _destination - transform.position;
        // The height is not flattened here, so a target above or below shrinks the x step: a
        // difference of (3,4) normalizes to x 0.6. Arrival within 0.2 units counts height as well.
        direction.Normalize();
        platformerCharacter2D.SimpleMove(direction.x);
        if(Vector3.Distance(transform.position, _destination) < 0.2f)
        {
            moveToPosition = false;
        }
    }
    // Update is called once per frame
    void Update()
    {
        if (moveToPosition)
        {
            moveToNewPosition(DestinationOfMarch);
        }
        // Renderer.isVisible is true while any camera renders the sprite, so off-screen pikemen
        // stay idle.
        if (SpriteRenderer.isVisible && !moveToPosition)
        {
            if (States == 0)
            {
                findPlayer.FlipTowardsPlayer = true;
				if (!CoroutineStarted)
				{
					StartCoroutine(Stand(1.5f));
				}
			}
            if (States == 1)
            {
                findPlayer.FlipTowardsPlayer = false;
				if (!CoroutineStarted)
				{
					StartCoroutine(PikeDown(PikeDownTime));
				}
			}
            // While rendered, this block runs every frame in state 4, stopping coroutines and
            // firing the trigger again.
            if(States == 4)
			{
                attackPlayerOnContact.SetActive(false);
                StopParallelFunctions();
                animator.SetTrigger("Surrender");
            }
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
            // Each hit removes exactly one health; the position argument is not read.
            Health--;
            particelBlood.Play();
            StopParallelFunctions();
            if (Health <= 0)
            {
                States = 666;
                moveToPosition = false;
                animator.SetTrigger("Die");
                scream.PlayScream();
                findPlayer.FlipTowardsPlayer = false;
                attackPlayerOnContact.SetActive(false);
                // The body is destroyed at the moment of death, with no delay.
                flesh.DestroyBody();
                isDead = true;
            }
            else
            {
                States = 3;
            }

        }
    }
    public void AwakeFromTheDead()
    {
        States = 0;
        // Clearing FightInSquad lets Stand move on to the pike state after revival.
        FightInSquad = false;
        findPlayer.FlipTowardsPlayer = true;
        gameObject.tag = "Enemy";
        AI = "Aggro";
        attackPlayerOnContact.SetActive(true);
        isDead = false;
        HitBox.size = new Vector2(0.5f, 1f);
        HitBox.offset = new Vector2(0, 0.25f);
    }
    IEnumerator Stand(float _timer)
    {
        CoroutineStarted = true;
        yield return new WaitForSeconds(_timer);
        // With FightInSquad set, Stand ends in state 0, so Update restarts it every 1.5 s until
        // SetState changes the state.
        if(!FightInSquad)
        {
            States = 1;
        }
        
        CoroutineStarted = false;
    }
    IEnumerator PikeDown(float _timer)
    {
        CoroutineStarted = true;
        // The pike stays down for 0.5 to 2.5 times PikeDownTime, then up for half of it. With
        // PikeDownTime 1 and a factor of 2, that is 2 s down and 0.5 s up.
        float rndFactor = Random.Range(0.5f, 2.5f);
        
        animator.SetBool("PikeUp", false);
        animator.SetBool("PikeDown", true);
        yield return new WaitForSeconds(_timer*rndFactor);
        
        animator.SetBool("PikeUp", true);
        animator.SetBool("PikeDown", false);
        yield return new WaitForSeconds(_timer/2);
        CoroutineStarted = false;
    }
}
