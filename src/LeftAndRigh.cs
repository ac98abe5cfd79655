/*
 * Moves its object back and forth between LeftEnd and RightEnd in FixedUpdate, speed units per
 * physics step. The sprite flips each time the object comes within 0.2 units of an end.
 */
using UnityEngine;

public class LeftAndRigh : MonoBehaviour
{
    public bool MoveRight;
    public float speed = 0.1f;
    public Transform RightEnd;
    public Transform LeftEnd;

    public SpriteRenderer spriteRenderer;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    void FixedUpdate()
    {
        if (MoveRight == true)
        {
            transform.position = Vector3.MoveTowards(transform.position, RightEnd.position, speed);
            if (Vector3.Distance(transform.position, RightEnd.position) < 0.2f)
            {
                MoveRight = false;
                spriteRenderer.flipX = !spriteRenderer.flipX;
            }
        }

        // This is a separate if rather than an else, so on the step that reaches the right end the
        // object already moves back toward LeftEnd.
        if (MoveRight == false)
        {
            transform.position = Vector3.MoveTowards(transform.position, LeftEnd.position, speed);
            if (Vector3.Distance(transform.position, LeftEnd.position) < 0.2f)
            {
                MoveRight = true;
                spriteRenderer.flipX = !spriteRenderer.flipX;
            }
        }
    }
}
