namespace Protocol
{
    public struct UnitData_PC_
    {
        public long _kUnitIDX;
        public string _strUnitName;
        public int _iClassNo;
        public short _nLevel;
    }
}
