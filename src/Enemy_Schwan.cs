/*
 * Enemy that faces by sign of localScale x and, in state 1, shoots when its sensor sees the
 * player.
 */
using UnityEngine;

public class Enemy_Schwan : MonoBehaviour {

    public int Health;
    public bool isRight = true;
    public SensorBox sensorBox;
    public ShootBullet shootBullet;
    int States = 1;
    private SpriteRenderer spriteRenderer;
    private Animator animator;
    bool readyToShoot = true;
    int LastState;

    // Use this for initialization
    void Start () {
        animator = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }
	
	// Update is called once per frame
	void Update () {

        if (!isRight)
        {
            transform.localScale = new Vector3(-1, 1, 1);
        }
        else transform.localScale = new Vector3(1, 1, 1);

        if (States == 1)
        {
            if (sensorBox.PlayerDetected && readyToShoot)
            {
                animator.SetTrigger("Attack");
                shootBullet.ShootToDirection(transform.position, Vector3.left, 5);

                // FireRate re-arms after one second, so at most one shot fires per second.
                Invoke("FireRate", 1);
                readyToShoot = false;
            }
        }
    }
    void FireRate()
    {
        readyToShoot = true;
    }
    void ToWalk()
    {
        if(States != 666)
        States = LastState;
    }

    public void ApplyDamage()
    {
        // Each call removes exactly one health point, and the object is destroyed at zero.
        Health--;

        if(Health <= 0)
        {
            Destroy(gameObject);
        }
    }
}
