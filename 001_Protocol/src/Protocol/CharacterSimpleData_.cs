/*
 * One character's id, name, class number and level, as ListCharacters returns them.
 */
namespace Protocol
{
    public struct CharacterSimpleData_
    {
        public long _kUnitIDX;
        public string _strUnitName;
        public int _iClassNo;
        public short _nLevel;
    }
}
