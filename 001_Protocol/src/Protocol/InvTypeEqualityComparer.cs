/*
 * Compares INV_TYPE values directly and hashes each by its int value.
 */
using System.Collections.Generic;

namespace Protocol
{
    public class InvTypeEqualityComparer : IEqualityComparer<INV_TYPE>
    {
        public bool Equals(INV_TYPE x, INV_TYPE y) => x == y;
        public int GetHashCode(INV_TYPE obj) => (int) obj;
    }
}
