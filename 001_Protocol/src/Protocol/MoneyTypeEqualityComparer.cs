/*
 * Compares MONEY_TYPE values directly and hashes each by its int value.
 */
using System.Collections.Generic;

namespace Protocol
{
    public class MoneyTypeEqualityComparer : IEqualityComparer<MONEY_TYPE>
    {
        public bool Equals(MONEY_TYPE x, MONEY_TYPE y) => x == y;
        public int GetHashCode(MONEY_TYPE obj) => (int) obj;
    }
}
