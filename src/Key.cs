/*
 * Caches the sprite of its own SpriteRenderer in Awake for GetSpriteOfObject; doors compare
 * against keyType.
 */
using UnityEngine;

public class Key : MonoBehaviour
{
    public KeyType keyType;

    SpriteRenderer spriteRenderer;
    Sprite sprite;

    void Awake()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        sprite = spriteRenderer.sprite;
    }

    public Sprite GetSpriteOfObject()
    {
        return sprite;
    }

}
