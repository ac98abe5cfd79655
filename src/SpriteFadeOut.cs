/*
 * While DoFadeOut is set, lowers the sprite's alpha by FadeOutRate every tick seconds, keeping the
 * RGB colour it had at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpriteFadeOut : MonoBehaviour
{

    public bool DoFadeOut;
    public float tick = 0.1f;
    SpriteRenderer spriteRenderer;
    float alphaValue = 1;
    public float FadeOutRate;
    float nextTick;
    Color newColor;
    Color oldColor;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = this.GetComponent<SpriteRenderer>();
        oldColor = spriteRenderer.color;
    }

    // Update is called once per frame
    void Update()
    {
        if(DoFadeOut == true)
        {
            if (Time.time >= nextTick)
            {
                newColor = new Color(oldColor.r, oldColor.g, oldColor.b, alphaValue);
                spriteRenderer.color = newColor;
                // Alpha is applied before it is lowered, so the first tick still shows full
                // opacity. With tick 0.1 and rate 0.1 the alpha reads 1, 0.9, 0.8 and so on,
                // reaching about 0 on the eleventh tick, one second after the fade starts.
                alphaValue -= FadeOutRate;
                nextTick = Time.time + tick;
            }
        }
    }
}
