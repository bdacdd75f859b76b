/// <summary>
/// Error levels; STOP is the only one defined.
/// </summary>
public enum ErrorLevel
{
    STOP
}
