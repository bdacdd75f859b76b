namespace Protocol
{
    /// <summary>
    /// An ability's new value in a unit transaction.
    /// </summary>
    public struct Changed_Abil_
    {
        public ABIL_TYPE _eAbilType;
        public int _iValue_New;
        public UNIT_TRAN_RESULT _eResult;
    }
}
