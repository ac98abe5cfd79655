/*
 * Debug helper that each frame keeps the player's normal ammo at three, forces aiming on, and logs
 * the gun's position and scale and the bullet spawn point in local and world space.
 */
using UnityEngine;
using UnityStandardAssets._2D;

public class Test_ShootBug : MonoBehaviour
{

    private PlatformerCharacter2D character;

    private Player_Shoot playerShoot;
    private BulletManager bulletManager;


    public GameObject BulletSpawn;
    public GameObject Gun;

    // Use this for initialization
    void Start()
    {
        // Setting up references.
        character = GetComponent<PlatformerCharacter2D>();
        playerShoot = GetComponent<Player_Shoot>();
        bulletManager = GetComponent<BulletManager>();

    }

    // Update is called once per frame
    void Update()
    {
        // This is overwritten every frame, so a shot never uses up ammo for longer than a frame.
        bulletManager.normalBullets = 3;
        playerShoot.Test_doAim = true;
        Debug.Log("GunPos:" + Gun.transform.position.ToString());
        Debug.Log("GunScale:" + Gun.transform.localScale.ToString());
        Debug.Log("(Local)BulletSpawn:" + BulletSpawn.gameObject.transform.localPosition);
        Debug.Log("(Global)BulletSpawn:" + BulletSpawn.gameObject.transform.position);
    }
}
