/*
 * A flying enemy that patrols left and right along a sine wave, drops a pair of bombs when its
 * sensor sees the player, and on death drifts away from the hit point before its body is
 * destroyed. Update reads the integer States every frame: 0 moves right, 1 moves left, and 666 is
 * the death drift. The direction flips when the matching side sensor reports a wall, or when the
 * ChangeDirection timer runs out. CoRoutineStarted keeps a single direction timer running at a
 * time, and bombThrown with the delayed FireRate call spaces out bombing. ApplyDamage is the entry
 * point that switches into state 666.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityStandardAssets._2D;
using UnityEngine.SceneManagement;

public class Enemy_Medusa : MonoBehaviour
{
    [Header("Medusa")]
    public int Health;
    public ParticleSystem particelBlood;
    public Rigidbody2D Explosion;
    public Rigidbody2D bomb;
    public Rigidbody2D projectile;
    public float standTime;
    public float telegraphTime;
    public float attackTime;
    public float jumpForce;
    public float speed;
    public float frequency;
    public float magnitude;

    int States;
    GameObject attackPlayerOnContact;
    Rigidbody2D rigidbody2D;
    Vector3 pos;
    public SensorBox sensorBox;

    SpriteRenderer spriteRenderer;
    bool CoRoutineStarted;
    bool bombThrown;
    bool isDead;
    Vector3 randomDirection;
    public Flesh flesh;
    public SensorBox rightSensor, leftSensor;
    // Start is called before the first frame update
    void Start()
    {
        // pos holds the path position without the bobbing; MoveRight and MoveLeft advance it and
        // add the sine offset on top, so the vertical wave never builds up into drift.
        pos = transform.position;
        flesh = GetComponent<Flesh>();
        attackPlayerOnContact = transform.Find("AttackOnContact").gameObject;
        spriteRenderer = GetComponent<SpriteRenderer>();
        rigidbody2D = GetComponent<Rigidbody2D>();
        MoveObj();
        // The integer overload of Random.Range excludes the upper bound, so the starting state is
        // 0 or 1, a random first direction.
        States = Random.Range(0, 2);
        randomDirection = Random.insideUnitCircle;
        randomDirection = new Vector3(randomDirection.x, randomDirection.y, 0);
        randomDirection.Normalize();
    }

    // Update is called once per frame
    void Update()
    {
        if (!CoRoutineStarted)
        {
            // Picks a delay between 1 and 10 seconds before the next forced turn.
            float RandomTime = Random.Range(1f, 10f);
            StartCoroutine(ChangeDirection(RandomTime));
            CoRoutineStarted = true;
        }
        if (sensorBox.PlayerDetected && !bombThrown)
        {
            if (bomb != null)
            {
                // The offset (0.8, -1) scaled by 1.5 puts the bombs at (1.2, -1.5) and (-1.2,
                // -1.5) from the centre, one below each side.
                Instantiate(bomb, transform.position + new Vector3(0.8f, -1f, 0) * 1.5f, transform.rotation);
                Instantiate(bomb, transform.position + new Vector3(-0.8f, -1f, 0) * 1.5f, transform.rotation);
            }
            bombThrown = true;
            // FireRate clears bombThrown after 1.5 s, so a player who stays detected gets one pair
            // every 1.5 seconds.
            Invoke("FireRate", 1.5f);
        }
        if (States == 0)
        {
            MoveRight();
            if (rightSensor.WallDetected)
            {
                States = 1;
            }
        }
        // These are separate ifs, not else-if: when state 0 hits a wall and becomes 1, this block
        // also runs in the same frame and moves left at once.
        if (States == 1)
        {
            MoveLeft();
            if (leftSensor.WallDetected)
            {
                States = 0;
            }
        }
        if (States == 666)
        {
            
            // The death drift moves at 10 units per second along the direction set in ApplyDamage,
            // ignoring pos and the sine wave.
            transform.position += randomDirection * Time.deltaTime * 10;
            bombThrown = true;
        }
    }
    void FireRate()
    {
        bombThrown = false;
    }
    /// <summary>
    /// After the wait it swaps 0 and 1 and clears the flag so Update schedules another timer; in
    /// any other state, such as 666, the flag stays set and no new timer starts.
    /// </summary>
    IEnumerator ChangeDirection(float _seconds)
    {
        yield return new WaitForSeconds(_seconds);
        if (States == 0)
        {
            States = 1; CoRoutineStarted = false;
            yield break;
        }
        if (States == 1)
        {
            States = 0; CoRoutineStarted = false;
            yield break;
        }
    }
    void MoveRight()
    {
        // With speed 3 and a frame of 0.02 s, pos moves 0.06 units; the final position adds
        // magnitude times sin(time times frequency) along the up axis.
        pos += transform.right * Time.deltaTime * speed;
        transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;
        spriteRenderer.flipX = false;
    }
    void MoveLeft()
    {
        pos -= transform.right * Time.deltaTime * speed;
        transform.position = pos + transform.up * Mathf.Sin(Time.time * frequency) * magnitude;
        spriteRenderer.flipX = true;
    }
    void MoveObj()
    {
        rigidbody2D.velocity = Vector2.right * speed;
    }

    IEnumerator DeathSequence()
    {
        yield return new WaitForSeconds(0.3f);
        flesh.DestroyBody();
    }

    public void ApplyDamage(Vector3 _posDamage)
    {
        // Health drops on every call, even after death; isDead guards only the death transition.
        Health--;
        particelBlood.Play();
        if (Health <= 0 && !isDead)
        {
            // Negating (hit minus self) points from the hit point toward the Medusa. With the hit
            // at (2,0) and the Medusa at (0,0), this gives (-1,0) after normalizing, so it flies
            // away from the blow.
            randomDirection = _posDamage - transform.position;
            randomDirection = new Vector3(-randomDirection.x, -randomDirection.y, 0);
            randomDirection.Normalize();
            States = 666;
            gameObject.tag = "Flesh";
            gameObject.layer = 31;
            StartCoroutine(DeathSequence());
            attackPlayerOnContact.SetActive(false);
            isDead = true;
        }
    }
}
