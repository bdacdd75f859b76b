/*
 * A map number with the long _kQuid beside it.
 */
namespace Protocol
{
    public struct MapId_
    {
        public int _iMapNo;
        public long _kQuid;
    }
}
