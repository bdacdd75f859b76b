/*
 * An equality comparer for NPC_TYPE: equal values match, and each hashes to its underlying
 * integer.
 */
using System.Collections.Generic;

public class NPC_TYPEComparer : IEqualityComparer<NPC_TYPE>
{
    public bool Equals(NPC_TYPE x, NPC_TYPE y) => x == y;
    public int GetHashCode(NPC_TYPE obj) => (int) obj;
}
