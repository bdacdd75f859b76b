/*
 * Byte-backed enum of time granularities ordered from SECOND (1) up to YEAR (6).
 */
namespace Protocol
{
    public enum TIME_CHANGE_LV : byte
    {
        NONE = 0,
        SECOND = 1,
        MINUTE = 2,
        HOUR = 3,
        DAY = 4,
        MONTH = 5,
        YEAR = 6,
    }
}
