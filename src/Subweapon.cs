/*
 * Data asset, creatable from the asset menu, that describes a sub-weapon: icon, projectile,
 * damage, speed, animation, starting ammo, spawn and aim offsets, and attack sound.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "new Subweapon", menuName = ("Subweapon"))]
public class Subweapon : ScriptableObject
{
    public Sprite SubWeaponSymbol;
    public Rigidbody2D ProjectileOfAttack;
    public int attackDamage;
    public float bulletSpeed;
    public SubWeaponAnim subWeaponAnim;

    public int Ammo;
    
    //Projectile Aim
    public Vector3 Disposition_spawn;
    public Vector3 Disposition_Aim;

    public AudioClip AttackClip;
}
