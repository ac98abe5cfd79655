/*
 * Shows this object's sprite only while the character component found on a parent reports it is
 * grounded, and hides it otherwise, checking every frame.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class EnableWhenGrounded : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private PlatformerCharacter2D character2D;

    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        character2D = GetComponentInParent<PlatformerCharacter2D>();
    }

    void Update ()
    {
        if (character2D.m_Grounded)
        {
            spriteRenderer.enabled = true;
        }
        else
        {
            spriteRenderer.enabled = false;
        }
    }
}
