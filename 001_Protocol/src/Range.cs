/*
 * A closed interval: Range(1, 5) contains both 1 and 5, and with Min above Max nothing matches.
 */
using System;

public class Range<T> where T : IComparable<T>
{
    public T Min { get; }
    public T Max { get; }

    public Range(T min, T max)
    {
        Min = min;
        Max = max;
    }

    public bool ContainsValue(T value) => Min.CompareTo(value) <= 0 && value.CompareTo(Max) <= 0;
}
