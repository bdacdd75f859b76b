/*
 * Value struct describing a quest instance: its progress, requirements, follow-up quest id and an
 * auto-complete flag.
 */
namespace Protocol
{
    public struct QeustInstance_
    {
        public int _iQuestId;
        public int _iProgressValue;
        public short _iReqLevel;
        public QUEST_TYPE _eQuestType;
        public int _iQuestCompletion;
        public int _iQuestConditionValue;
        public int _iNextQuestId;
        public bool _bIsAutoComplete;
    }
}
