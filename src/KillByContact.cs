/*
 * Damages any Player- or Enemy-tagged collider that enters this trigger.
 */
using UnityEngine;

public class KillByContact : MonoBehaviour
{
    public int Damage;

    private void Start()
    {
    }

    private void Update()
    {
    }

    private void OnTriggerEnter2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            // Packs this object's x and y with Damage in z. Example: at (3, 4) with Damage 2 the
            // message carries (3, 4, 2).
            _other.SendMessage("ApplyDamage", new Vector3(transform.position.x, transform.position.y, Damage));
        }
        if (_other.gameObject.tag == "Enemy")
        {
            Debug.Log("Bla");
            _other.SendMessage("ApplyDamage", new Vector3(transform.position.x, transform.position.y, Damage));
        }
        Debug.Log(_other.name);
    }
}
