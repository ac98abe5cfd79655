/*
 * On trigger contact with a Player-tagged collider, this hides the sprite, sends KissGirl to that
 * object and then calls DestroyBody on its own Flesh.
 */
using UnityEngine;

public class ScoreGirl : MonoBehaviour {

    Flesh flesh;
    SpriteRenderer spriteRenderer;
	// Use this for initialization
	void Start () {
        flesh = GetComponent<Flesh>();
        spriteRenderer = GetComponent<SpriteRenderer>();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            spriteRenderer.enabled = false;
            // With default options, SendMessage logs an error if no component on the player
            // handles KissGirl.
            collision.SendMessage("KissGirl");
            flesh.DestroyBody();
        }
    }
}
