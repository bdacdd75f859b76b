/*
 * Byte-backed enum of shop conditions: daily, monthly, lifetime or random.
 */
namespace Protocol
{
    public enum SHOP_CONDITION : byte
    {
        NONE = 0,
        DAILY = 1,
        MONTHLY = 2,
        IN_LIFETIME = 3,
        RANDOM = 4,
    }
}
