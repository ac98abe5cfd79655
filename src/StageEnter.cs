/// <summary>
/// Five values, left, right, center, up and down, for entering a stage.
/// </summary>
public enum StageEnter
{
    Left,
    Right,
    Center,
    Up,
    Down

}
