/*
 * A musket pickup that shows its Gun's image. When a Player-tagged collider enters, it gives that
 * Gun to the player's MusketManager, both to its shootBullet and as the current weapon, shows a
 * message, and destroys itself.
 */
using UnityEngine;

public class PowerUpMusket : MonoBehaviour
{
    public Gun gun;
    private SpriteRenderer spriteRenderer;
    private MessageOnScreen messageOnScreen;

    // Start is called before the first frame update
    void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        // Start sets the sprite from the assigned Gun, so gun must be assigned before play.
        spriteRenderer.sprite = gun.ImageOfGun;
        messageOnScreen = FindObjectOfType<MessageOnScreen>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }


    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            // The Player-tagged collider must carry a MusketManager, or the calls below throw on
            // null.
            MusketManager tempMusketManager = collision.GetComponent<MusketManager>();
            messageOnScreen.DisplayText("New Musket!");
            tempMusketManager.shootBullet.SetGun(gun);
            tempMusketManager.SetCurrentWeapon(gun);

            Destroy(transform.gameObject);
        }

    }
}
