/// <summary>
/// Declaration order fixes the values Key 0, HeartContainer 1, Weapon 2. Reordering changes what
/// serialized fields mean.
/// </summary>
public enum TypeOfInventory
{
    Key,
    HeartContainer,
    Weapon
}
