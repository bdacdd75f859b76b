/*
 * A reset's enter counts, keyed by int, kept as yesterday's.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct Changed_EnterCount_Reset_
    {
        public Dictionary<int, int> _kContEnterCount_Yesterday;
    }
}
