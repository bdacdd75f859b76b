/*
 * Value struct holding a quest id and two boolean sweep options.
 */
namespace Protocol
{
    public struct QuestSweep_
    {
        public int _iQuestID;
        public bool _bIsAdvanceFinish;
        public bool _bIsRecursive;
    }
}
