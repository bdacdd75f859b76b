/// <summary>
/// Hang states: Available, or Hang.
/// </summary>
public enum HangState
{
    Available,
    Hang,
}
