/*
 * Deals contact damage to whatever enters its trigger, choosing targets by tag and by the four
 * _Attack flags, and sends the hit as an ApplyDamage message whose Vector3 holds this object's x
 * and y with the damage in z. Player hits are throttled: a hit clears DamageAtWill and sets
 * nextAttack one second ahead, and Update sets the flag again once that time has passed. Cover,
 * Enemy and Enemy_Ghost hits have no cooldown. Each entering hit runs EffectHandling for effects,
 * sound and the optional self-destruction.
 */
using UnityEngine;


public class AttackPlayerByContact : MonoBehaviour
{
    public int Damage;
    private Player_Movement playerMovement;
    public bool DestroyAfterHit;
    public Rigidbody2D EffectForDestruction;
    public Rigidbody2D EffectForDamage;
    public bool _AttackPlayer, _AttackCover, _AttackEnemy, _AttackEnemyGhost;

    private float nextAttack;
    private bool DamageAtWill;

    //Sound
    public AudioSource audioSource;
    public AudioClip HitSound;

    private void Start() {}

    private void Update()
    {
        // DamageAtWill starts false and nextAttack starts at zero, so the first Update with
        // Time.time above zero arms the first player hit.
        if (!DamageAtWill)
        {
            if(Time.time > nextAttack)
              DamageAtWill = true;
        }
    }

    private void EffectHandling()
    {
        if (EffectForDamage != null)
        {
            Instantiate(EffectForDamage, transform.position, transform.rotation);
        }
        if (EffectForDestruction != null)
        {
            // The destruction effect is spawned only when this object is also destroyed below.
            if (DestroyAfterHit)
            {
                Instantiate(EffectForDestruction, transform.position, transform.rotation);
            }
        }
        if (audioSource != null)
        {
            if (HitSound != null)
            {
                audioSource.PlayOneShot(HitSound);
            }
        }
        if (DestroyAfterHit)
        {
            // Destroy takes effect at the end of the frame, so the remaining tag checks in the
            // current trigger call still run.
            Destroy(transform.gameObject);
        }
    }
    
    //Checks for player / cover trigger 
    private void OnTriggerEnter2D (Collider2D _other)
    {
        if(_other.gameObject.tag == "Player")
        {
            if (_AttackPlayer && DamageAtWill)
            {
                Vector3 damagePosition = new Vector3(transform.position.x,transform.position.y, Damage);
                _other.SendMessage("ApplyDamage", damagePosition);
                EffectHandling();
                // Example: a hit at Time.time 5.2 blocks further player hits until Update sees
                // Time.time above 6.2.
                nextAttack = Time.time + 1;
                DamageAtWill = false;

            }
        }
        if (_other.gameObject.tag == "Cover")
        {
            if (_AttackCover)
            {
                Vector3 damagePosition = new Vector3(transform.position.x, transform.position.y, Damage);
                _other.SendMessage("ApplyDamage", damagePosition);
                EffectHandling();

            }
        }
        if (_other.gameObject.tag == "Enemy")
        {
            if (_AttackEnemy)
            {
                Vector3 damagePosition = new Vector3(transform.position.x, transform.position.y, Damage);
                _other.SendMessage("ApplyDamage", damagePosition);
                EffectHandling();

            }
        }
        if (_other.gameObject.tag == "Enemy_Ghost")
        {
            if (_AttackEnemyGhost)
            {
                Vector3 damagePosition = new Vector3(transform.position.x, transform.position.y, Damage);
                _other.SendMessage("ApplyDamage", damagePosition);
                EffectHandling();

            }
        }

    }

    /// <summary>
    /// Sends the message and starts the one-second cooldown, with no effects; a missing receiver is
    /// ignored.
    /// </summary>
    private void OnTriggerStay2D(Collider2D _other)
    {
        if (_other.gameObject.tag == "Player")
        {
            if (_AttackPlayer && DamageAtWill)
            {
                Vector3 damagePosition = new Vector3(transform.position.x, transform.position.y, Damage);
                _other.SendMessage("ApplyDamage", damagePosition, SendMessageOptions.DontRequireReceiver);
                nextAttack = Time.time + 1;
                DamageAtWill = false;

            }
        }
    }

}
