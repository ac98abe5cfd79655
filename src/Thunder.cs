/*
 * Flashes a sprite to blazeColor for 0.2 seconds whenever B is pressed, then restores the color it
 * had at Start.
 */
using UnityEngine;
using System.Collections;

public class Thunder : MonoBehaviour
{

    private SpriteRenderer spriteRenderer;

    public Color blazeColor;

    private Color oldColor;

    // Use this for initialization
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // This is captured once, so a press during a flash still restores this color and not the
        // flash color.
        oldColor = spriteRenderer.color;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.B))
        {
            StartCoroutine("Blaze");
        }
    }

    IEnumerator Blaze()
    {
        spriteRenderer.color = blazeColor;
        yield return new WaitForSeconds(0.2f);
        spriteRenderer.color = oldColor;
    }
}
