/*
 * Turns a hit from an object tagged Bullet or Enemy_Ghost into an effect chosen by mode, then
 * destroys this object. Splitter adds two faster copies of the incoming bullet above and below.
 * Shield sends a cannonball back or replaces any other bullet with a reversed one. Star removes
 * the bullet and fans new bullets away from where the shot came from. Each of these three plays a
 * sound, shakes the camera for half a second and calls CreateExplosion. CreateBullet builds each
 * fan bullet from a spawn point, an angle and a speed.
 */
using UnityEngine;

public class BulletSplitter : MonoBehaviour
{
    /// <summary>
    /// Heart and Heads have no branch in OnTriggerEnter2D, so in those modes a qualifying hit only
    /// destroys this object.
    /// </summary>
    public enum Mode
    {
        Splitter = 0,
        Shield,
        Heart,
        Heads,
        Star
    }


    private CentralSoundEffects centralSoundEffects;
    public Mode mode;
    private CameraShake cameraShake;
    public Rigidbody2D _standardProjectile;
    public CreateWhenDestroyed createWhenDestroyed;
    private LocalizationManager localizationManager;
 
    private void Start()
    {
        centralSoundEffects = FindObjectOfType<CentralSoundEffects>();
        localizationManager = FindObjectOfType<LocalizationManager>();
        cameraShake = FindObjectOfType<CameraShake>();
    }

    private void CreateExplosion()
    {
        if (createWhenDestroyed != null)
        {
            createWhenDestroyed.CreateElement();
        }      
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Objects with any other tag are ignored and leave this object in place.
        if (collision.CompareTag("Bullet") || collision.CompareTag("Enemy_Ghost"))
        {
            // The colliding object must carry a Rigidbody2D. Both copies take its rotation and its
            // velocity, each velocity scaled by its own random factor from 1 to 1.5, and appear
            // one unit above and one unit below this object's centre; the incoming bullet itself
            // is left alive.
            if (mode == Mode.Splitter)
            {
                Rigidbody2D bullet = collision.gameObject.GetComponent<Rigidbody2D>();
                float _distance = 1f;

                Rigidbody2D projectileUP = Instantiate(_standardProjectile, transform.position + Vector3.up * _distance, collision.transform.rotation);
                projectileUP.velocity = bullet.velocity * Random.Range(1f,1.5f);

                Rigidbody2D projectileDown = Instantiate(_standardProjectile, transform.position + Vector3.down * _distance, collision.transform.rotation);
                projectileDown.velocity = bullet.velocity * Random.Range(1f, 1.5f);

                if (centralSoundEffects != null)
                {
                    centralSoundEffects.PlayBigShotSound();
                }
                 if(cameraShake != null)
                {
                    cameraShake.shakeDuration = 0.5f;
                }

                CreateExplosion();
            }

          


            // The colliding object must carry a Bullet component, since its flags choose what
            // happens below.
            if(mode == Mode.Shield)
            {
                Rigidbody2D projectile = collision.gameObject.GetComponent<Rigidbody2D>();
                Bullet bullet = projectile.GetComponent<Bullet>();
                float _tempVelocty = 15;

                // A cannonball is not replaced: it gets an impulse of 10 along its own up axis and
                // its X velocity is negated.
                if (bullet._isCannonball == true)
                {
                    _tempVelocty = 10;
                    projectile.AddForce(projectile.transform.up * _tempVelocty, ForceMode2D.Impulse);
                    projectile.velocity = new Vector2(projectile.velocity.x * -1, projectile.velocity.y);
                }
                // Any other bullet is destroyed and replaced by a new projectile at this object's
                // position, turned 180 degrees from the incoming rotation and given an impulse of
                // 15 along its up or right axis.
                if (bullet._isCannonball == false)
                {
                    Rigidbody2D projectileNew = Instantiate(_standardProjectile, transform.position + new Vector3(0,0,0), projectile.transform.rotation);
                    projectileNew.transform.Rotate(new Vector3(0, 0, 180));

                    if (bullet._upDrivenBullet == true)
                    {
                        projectileNew.AddForce(projectileNew.transform.up * _tempVelocty, ForceMode2D.Impulse);
                    }
                    else
                    {
                        projectileNew.AddForce(projectileNew.transform.right * _tempVelocty, ForceMode2D.Impulse);
                    }
                   
                    Destroy(collision.transform.gameObject);
                }

                if (centralSoundEffects != null)
                {
                    centralSoundEffects.PlayReflectionSoun();
                }
                if (cameraShake != null)
                {
                    cameraShake.shakeDuration = 0.5f;
                }
                CreateExplosion();
            }

            // The Bullet is read before Destroy, and Unity removes destroyed objects only at the
            // end of the frame, so GunPosSet and GunPos are still readable below.
            if(mode == Mode.Star)
            {
                float _X;
                _X = collision.transform.position.x;
                Bullet bullet = collision.GetComponent<Bullet>();

                if (centralSoundEffects != null)
                {
                    centralSoundEffects.PlayBigShotSound();
                }
                if (cameraShake != null)
                {
                    cameraShake.shakeDuration = 0.5f;
                }

                CreateExplosion();
                Destroy(collision.transform.gameObject);

                float _distanceBetween = 1;

                // With a known gun position the fan opens away from the shooter: a gun left of
                // this object gives five bullets one unit to the right at 45, 22.5, 0, -22.5 and
                // -45 degrees, and a gun to the right mirrors them to 135 through 225 degrees. A
                // gun at exactly the same X spawns no bullets.
                if (bullet.GunPosSet == true)
                {
                    if (bullet.GunPos.x < transform.position.x)
                    {
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, 1 * _distanceBetween, 0), 1, 10, 45, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, 0.5f * _distanceBetween, 0), 1, 10, 22.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, 0 * _distanceBetween, 0), 1, 10, 0, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, -0.5f * _distanceBetween, 0), 1, 10, -22.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, -1 * _distanceBetween, 0), 1, 10, -45, _standardProjectile);
                    }
                    if (bullet.GunPos.x > transform.position.x)
                    {
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, 1 * _distanceBetween, 0), 1, 10, 135, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, 0.5f * _distanceBetween, 0), 1, 10, 157.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, 0 * _distanceBetween, 0), 1, 10, 180, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, -0.5f * _distanceBetween, 0), 1, 10, 202.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, -1 * _distanceBetween, 0), 1, 10, -135, _standardProjectile);
                    }
                }
                else
                {
                    // Without a gun position, the bullet's own X picks the side, and an exact tie
                    // gives three bullets instead, at 67.5, 90 and 112.5 degrees.
                    if (_X < transform.position.x)
                    {
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, 1 * _distanceBetween, 0), 1, 10, 45, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, 0.5f * _distanceBetween, 0), 1, 10, 22.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, 0 * _distanceBetween, 0), 1, 10, 0, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, -0.5f * _distanceBetween, 0), 1, 10, -22.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, -1 * _distanceBetween, 0), 1, 10, -45, _standardProjectile);
                    }
                    else if (_X > transform.position.x)
                    {
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, 1 * _distanceBetween, 0), 1, 10, 135, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, 0.5f * _distanceBetween, 0), 1, 10, 157.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, 0 * _distanceBetween, 0), 1, 10, 180, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, -0.5f * _distanceBetween, 0), 1, 10, 202.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, -1 * _distanceBetween, 0), 1, 10, -135, _standardProjectile);
                    }
                    else
                    {
                        CreateBullet(transform.position + new Vector3(1 * _distanceBetween, -0.5f * _distanceBetween, 0), 1, 10, 67.5f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(0 * _distanceBetween, 1 * _distanceBetween, 0), 1, 10, 90f, _standardProjectile);
                        CreateBullet(transform.position + new Vector3(-1 * _distanceBetween, 0.5f * _distanceBetween, 0), 1, 10, 112.5f, _standardProjectile);
                    }
                }
            }

            // Runs for every tagged hit in any mode, after that mode's spawns.
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Copies _projectile with this object's rotation, turns it by _degree about Z and pushes it
    /// along its turned right axis; with this object unrotated, 0 fires right, 90 up and 180 left.
    /// </summary>
    public void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree, Rigidbody2D _projectile)
    {
        Rigidbody2D projectileInstant = Instantiate(_projectile, Pos, transform.rotation);
        projectileInstant.transform.Rotate(new Vector3(0, 0, _degree));
        projectileInstant.AddForce(projectileInstant.transform.right * _speed, ForceMode2D.Impulse);
    }
}
