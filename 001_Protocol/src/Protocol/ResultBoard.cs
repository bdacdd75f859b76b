/*
 * Byte-backed board result codes: NONE, SUCCESS, ALREADY, FAIL and UNKNOWN.
 */
namespace Protocol
{
    public enum ResultBoard : byte
    {
        NONE = 0,
        SUCCESS = 1,
        ALREADY = 2,
        FAIL = 3,
        UNKNOWN = 4,
    }
}
