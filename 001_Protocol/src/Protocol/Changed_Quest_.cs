/*
 * A quest's progress before and after a change, with auto-play and skip flags.
 */
namespace Protocol
{
    public struct Changed_Quest_
    {
        public QuestProgress_ _kModifyInfo_Prev;
        public QuestProgress_ _kModifyInfo_New;
        public bool _bAutoPlaying;
        public bool _bIsSkip;
    }
}
