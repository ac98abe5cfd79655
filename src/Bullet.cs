/*
 * Resolves a projectile's trigger contacts by the other collider's tag: damage targets get an
 * ApplyDamage message sent upwards with the damage in z, armor and other bullets can deflect it,
 * bullet killers and walls end it, and flesh gets DestroyBody. Deflection goes through Reflect, so
 * with ReflectOnEnemyAndSurface a bullet keeps flying after a hit. SetFatherName stores the
 * shooter's name so the bullet skips an Enemy collider with that name. The tag blocks are checked
 * in turn within one trigger call.
 */
using UnityEngine;

public class Bullet : MonoBehaviour
{
    public Rigidbody2D spawnOnContact;
    public Rigidbody2D spawnOnContact_Enemy;
    public bool IgnorePlayer;
    public bool IgnoreGhosts;
    public bool DontReflect;
    public bool ThroughWalls;
    public bool ReflectOnEnemyAndSurface;
    public bool GetDestroyedByBulletContact;
    public bool IgnoreFlesh;
    public bool IgnoreEnemy;
    public string Enemy;
    public float Speed;
    public Vector2 Direction;

    /// <summary>
    /// Guards the flesh hit so DestroyBody is sent at most once per bullet.
    /// </summary>
    bool justOneTime;
    /// <summary>
    /// Set after the first enemy contact effect, so a bullet that keeps flying by reflecting spawns
    /// that effect only once.
    /// </summary>
    bool ExplosionSet;
    [SerializeField] private string FatherName;

    Rigidbody2D rb2D;
    Renderer rendererBullet;

    public bool GunPosSet;
    public Vector3 GunPos;
    public bool _isCannonball;
    public bool _upDrivenBullet;
    public int Damage = 1;

    void Start()
    {
        rb2D = GetComponent<Rigidbody2D>();
        rendererBullet = GetComponent<Renderer>();
    }

    void Update()
    {
    }

    /// <summary>
    /// Speichert die Position der Waffe
    /// </summary>
    /// <param name="_positionOfGun"> Position der Waffe</param>
    public void SetGunPos(Vector3 _positionOfGun)
    {
        GunPos = _positionOfGun;
        GunPosSet = true;
    }

    /// <summary>
    /// Name des Schützen, damit er sich nicht selbst trifft
    /// </summary>
    /// <param name="_parentName"> Name des Schützen</param>
    public void SetFatherName(string _parentName)
    {
        FatherName = _parentName;
    }

    /// <summary>
    /// Lenkt die Kugel in eine zufällige Richtung ab
    /// </summary>
    void Reflect()
    {
        float randomX = Random.Range(-1f, 1f);
        float randomY = Random.Range(-1f, 1f);
        Vector2 normal = new Vector2(randomX, randomY).normalized;
        // Reflects off the random normal and keeps 80% of the speed; e.g. velocity (10, 0) with
        // normal (1, 0) becomes (−8, 0).
        rb2D.velocity = Vector2.Reflect(rb2D.velocity, normal) * 0.8f;
        // Gravity is switched on so a deflected bullet falls instead of flying straight.
        rb2D.gravityScale = 1;
    }

    private void OnTriggerEnter2D(Collider2D _other)
    {
        //Treffer auf Player, Enemy oder Cover
        if ((_other.CompareTag("Player") && !IgnorePlayer)
            || (_other.CompareTag("Enemy") && !IgnoreEnemy && _other.name != FatherName)
            || _other.CompareTag("Enemy_HeartEater")
            || _other.CompareTag("Enemy_OnlyBullet")
            || _other.CompareTag("Cover")
            || (_other.CompareTag("Enemy_Ghost") && !IgnoreGhosts))
        {
            // Enemy_HeartEater, Enemy_OnlyBullet and Cover are hit regardless of the ignore flags,
            // and an Enemy is skipped when its name matches the shooter name from SetFatherName.
            Vector3 damagePosition = transform.position;
            damagePosition.z = Damage;
            // SendMessageUpwards reaches ApplyDamage on the hit object or its parents, packing the
            // bullet's x and y with Damage in z.
            _other.SendMessageUpwards("ApplyDamage", damagePosition);

            if (spawnOnContact_Enemy != null && !ExplosionSet)
            {
                Instantiate(spawnOnContact_Enemy, transform.position, Quaternion.identity);
                ExplosionSet = true;
            }

            if (ReflectOnEnemyAndSurface)
            {
                Reflect();
            }
            else
            {
                Destroy(gameObject);
            }
        }

        //Rüstung lenkt ab
        if (_other.CompareTag("Enemy_Armor"))
        {
            // Armor never destroys the bullet; it only spawns the contact effect and, unless
            // DontReflect is set, deflects it.
            if (spawnOnContact != null)
            {
                Instantiate(spawnOnContact, transform.position, transform.rotation);
            }
            if (!DontReflect)
            {
                Reflect();
            }
        }

        if (_other.CompareTag("Bullet") && GetDestroyedByBulletContact)
        {
            if (spawnOnContact != null)
            {
                Instantiate(spawnOnContact, transform.position, transform.rotation);
            }
            Destroy(gameObject);
        }

        if (_other.CompareTag("BulletKiller"))
        {
            if (spawnOnContact != null)
            {
                Instantiate(spawnOnContact, transform.position, transform.rotation);
            }
            Destroy(gameObject);
        }

        // Only bullets that may reflect and are not destroyed by bullet contact bounce off other
        // bullets.
        if (_other.CompareTag("Bullet") && !DontReflect && !GetDestroyedByBulletContact)
        {
            if (!DontReflect)
            {
                Reflect();
            }
            else if (spawnOnContact != null)
            {
                Instantiate(spawnOnContact, transform.position, transform.rotation);
            }
        }

        if (_other.CompareTag("Flesh") && !justOneTime && !IgnoreFlesh)
        {
            justOneTime = true;
            if (spawnOnContact_Enemy != null && !ExplosionSet)
            {
                Instantiate(spawnOnContact_Enemy, transform.position, transform.rotation);
                ExplosionSet = true;
            }
            // SendMessage looks for DestroyBody on the flesh object itself, not on its parents.
            _other.SendMessage("DestroyBody");
            Destroy(gameObject);
        }

        //Wände
        if (_other.CompareTag("Platform") && !ThroughWalls)
        {
            // With ThroughWalls set, Platform contacts are ignored entirely.
            if (spawnOnContact != null)
            {
                Instantiate(spawnOnContact, transform.position, transform.rotation);
            }
            if (ReflectOnEnemyAndSurface)
            {
                Reflect();
            }
            else
            {
                Destroy(gameObject);
            }
        }
    }
}
