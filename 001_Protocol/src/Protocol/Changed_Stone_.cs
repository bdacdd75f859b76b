namespace Protocol
{
    /// <summary>
    /// A stone's new data in a unit transaction.
    /// </summary>
    public struct Changed_Stone_
    {
        public STONE_TYPE _eStoneType;
        public StoneData_Common_ _kStoneData_New;
    }
}
