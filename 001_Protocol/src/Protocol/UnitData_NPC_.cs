namespace Protocol
{
    /// <summary>
    /// An NPC as the server sends it after an AddUnit_Header_ of UNIT_TYPE.NPC: its id, class and
    /// where it stands.
    /// </summary>
    public struct UnitData_NPC_
    {
        public long _kUnitIDX;
        public int _iClassNo;
        public UnitPosition_ _kUnitPos;
    }
}
