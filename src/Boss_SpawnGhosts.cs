/*
 * Launches Ghost prefabs through a ShootBullet component along SpawnDirection, one or two at a
 * time.
 */
using UnityEngine;

public class Boss_SpawnGhosts : MonoBehaviour
{

    public Vector3 SpawnDirection;
    public ShootBullet shootBullet; //spwnt bullets...
    //eine AI per objekt ^^
    public Rigidbody2D Ghost;


    public void SpawnOneGhost()
    {
        shootBullet.CreateBulletDirection(shootBullet.transform.position, 1, 2f, SpawnDirection, Ghost); //shootet Bullet
    }

    public void SpawnTwoGhosts()
    {
        shootBullet.CreateBulletDirection(shootBullet.transform.position, 1, 2f, SpawnDirection, Ghost); //shootet Bullet

        // The second ghost starts 2 units to the right of the first; both use damage 1 and speed
        // 2.
        shootBullet.CreateBulletDirection(shootBullet.transform.position+new Vector3(2,0,0), 1, 2f, SpawnDirection, Ghost); //shootet Bullet
    }
    public void SpawnThreeGhosts()
    {

    }

    void Start()
    {
        
    }


    void Update()
    {
        
    }
}
