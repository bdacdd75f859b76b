/// <summary>
/// States of a graph run: none, running, succeeded or failed.
/// </summary>
public enum GraphState
{
    NONE,
    RUNNING,
    SUCCESS,
    FAILURE,
}
