namespace Protocol
{
    public struct Changed_CoolTime_
    {
        public int _iCoolTimeIdx;
        public long _iRemainTime;
    }
}
