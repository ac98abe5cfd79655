/*
 * Flips a sprite to face the player using flipX, with a dead zone of tolleranz on each side of the
 * object where the last flip is kept. invert reverses the result, and when a health manager
 * reports zero or less health, flipping stops.
 */
using UnityEngine;

public class flipSpriteBasedOnPlayerPos : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;
    private Transform PlayerPos;
    public bool invert;
    public BreathAndDie healthManager;
    private bool Mirror = true;
    public float tolleranz = 0.5f;
    // Start is called before the first frame update
    void Start()
    {
        PlayerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        // The public field is replaced by the SpriteRenderer on this same object, whatever was
        // assigned to it.
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        if (healthManager != null)
        {
            if (healthManager.Health <= 0)
            {
                Mirror = false;
            }
            else
            {
                Mirror = true;
            }
        }

        // Example with tolleranz 0.5 and the object at x = 10: a player at 9.6 changes nothing,
        // while a player at 9.4 sets flipX to true, or to false when inverted.
        if (PlayerPos.position.x < transform.position.x - tolleranz && Mirror)
        {
            if (!invert)
            {
                spriteRenderer.flipX = true;
            }
            else
            {
                spriteRenderer.flipX = false;
            }
        }

        if (PlayerPos.position.x > transform.position.x + tolleranz && Mirror)
        {
            if (!invert)
            {
                spriteRenderer.flipX = false;
            }
            else
            {
                spriteRenderer.flipX = true;
            }
        }
    }

}
