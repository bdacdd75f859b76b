/*
 * A quest id with its progress; an id of zero or below marks an empty entry.
 */
namespace Protocol
{
    public struct QuestProgress_
    {
        public int _iQuestId;
        public QeustInstance_ _kProgressValue;

        public bool IsEmpty() => _iQuestId <= 0;
    }
}
