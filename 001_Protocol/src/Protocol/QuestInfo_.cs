/*
 * Value struct pairing a quest id with its QUEST_TYPE.
 */
namespace Protocol
{
    public struct QuestInfo_
    {
        public QUEST_TYPE _eQuestType;
        public int _iQuestId;
    }
}
