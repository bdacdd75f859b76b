/*
 * Short-backed enum of service ids 1 to 4, plus 99 for tick streaming.
 */
namespace Protocol
{
    public enum ServiceSequence : short
    {
        FRONT_SERVICE = 1,
        CHANNEL_SERVICE = 2,
        MAP_SERVICE = 3,
        PING_SERVICE = 4,
        TICK_STREAM_SERVICE = 99,
    }
}
