/*
 * Compares RUNE_TYPE values directly and hashes each by its int value.
 */
using System.Collections.Generic;

namespace Protocol
{
    public class RuneTypeEqualityComparer : IEqualityComparer<RUNE_TYPE>
    {
        public bool Equals(RUNE_TYPE x, RUNE_TYPE y) => x == y;
        public int GetHashCode(RUNE_TYPE obj) => (int) obj;
    }
}
