/*
 * A rune kind's new level and jam list after a change.
 */
namespace Protocol
{
    public struct Changed_Rune_
    {
        public RUNE_TYPE _eRuneType;
        public RuneData_Common_ _kRuneData_New;
    }
}
