/// <summary>
/// Hang index values: NONE, or FIRST.
/// </summary>
public enum HangIndex
{
    NONE,
    FIRST,
}
