/*
 * Recolours the sprite with a random hue, and saturation and value each between 0.7 and 0.9,
 * whenever OnMouseEventFromFungus is received.
 */
namespace Fungus.Examples
{
    using UnityEngine;

    public class SpriteColorChangeFromFungusMouseEvent : MonoBehaviour
    {
        SpriteRenderer rend;
        void Start()
        {
            rend = GetComponent<SpriteRenderer>();
        }

        void OnMouseEventFromFungus()
        {
            rend.color = Color.HSVToRGB(Random.value, Random.Range(0.7f, 0.9f), Random.Range(0.7f, 0.9f));
        }
    }
}
