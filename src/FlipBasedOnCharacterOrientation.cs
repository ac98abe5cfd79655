/*
 * Mirrors this object to match the character's facing each frame: scale (-1, -1, 1) when facing
 * left, (1, 1, 1) otherwise. normalizeSprite resets the scale, but the next Update sets it again.
 */
using UnityEngine;
using UnityStandardAssets._2D;


public class FlipBasedOnCharacterOrientation : MonoBehaviour
{

    public PlatformerCharacter2D platformerCharacter2D;
    private SpriteRenderer spriteRenderer;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        bool DoFlip = true;
        if(DoFlip)
        {
            if (!platformerCharacter2D.M_FacingRight())
            {
                transform.localScale = new Vector3(-1, -1, 1);
            }
            else
            {
                transform.localScale = new Vector3(1, 1, 1);
            }
        }

    }

    public void normalizeSprite()
    {
        transform.localScale = new Vector3(1, 1, 1);
    }
}
