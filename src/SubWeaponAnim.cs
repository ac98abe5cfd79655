/// <summary>
/// The player animation a subweapon plays when used. Declaration order fixes the values
/// ShootPistol 0 through Axe 4. Reordering changes what serialized fields mean.
/// </summary>
public enum SubWeaponAnim
{
    ShootPistol,
    ShootCanon,
    Head,
    Whip,
    Axe
}
