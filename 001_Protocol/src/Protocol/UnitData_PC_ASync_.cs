/*
 * Player data sent beside UnitData_PC_ in the select reply: history counters, enter counts and
 * card shop candidates.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct UnitData_PC_ASync_
    {
        public Dictionary<HISTORY_TYPE, long> _kContHistory;
        public EnterCount_ _kEnterCount;
        public List<int> _kCardShopCandidate;
    }
}
