using UnityEngine;

/// <summary>
/// Toggles the sprite on and off every BlinkRate seconds.
/// </summary>
public class SpriteBlinking : MonoBehaviour
{
    private SpriteRenderer spriteRenderer;
    private float nextTick; 
    public float BlinkRate = 0.25f;
    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    // Update is called once per frame
    void Update()
    {
        // nextTick starts at 0, so the first toggle happens on the first frame.
        if (Time.time >= nextTick)
        {
            spriteRenderer.enabled = !spriteRenderer.enabled;
            nextTick = Time.time + BlinkRate;
        }
    }
}
