using System.Collections.Generic;

namespace Protocol
{
    /// <summary>
    /// The card shop's new candidate list in a unit transaction.
    /// </summary>
    public struct Changed_CardShop_
    {
        public List<int> _kCardShopCandidate_New;
    }
}
