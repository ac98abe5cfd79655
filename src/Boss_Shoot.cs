/*
 * Spawns boss projectiles at PositionForShooting. Shoot aims each bullet at the AimFor transform
 * and plays the attack animation and sound. ShootDirection fires along a vector the caller gives.
 * Both paths create an optional muzzle effect, pass the shooter's name to the bullet through
 * SendMessage, and push the bullet with a single impulse.
 */
using UnityEngine;

public class Boss_Shoot : MonoBehaviour
{

    public Rigidbody2D projectile;
    public Rigidbody2D gunFire;
    public Transform PositionForShooting;
    public Transform AimFor;
    public float speed;

    [Header("Sound")]
    public AudioSource TheOneAudioSource;
    public AudioClip AttackSound;
    [Header("Animator Shoot")]
    public Animator animator;
    public Animator animator_zwei;
    public void Shoot()
    {
        if (animator != null)
        {
            animator.SetTrigger("Attack");
        }
        if (animator_zwei != null)
        {
            animator_zwei.SetTrigger("Attack");
        }

        if (TheOneAudioSource != null && AttackSound != null)
        {
            TheOneAudioSource.PlayOneShot(AttackSound);
        }

        CreateBullet(PositionForShooting.position, 1, speed, 0);
    }

    public void ShootDirection(Vector2 _shootDirection, float _speed)
    {
        CreateBullet_Direction(PositionForShooting.position, 1, _speed, 0, _shootDirection);
    }

   
    /// <summary>
    /// Returns a unit vector, so aimed shots travel at the same speed whatever the distance to the
    /// target.
    /// </summary>
    Vector3 GetShootDirection(Transform startPos, Transform destination)
    {
        return (destination.position - startPos.position).normalized;
    }
    void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
        if (gunFire != null)
        {
            Instantiate(gunFire, Pos, Quaternion.Euler(new Vector3(0, 0, (_degree) * -1)));
        }   
        // _degree is 0 from both callers, so bullets and muzzle effects spawn with no rotation.
        Rigidbody2D bullet = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, (_degree) * -1)));


        Vector2 shootDirection = GetShootDirection(bullet.transform, AimFor.transform);
        //für ai
        bullet.SendMessage("SetFatherName", gameObject.transform.gameObject.name);

        bullet.AddForce(shootDirection * _speed, ForceMode2D.Impulse);
    }


    void CreateBullet_Direction(Vector3 Pos, int _damage, float _speed, float _degree, Vector2 ShootDir)
    {
        if (gunFire != null)
        {
            Instantiate(gunFire, Pos, Quaternion.Euler(new Vector3(0, 0, (_degree) * -1)));
        }

        if (TheOneAudioSource != null && AttackSound != null)
        {
            TheOneAudioSource.PlayOneShot(AttackSound);
        }

        // ShootDir is used as given, not normalized. (2,-1) has a length of about 2.24, so its
        // impulse is 2.24 times that of (0,-1) at the same _speed.
        Rigidbody2D bullet = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, (_degree) * -1)));
        // SendMessage needs a component on the bullet with a SetFatherName method; otherwise Unity
        // logs an error.
        bullet.SendMessage("SetFatherName", gameObject.transform.gameObject.name);
        //für ai
        bullet.AddForce(ShootDir * _speed, ForceMode2D.Impulse);
    }
}
