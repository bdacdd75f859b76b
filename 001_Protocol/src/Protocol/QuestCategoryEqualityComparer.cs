/*
 * Compares QUEST_CATEGORY values directly and hashes each by its int value, for category-keyed
 * collections.
 */
using System.Collections.Generic;

namespace Protocol
{
    public class QuestCategoryEqualityComparer : IEqualityComparer<QUEST_CATEGORY>
    {
        public bool Equals(QUEST_CATEGORY x, QUEST_CATEGORY y) => x == y;
        public int GetHashCode(QUEST_CATEGORY obj) => (int) obj;
    }
}
