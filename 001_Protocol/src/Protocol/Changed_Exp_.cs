namespace Protocol
{
    public struct Changed_Exp_
    {
        public long _iExp_New;
    }
}
