namespace Protocol
{
    public struct Changed_Abil_
    {
        public ABIL_TYPE _eAbilType;
        public int _iValue_New;
        public UNIT_TRAN_RESULT _eResult;
    }
}
