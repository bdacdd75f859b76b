namespace Protocol
{
    /// <summary>
    /// An achievement's new progress value in a unit transaction.
    /// </summary>
    public struct Changed_Achievement_
    {
        public int _iAchievementNo;
        public long _iValue_New;
    }
}
