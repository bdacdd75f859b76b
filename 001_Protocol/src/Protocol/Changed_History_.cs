namespace Protocol
{
    /// <summary>
    /// A history counter's new value in a unit transaction.
    /// </summary>
    public struct Changed_History_
    {
        public HISTORY_TYPE _eHistoryType;
        public long _iValue_New;
    }
}
