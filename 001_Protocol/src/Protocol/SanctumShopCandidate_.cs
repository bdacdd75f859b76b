/*
 * Struct holding candidate goods ids as an int list plus a validity timestamp.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct SanctumShopCandidate_
    {
        public List<int> _kArrGoodsCandidate;
        public DBTIMESTAMP_EX_ _kValidTime;
    }
}
