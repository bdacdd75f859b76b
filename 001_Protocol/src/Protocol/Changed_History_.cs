namespace Protocol
{
    public struct Changed_History_
    {
        public HISTORY_TYPE _eHistoryType;
        public long _iValue_New;
    }
}
