/// <summary>
/// Declaration order fixes the values Start 0 through Escape 3. WorldStateManager maps the stored
/// ints 1 to 4 onto them.
/// </summary>
public enum WorldState
{
    Start,
    Explore,
    Danger,
    Escape
}
