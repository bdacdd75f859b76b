using System.Collections.Generic;

namespace Protocol
{
    public struct Changed_CardShop_
    {
        public List<int> _kCardShopCandidate_New;
    }
}
