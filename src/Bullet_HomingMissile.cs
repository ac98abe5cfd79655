/*
 * Steers a missile toward the player each physics step, setting the turn rate from the side the
 * player is on while always moving along its own up axis.
 */
using UnityEngine;

public class Bullet_HomingMissile : MonoBehaviour
{
    public Enemy_FindPlayer findPlayer;
    public Transform target;
    public Rigidbody2D rigidBody;
    public float angleChangingSpeed;
    public float movementSpeed;

    private void Start()
    {
        movementSpeed = Random.Range(movementSpeed, movementSpeed + 3);
        angleChangingSpeed = Random.Range(angleChangingSpeed, angleChangingSpeed + 20); 
    }

    private void FixedUpdate()
    {
        var heading = (Vector2)findPlayer.GetPlayerPos() - (Vector2)transform.position;
        heading.Normalize();

        // The Z of this cross product is positive when the player is to the right of the up axis,
        // so the negated value turns the missile clockwise toward it; it shrinks to zero as the
        // missile lines up.
        var cross = Vector3.Cross(heading, transform.up);
        var dir = cross.z;
        rigidBody.angularVelocity = -angleChangingSpeed * dir;
        rigidBody.velocity = transform.up * movementSpeed;
    }
}
