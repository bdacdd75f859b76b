/*
 * One enter count's new value, for today or, when flagged, yesterday.
 */
namespace Protocol
{
    public struct Changed_EnterCount_Value_
    {
        public int _iEnterCountIDX;
        public bool _bIsYesterday;
        public int _kNew;
    }
}
