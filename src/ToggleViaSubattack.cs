/*
 * Each press of the secondary attack button flips whether the assigned sprite is drawn.
 */
using UnityEngine;

public class ToggleViaSubattack : MonoBehaviour {

    public SpriteRenderer spriteRenderer;

    void Start () {
	
	}

    void Update()
    {
        if (Input.GetButtonDown("Player1_SecondaryAttack"))
        {
            spriteRenderer.enabled = !spriteRenderer.enabled;
        }
    }
}
