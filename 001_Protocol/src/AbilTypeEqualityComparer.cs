/*
 * Compares ability types by value and hashes each as its int, for use as dictionary keys.
 */
using System.Collections.Generic;

public class AbilTypeEqualityComparer : IEqualityComparer<ABIL_TYPE>
{
    public bool Equals(ABIL_TYPE x, ABIL_TYPE y) => x == y;
    public int GetHashCode(ABIL_TYPE obj) => (int) obj;
}
