/// <summary>
/// Immutable pair of a current value and a maximum value.
/// </summary>
public struct tx<T1, T2>
{
    public tx(T1 cur, T2 max)
    {
        Cur = cur;
        Max = max;
    }

    public T1 Cur { get; }
    public T2 Max { get; }
}
