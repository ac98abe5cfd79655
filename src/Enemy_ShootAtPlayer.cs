/*
 * Fires projectiles from an enemy, either aimed at the player or along a fixed direction. Update
 * gates shooting on a visibility delay, a fire timer, the NoAutoFire flag and a minimum distance
 * to the player. GetShootDir then stores an angle in the angle field, and CreateBullet reads it to
 * rotate and launch the projectile. ShootFromOutsideClass offers the same aim-and-fire path
 * without those gates. Start shortens the fire interval once when the saved mode is 1.
 */
using UnityEngine;

public class Enemy_ShootAtPlayer : MonoBehaviour
{
    public bool NoAutoFire;
    public Transform PlayerPos;

    public Rigidbody2D projectile;
    public Rigidbody2D Mouthfire;

    public Animator animator;

    public Transform SpawnPoint;

    [Header("Dont start bullet in own Object")]
    public float radiusBulletSpawn;

    [Header("Fixed Angle?")]
    public bool fixedAngle;

    public Vector3 fireDirection;

    /// <summary>
    /// Signed aim angle in degrees, written by GetShootDir and read by CreateBullet, so the aim
    /// must be computed before each shot.
    /// </summary>
    private float angle = 90f;

    public float speed = 1f;

    [Header("Bullet per Second")]
    public float fireRate;
    private float nextFire;

    private LivingThing livingThing;

    public BreathAndDie breathAndDie;

    private Renderer renderer;
    private Vector3 fixedAnglePos;

    [Header("AUDIO")]
    public AudioSource audioSource;

    public AudioClip shootSound;

    [Header("Limits ( 0 - 180")]
    public bool useLimit;

    public float MaxAngel = 180f;
    public float MinAngel;

    private bool isOnScreen;

    public float delayForShootingBulletWhenOnScreen = 0.5f;
    private float screenTime;
    private bool TimerSet;
    public float RadiusForStopFire = 1f;
    private int CurrentMode;

    private void Start()
    {
        renderer = GetComponent<Renderer>();
        PlayerPos = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
        HardModeInit();
    }

    private void HardModeInit()
    {
        CurrentMode = PlayerPrefs.GetInt("Mode");
        if (CurrentMode == 1)
        {
            // Example: an interval of 1 becomes 0.8 seconds.
            fireRate -= 0.2f;
        }
    }

    private void Update()
    {
        // Starts the delay when the renderer first becomes visible; TimerSet keeps it from
        // restarting on every visible frame.
        if (renderer.isVisible && TimerSet == false)
        {
            screenTime = Time.time + delayForShootingBulletWhenOnScreen;
            TimerSet = true;
        }
        if (Time.time > screenTime && renderer.isVisible)
        {
            isOnScreen = true;
        }
        // Going off screen clears both flags, so the delay applies again each time the enemy
        // reappears.
        if (renderer.isVisible == false)
        {
            isOnScreen = false;
            TimerSet = false;
        }

        // No shot while the player is within RadiusForStopFire of this object.
        if (Time.time > nextFire && isOnScreen && NoAutoFire == false && Vector3.Distance(transform.position, PlayerPos.position) > RadiusForStopFire)
        {
            nextFire = Time.time + fireRate;

            if (fixedAngle == false)
            {
                GetShootDir(PlayerPos.position);
            }
            else
            {
                GetShootDir(transform.position + fireDirection);
            }

            CreateBullet(transform.position, 1, speed, angle);
        }
    }

    public void ShootFromOutsideClass()
    {
        // Always aims at the player, even with fixedAngle set, and skips the visibility, rate and
        // distance gates.
        GetShootDir(PlayerPos.position);
        CreateBullet(transform.position, 1, speed, angle);
    }

    private void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree)
    {
        Vector3 RespawnPos;

        if (fixedAngle == false)
        {
            if (SpawnPoint != null)
            {
                // Subtracting the player position and scaling by the negative radius moves the
                // spawn point radiusBulletSpawn units toward the player.
                RespawnPos = SpawnPoint.position + (SpawnPoint.position - PlayerPos.position).normalized * -radiusBulletSpawn;
            }
            else
            {
                RespawnPos = transform.position + (transform.position - PlayerPos.position).normalized * -radiusBulletSpawn;
            }
        }
        else
        {
            RespawnPos = transform.position + fireDirection.normalized * radiusBulletSpawn;
            if (SpawnPoint != null)
            {
                RespawnPos = SpawnPoint.transform.position + fireDirection.normalized * radiusBulletSpawn;
            }
        }

        if (audioSource != null)
        {
            audioSource.PlayOneShot(shootSound);
        }

        if (animator != null)
        {
            animator.SetTrigger("Attack");
        }

        if (Mouthfire != null)
        {
            Instantiate(Mouthfire, RespawnPos, transform.rotation);
        }

        // A rotation of minus the aim angle about z turns the projectile's up axis toward the
        // target, and the impulse below is applied along that axis.
        Rigidbody2D EnemyProjectile = Instantiate(projectile, RespawnPos, Quaternion.Euler(new Vector3(0, 0, _degree * -1)));

        // Passes the shooter's object name to any SetFatherName method on the projectile.
        EnemyProjectile.SendMessage("SetFatherName", transform.gameObject.name);

        EnemyProjectile.AddForce(EnemyProjectile.transform.up * _speed, ForceMode2D.Impulse);
    }

    private void GetShootDir(Vector3 _Target)
    {
        Vector3 toTarget;

        if (SpawnPoint != null)
        {
            toTarget = _Target - SpawnPoint.position;
        }
        else
        {
            toTarget = _Target - transform.position;
        }

        // Vector3.Angle is unsigned, from 0 to 180 degrees, measured from this object's up axis.
        angle = Vector3.Angle(transform.up, toTarget);

        // Clamping happens before the sign flip, so the limits apply equally on both sides.
        if (useLimit)
        {
            if (angle > MaxAngel)
            {
                angle = MaxAngel;
            }
            if (angle < MinAngel)
            {
                angle = MinAngel;
            }
        }

        // Targets to the left get a negative angle. Example: with up along world y, a target at
        // (-1, 0) gives 90, flipped to -90, so the projectile is rotated +90 about z and flies
        // left. A target at (1, 1) gives 45 and a rotation of -45, so it flies up and to the
        // right.
        if (toTarget.x < 0.0f)
        {
            angle *= -1;
        }
    }
}
