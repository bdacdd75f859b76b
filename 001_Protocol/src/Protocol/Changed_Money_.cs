namespace Protocol
{
    /// <summary>
    /// A currency's amount before and after a unit transaction.
    /// </summary>
    public struct Changed_Money_
    {
        public MONEY_TYPE _eMoneyType;
        public long _iMoney_Prev;
        public long _iMoney_New;
    }
}
