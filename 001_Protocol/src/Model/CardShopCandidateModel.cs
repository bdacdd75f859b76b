using System.Collections.Generic;

namespace Model
{
    // The card numbers the card shop currently offers.
    public class CardShopCandidateModel
    {
        public IReadOnlyList<int> Candidates { get; private set; } = new List<int>();

        public void Set(ref List<int> candidates) => Candidates = candidates ?? new List<int>();
    }
}
