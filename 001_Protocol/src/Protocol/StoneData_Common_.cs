/*
 * A stone's level and its current exp.
 */
namespace Protocol
{
    public struct StoneData_Common_
    {
        public short _nStoneLv;
        public long _iCurrExp;
    }
}
