/*
 * Holds the player's sub-weapon in slot 0 of subWeapons, with its ammo count. It mirrors both on
 * the UI_Subweapon icon and text every frame, and fires the weapon. SubAttack plays the weapon's
 * animation trigger, spawns its projectile, pushes it toward the aim point plus offset, decrements
 * ammo and plays the attack clip. Pickups hand over a weapon through SetAmmo and SetSubweapon.
 * Subweapon_PowerUp sets the ammo first, so the refresh inside SetSubweapon shows the new count.
 */
using UnityEngine;
using TMPro;

public class SubweaponManager : MonoBehaviour
{
    public SpriteRenderer subWeaponOnUI;
    private int currentWeapon_Index;
    public Subweapon[] subWeapons;
    public Transform PositionForShooting;
    public Transform AimFor;

    private PlayerSoundContainer playerSoundContainer;
    private int currentWeapon;
    private Rigidbody2D projectile;
    private Animator animator;

    /// <summary>
    /// Starting at 1 means a weapon assigned in the inspector is shown and can fire once before any
    /// pickup.
    /// </summary>
    private int currentAmmo=1;

    private TextMeshPro ammoText ;

    public AudioSource audioSource;
    public AudioClip getSubWeaponSound;

    private void Start()
    {
        animator = GetComponent<Animator>();
        // Both lookups need an object named UI_Subweapon with a SpriteRenderer and a child
        // TextMeshPro.
        subWeaponOnUI = GameObject.Find("UI_Subweapon").GetComponent<SpriteRenderer>();
        ammoText = GameObject.Find("UI_Subweapon").GetComponentInChildren<TextMeshPro>();
        playerSoundContainer = GetComponent<PlayerSoundContainer>();
    }



    private void Update()
    {
        // Runs every frame; at 0 ammo it keeps the icon and text hidden, as SubAttack blanks them.
        SetAmmoAndGfx();
    }

    public void SetAmmoAndGfx()
    {
        // Needs a non-null slot 0 and positive ammo; subWeapons must have at least one element.
        if (subWeapons[0] != null && currentAmmo > 0)
        {
            subWeaponOnUI.enabled = true;
            ammoText.enabled = true;
            subWeaponOnUI.sprite = subWeapons[0].SubWeaponSymbol;
            ammoText.text = currentAmmo.ToString();

        }
        else
        {
            subWeaponOnUI.enabled = false;
            ammoText.enabled = false;
        }

    }

    public void SetAmmo(int _ammo)
    {
        currentAmmo = _ammo;
    }

    public void SetSubweapon(Subweapon _subWeapon)
    {
        if (playerSoundContainer != null)
        {
            playerSoundContainer.Sound_GrapSubweapon();
        }
        // Replaces the weapon without changing the ammo count.
        subWeapons[0] = _subWeapon;
        SetAmmoAndGfx();
    }

    public void Play_SubWeapon_Animation(SubWeaponAnim _animEnum)
    {
        switch (_animEnum)
        {
            case SubWeaponAnim.ShootPistol:
                animator.SetTrigger("ExtraType_Pistol");
                break;
            case SubWeaponAnim.ShootCanon:
                animator.SetTrigger("ExtraType_Canon");
                break;
            case SubWeaponAnim.Head:
                animator.SetTrigger("ExtraType_Head");
                break;
            // Whip, Axe and any other value share the throw trigger.
            case SubWeaponAnim.Whip:
            case SubWeaponAnim.Axe:
            default:
                animator.SetTrigger("ExtraType_Throw");
                break;
        }

    }

    public Subweapon GetCurrentSubWeapon()
    {
        return subWeapons[0];
    }

    public int GetCurrentAmmo()
    {
        return currentAmmo;
    }

    /// <summary>
    /// Fixed at 0.1 seconds, whatever weapon is equipped.
    /// </summary>
    public float GetAttackTimeDelay()
    {
        return 0.1f;
    }

    public void SubAttack()
    {
        if (currentAmmo > 0)
        {
            if (subWeapons[0] != null)
            {
                int currentWeapon = 0;
                Subweapon currentWeaponType = subWeapons[currentWeapon];
                projectile = currentWeaponType.ProjectileOfAttack;
                Play_SubWeapon_Animation(currentWeaponType.subWeaponAnim);


                // Spawns at PositionForShooting plus the spawn offset and aims at AimFor plus the
                // aim offset. E.g. firing from (0,0,0) with spawn offset (1,0,0) at aim (5,0,0)
                // gives direction (1,0), an impulse of bulletSpeed to the right.
                CreateBullet(PositionForShooting.transform.position + currentWeaponType.Disposition_spawn, currentWeaponType.attackDamage, 
                      currentWeaponType.bulletSpeed, 0, AimFor.position+ currentWeaponType.Disposition_Aim);
                currentAmmo--;
                ammoText.text = currentAmmo.ToString();
                if (audioSource != null && currentWeaponType.AttackClip != null)
                {
                    audioSource.PlayOneShot(currentWeaponType.AttackClip);
                }
                // Blanks the icon and text at once rather than waiting for the next Update.
                if (currentAmmo <= 0)
                {
                    subWeaponOnUI.sprite = null;
                    ammoText.text = string.Empty;
                }
            }
        }

    }

    /// <summary>
    /// Returns the unit vector from startPos to destination; if the two coincide the result is zero
    /// and the bullet gets no push.
    /// </summary>
    private Vector3 GetShootDirection(Transform startPos, Vector3 destination)
    {
        return (destination - startPos.position).normalized;
    }

    private void CreateBullet(Vector3 Pos, int _damage, float _speed, float _degree, Vector3 _AimFor)
    {
        Rigidbody2D bullet = Instantiate(projectile, Pos, Quaternion.Euler(new Vector3(0, 0, _degree * -1)));

        // Converting to Vector2 drops the z part of the direction before the impulse.
        Vector2 direction = GetShootDirection(bullet.transform, _AimFor);

        bullet.AddForce(direction * _speed, ForceMode2D.Impulse);
    }
}
