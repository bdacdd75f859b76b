using System.Collections.Generic;

namespace Protocol
{
    /// <summary>
    /// A player unit's state as the server sends it at map entry, the fields named as in
    /// CreateCharacter_Arg_; each part goes to the first setter of the model that keeps it.
    /// </summary>
    public struct UnitData_PC_
    {
        public long _kUnitIDX;
        public string _strUnitName;
        public int _iClassNo;
        public short _nLevel;
        public long _iExp;
        public UnitPosition_ _kUnitPos;

        // Dict<ABIL_TYPE, VALUE>, HP and MAX_HP among them
        public Dictionary<ABIL_TYPE, int> _kContAbil;
        public Dictionary<MONEY_TYPE, long> _kContMoney;
        public InvenStorage_ _kInvenStorage;
        public Dictionary<STONE_TYPE, StoneData_Common_> _kContStone;
        public Dictionary<RUNE_TYPE, RuneData_Common_> _kContRune;

        // Dict<SkillNo, SkillLv>
        public Dictionary<int, byte> _kContLearnedSkill;
        public List<byte> _kContDefaultSkillSlot;
        public List<int> _kArrRuneDiskSlot;

        public Sanctum_ _kSanctum;
        public ClearRecord_ _kClearRecord;
        public QuizInfo_ _kQuizInfo;
        public Dictionary<EXTERIOR_TYPE, ExteriorState_> _kContExteriorState;

        // Dict<QuestId, QuestProgress_>: the quests in progress
        public Dictionary<int, QuestProgress_> _kContQuestProgress;

        // Dict<AchievementNo, value>: the achievements recorded
        public Dictionary<int, long> _kContAchievement;
    }
}
