/*
 * Controls a thrown corpse with a state value: 0 is idle, 1 is flying and checking for ground, 2
 * is landing. StartFly activates the object, places it and gives it a random upward impulse toward
 * one side. Update then polls an overlap circle at GroundCheck, and once it finds any collider
 * other than its own object it stops the body, turns off physics and the collider, and returns to
 * 0. While the trigger is enabled, touching the player sends ApplyDamage with the corpse position.
 */
using UnityEngine;
using TMPro;

public class Leiche : MonoBehaviour
{
    public Transform GroundCheck;
    public float GroundcheckRadius;
    [SerializeField]
    private LayerMask m_WhatIsGround;
    public bool Grounded;
    public bool CheckforGround;

    Rigidbody2D rb2D;
    bool VelocitySet;
    public Collider2D col2D;
    int States;

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        // Starts inactive, and StartFly reactivates it. A corpse first thrown while inactive at
        // load runs Start only after the throw, and then stays active.
        if (States == 0)
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (States == 1)
        {
            Grounded = false;
            Collider2D[] colliders = Physics2D.OverlapCircleAll(GroundCheck.position, GroundcheckRadius, m_WhatIsGround);
            for (int i = 0; i < colliders.Length; i++)
            {
                if (colliders[i].gameObject != gameObject)
                {
                    Debug.Log(colliders[i].name);
                    Grounded = true;
                    States = 2;
                }
            }
        }

        // This check follows the ground check, so state 2 is handled in the same frame it is set.
        if (States == 2)
        {
            rb2D.velocity = Vector2.zero;
            rb2D.simulated = false;
            col2D.enabled = false;
            this.States = 0;
        }
    }


    public void StartFly(Vector3 _startPos, bool _isRight)
    {
        this.gameObject.SetActive(true);
        // rb2D is fetched again here because StartFly can run before Start.
        rb2D = GetComponent<Rigidbody2D>();
        this.transform.position = _startPos;
        // Example: impulseX 5 and impulseY 9 with _isRight false give an impulse of (-5, 9).
        float impulseX = Random.Range(4.0f, 6.0f);
        float impulseY = Random.Range(8.0f, 10.0f);
        rb2D.velocity = Vector2.zero;
        rb2D.simulated = true;
        if(_isRight == true)
        {
            rb2D.AddForce(new Vector2(impulseX, impulseY), ForceMode2D.Impulse);
        }
        else
        {
            rb2D.AddForce(new Vector2(-impulseX, impulseY), ForceMode2D.Impulse);
        }

        col2D.enabled = true;
        States = 1;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            collision.SendMessage("ApplyDamage", new Vector3(transform.position.x, transform.position.y, 1));
        }
    }

}
