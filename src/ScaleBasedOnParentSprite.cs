using UnityEngine;

public class ScaleBasedOnParentSprite : MonoBehaviour {

    public SpriteRenderer parentSprite;

	// Use this for initialization
	void Start () {
		
	}

    // Update is called once per frame
    void Update() {

        // Mirrors the child on X whenever the parent sprite is flipped, and resets the scale to 1
        // otherwise.
        if (parentSprite.flipX)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }else
        {
            transform.localScale = new Vector3(1, 1, 1);
        }
    }
}
