/*
 * Moves a map character directly by input: Update samples the axes and FixedUpdate assigns the
 * velocity, so each physics step uses the latest input.
 */
using UnityEngine;

public class Map_Movement : MonoBehaviour
{
    private Vector2 newVelocity;
    private Rigidbody2D rigidbody2D;
    public float speed;
    private float X;
    private float Y;

    private void Start()
    {
        rigidbody2D = GetComponent<Rigidbody2D>();
    }

    private void Update()
    {
        X = Input.GetAxis("Horizontal");
        Y = Input.GetAxis("Vertical");
        // The axes are scaled independently, so a full diagonal moves at about 1.41 times speed.
        newVelocity = new Vector2(X, Y) * speed;
    }

    private void FixedUpdate()
    {
        rigidbody2D.velocity = newVelocity;
    }
}
