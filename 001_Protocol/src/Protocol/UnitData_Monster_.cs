namespace Protocol
{
    /// <summary>
    /// A monster as the server sends it after an AddUnit_Header_ of UNIT_TYPE.MONSTER: its id,
    /// class, level, HP and where it stands.
    /// </summary>
    public struct UnitData_Monster_
    {
        public long _kUnitIDX;
        public int _iClassNo;
        public short _nLevel;
        public int _iHP;
        public UnitPosition_ _kUnitPos;
    }
}
