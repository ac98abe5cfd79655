/*
 * Mirrors this object horizontally whenever the referenced sprite is flipped. It sets the x scale
 * to -1 and negates the starting local x, so a start of (0.5, 0.2, 0) becomes (-0.5, 0.2, 0).
 */
using UnityEngine;

public class ScaleBasedOnSpriteRenderer : MonoBehaviour {

    public SpriteRenderer spriteRenderer;
    Vector3 startPos;

	// Use this for initialization
	void Start () {
        // Captured once, so each frame overwrites any later change to the local position.
        startPos = transform.localPosition;
		
	}
	
	// Update is called once per frame
	void Update () {

        if (spriteRenderer.flipX == false)
        {
            transform.localScale = new Vector3(1, 1, 1);
            transform.localPosition = startPos;
        }
		else if(spriteRenderer.flipX == true)
        {
            transform.localScale = new Vector3(-1, 1, 1);
            transform.localPosition = new Vector3(-startPos.x, startPos.y, startPos.z);
        }
	}
}
