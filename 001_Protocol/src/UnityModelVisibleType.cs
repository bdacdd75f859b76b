/// <summary>
/// Model visibility states: Invisible (0) and Visible (1).
/// </summary>
public enum UnityModelVisibleType
{
    Invisible,
    Visible,
}
