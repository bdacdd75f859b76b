namespace Protocol
{
    public struct Changed_Money_
    {
        public MONEY_TYPE _eMoneyType;
        public long _iMoney_Prev;
        public long _iMoney_New;
    }
}
