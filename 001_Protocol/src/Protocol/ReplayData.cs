/*
 * Value struct pairing a long time with a byte array; copies share the array.
 */
namespace Protocol
{
    public struct ReplayData
    {
        public long time;
        public byte[] stream;
    }
}
