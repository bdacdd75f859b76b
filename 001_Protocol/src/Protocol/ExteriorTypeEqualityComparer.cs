/*
 * Compares EXTERIOR_TYPE values directly and hashes each by its int value, for collections keyed
 * by the type.
 */
using System.Collections.Generic;

namespace Protocol
{
    public class ExteriorTypeEqualityComparer : IEqualityComparer<EXTERIOR_TYPE>
    {
        public bool Equals(EXTERIOR_TYPE x, EXTERIOR_TYPE y) => x == y;
        public int GetHashCode(EXTERIOR_TYPE obj) => (int) obj;
    }
}
