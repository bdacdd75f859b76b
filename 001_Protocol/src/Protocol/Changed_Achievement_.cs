namespace Protocol
{
    public struct Changed_Achievement_
    {
        public int _iAchievementNo;
        public long _iValue_New;
    }
}
