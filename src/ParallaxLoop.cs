/*
 * Slides a sprite at a constant velocity and moves it forward by two of its widths once it falls
 * behind the camera.
 */
using UnityEngine;

public class ParallaxLoop : MonoBehaviour
{
    float spriteWidth;
    private Transform cameraTransform;
    private Rigidbody2D rb2D;
    public Vector2 velocity = new Vector2(-2, 0);

    // Start is called before the first frame update
    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        cameraTransform = Camera.main.transform;
        SpriteRenderer mySprite = GetComponent<SpriteRenderer>();
        spriteWidth = mySprite.sprite.bounds.size.x;
    }

    void FixedUpdate() {
        transform.position += (Vector3)velocity * Time.fixedDeltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        // With a width of 10 and the camera at x 0, a sprite at x -11 gives -1 < 0, so it jumps 20
        // units to x 9.
        if (transform.position.x + spriteWidth < cameraTransform.position.x)
        {
            Vector3 newPosition = transform.position;
            newPosition.x += 2 * spriteWidth;
            transform.position = newPosition;
        }
    }
}
