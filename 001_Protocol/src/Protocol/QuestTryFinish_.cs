/*
 * Value struct holding a quest id and an advance-finish flag.
 */
namespace Protocol
{
    public struct QuestTryFinish_
    {
        public int _iQuestID;
        public bool _bIsAdvanceFinish;
    }
}
