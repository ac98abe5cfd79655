/// <summary>
/// Turns an entered name such as { 'A', 'B', 'C' } into the string "ABC".
/// </summary>
public static class CharArrayExtensions
{
    public static string ArrayToString(this char[] _chars)
    {
        return new string(_chars);
    }
}
