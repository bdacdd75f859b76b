namespace Protocol
{
    /// <summary>
    /// A cool time's remaining time in a unit transaction.
    /// </summary>
    public struct Changed_CoolTime_
    {
        public int _iCoolTimeIdx;
        public long _iRemainTime;
    }
}
