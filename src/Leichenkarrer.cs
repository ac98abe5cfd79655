/*
 * Runs an enemy through a state value: 0 walks to RightEnd, 1 walks to LeftEnd, 555 waits out an
 * attack and 666 is dead. When its sensor sees the player, it triggers the Attack animation, saves
 * the walk state and schedules ToWalk to restore that state. ApplyDamage moves it to 666 once. In
 * that state ToWalk and ThrowCorpse do nothing, so no more corpses are thrown. ThrowCorpse throws
 * the linked Leiche from ThrowStartPos toward the current facing.
 */
using UnityEngine;

public class Leichenkarrer : MonoBehaviour
{
    public Leiche leiche;
    public Transform RightEnd;
    public Transform LeftEnd;
    public float speed;
    public Rigidbody2D Leiche;
    public Transform ThrowStartPos;
    public SensorBox sensorBox;

    SpriteRenderer spriteRenderer;
    Animator animator;
    int States;
    int LastState;
    bool isDead = false;
    bool isRight = true;

    // Start is called before the first frame update
    void Start()
    {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {

        // Setting a negative x scale mirrors the whole object, children included, and isRight also
        // chooses the throw direction.
        if (isRight == false)
        {
            transform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
        }
        else
        {
            transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        }

        if (States == 0)
        {
            isRight = true;
            this.transform.position = Vector3.MoveTowards(this.transform.position, RightEnd.position, Time.deltaTime * speed);
            animator.SetBool("Walk", true);
            if (Vector3.Distance(this.transform.position, RightEnd.position) < 0.2f)
            {
                States = 1;
            }

            if (sensorBox.PlayerDetected == true)
            {
                animator.SetTrigger("Attack");
                // Invoke calls ToWalk by name after four seconds. LastState is set on the next
                // line, well before that call fires.
                Invoke("ToWalk", 4.0f);
                this.LastState = States;
                States = 555;
            }
        }
        if (States == 1)
        {
            isRight = false;
            this.transform.position = Vector3.MoveTowards(this.transform.position, LeftEnd.position, Time.deltaTime * speed);
            animator.SetBool("Walk", true);
            if (Vector3.Distance(this.transform.position, LeftEnd.position) < 0.2f)
            {
                States = 0;
            }

            if (sensorBox.PlayerDetected == true)
            {
                animator.SetTrigger("Attack");
                Invoke("ToWalk", 4.0f);
                LastState = States;
                States = 555;
            }
        }

        if(States == 555)
        {
            animator.SetBool("Walk", false);
        }
        if (States == 5)
        {
            if (sensorBox.PlayerDetected == true)
            {
                animator.SetTrigger("Attack");
                // This path does not set LastState, so ToWalk goes back to whichever walk state
                // was stored last, or to 0 if none was ever stored.
                Invoke("ToWalk", 2.0f);
                States = 555;
            }
        }
    }

    void ToWalk()
    {
        // The guard stops a pending ToWalk from bringing back a walk state after death.
        if (this.States != 666)
        {
            States = LastState;
        }
    } 

    public void ApplyDamage(Vector3 _PosDamage)
    {
        if (isDead == false)
        {
            States = 666;
            animator.SetTrigger("Die");
            this.gameObject.tag = "Flesh";
            isDead = true;
        }
    }

    public void ThrowCorpse()
    {
        if (States != 666)
        {
            leiche.StartFly(ThrowStartPos.position, isRight);
        }
    }
}
