/*
 * Equality comparer for UNIT_SIZE that compares values directly and hashes each as its integer.
 */
using System.Collections.Generic;

public class UNIT_SIZEComparer : IEqualityComparer<UNIT_SIZE>
{
    public bool Equals(UNIT_SIZE x, UNIT_SIZE y) => x == y;
    public int GetHashCode(UNIT_SIZE obj) => (int) obj;
}
