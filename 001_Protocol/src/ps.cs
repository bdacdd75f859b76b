/// <summary>
/// Immutable pair of two values, First and Second.
/// </summary>
public struct ps<T1, T2>
{
    public ps(T1 first, T2 second)
    {
        First = first;
        Second = second;
    }

    public T1 First { get; }
    public T2 Second { get; }
}
