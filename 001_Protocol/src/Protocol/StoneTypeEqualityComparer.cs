/*
 * Compares STONE_TYPE values directly and hashes each by its int value.
 */
using System.Collections.Generic;

namespace Protocol
{
    public class StoneTypeEqualityComparer : IEqualityComparer<STONE_TYPE>
    {
        public bool Equals(STONE_TYPE x, STONE_TYPE y) => x == y;
        public int GetHashCode(STONE_TYPE obj) => (int) obj;
    }
}
