/*
 * Makes a timed explosion object: on Start it shakes the camera for half a second and schedules
 * its own deactivation after deactivatedInSeconds. The first Enemy-tagged collider to enter its
 * trigger is damaged.
 */
using UnityEngine;

public class Explosion : MonoBehaviour
{
    public int damage;
    public float deactivatedInSeconds;
    bool damageSet;
    public BulletPattern bulletPattern;
    private CameraShake cameraShake;
    // Start is called before the first frame update
    public void Start()
    {
        cameraShake = FindObjectOfType<CameraShake>();
        Invoke("Deactivator", deactivatedInSeconds);
        if(cameraShake != null)
        {
            cameraShake.shakeDuration = 0.5f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(!damageSet)
        {
            if (collision.tag == "Enemy")
            {
                // Follows the ApplyDamage format: x and y give the blast position, used for
                // pushback direction, and z carries the damage.
                Vector3 VecDamageType = new Vector3(transform.position.x, transform.position.y, damage);
                collision.SendMessage("ApplyDamage", VecDamageType);
                // Only one enemy is damaged per explosion. Later triggers skip the damage branch.
                damageSet = true;

            }
            if (collision.tag == "Player")
            {
            }
        }

    }

    public void Deactivator()
    {
        gameObject.SetActive(false);
    }
    public void DoExplosion()
    {
    }
}
