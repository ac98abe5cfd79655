/// <summary>
/// Lists the three kinds of key: silver, gold and flesh.
/// </summary>
public enum KeyType
{
    Silver,
    Gold,
    Flesh
}
