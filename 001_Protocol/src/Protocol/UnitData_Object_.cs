namespace Protocol
{
    /// <summary>
    /// A world object as the server sends it after an AddUnit_Header_ of UNIT_TYPE.WORLD_OBJECT:
    /// its id, class and where it stands.
    /// </summary>
    public struct UnitData_Object_
    {
        public long _kUnitIDX;
        public int _iClassNo;
        public UnitPosition_ _kUnitPos;
    }
}
