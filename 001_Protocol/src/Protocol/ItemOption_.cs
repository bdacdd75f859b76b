/*
 * One item option: its type and level, both as bytes.
 */
namespace Protocol
{
    public struct ItemOption_
    {
        public byte _byOptType;
        public byte _byOptLv;
    }
}
