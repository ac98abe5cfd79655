/*
 * An ammo pickup. When a Player-tagged collider enters, it adds Bullets to the scene's
 * BulletManager and destroys itself if ammo is below maximum. Otherwise it shows the max-ammo
 * message and stays in place for a later pickup.
 */
using UnityEngine;

public class PowerUpAmmo : MonoBehaviour
{
    public int Bullets;
    BulletManager bulletManager;
    // Start is called before the first frame update
    void Start()
    {
        bulletManager = FindObjectOfType<BulletManager>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }



    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.tag == "Player")
        {
            // Only checks that ammo is below maximum before adding. The amount added is the full
            // Bullets value.
            if(bulletManager.normalBullets < bulletManager.maxBullets)
            {
                bulletManager.AddAmmunition(Bullets);
                Destroy(this.gameObject);
            }
            else
            {
                bulletManager.MessageMaxAmmo();
                
            }
            

        }
    }
}
