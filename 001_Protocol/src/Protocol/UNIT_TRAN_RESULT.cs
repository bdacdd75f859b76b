/*
 * Outcome kinds a changed ability carries, as bytes, starting from NONE at 0.
 */
namespace Protocol
{
    public enum UNIT_TRAN_RESULT : byte
    {
        NONE = 0,
        SUCCESS,
        FAIL,
        DAMAGE,
        CRITICAL_DAMAGE,
    }
}
