/*
 * Byte-backed enum of unit event codes numbered contiguously from 1 to 18. MIN aliases
 * APPLY_REWARD and MAX is 19, so a loop from MIN while below MAX visits every real code once.
 */
namespace Protocol
{
    public enum UNIT_EVENT_BY_SERVER_TYPE : byte
    {
        NONE = 0,
        APPLY_REWARD = 1, MIN = APPLY_REWARD,
        MINUTE_CHANGE = 2,
        HOUR_CHANGE = 3,
        DAY_CHANGE = 4,
        MONTH_CHANGE = 5,
        UPDATE_POS = 6,
        UPDATE_HP = 7,
        ADD_REST_MIN = 8,
        UPDATE_LAST_LOGIN_DATE = 9,
        TRY_REVIVE = 10,
        GET_REST_EXP = 11,
        ADD_HISTORY = 12,
        SET_HISTORY = 13,
        INC_ENTER_COUNT = 14,
        RECORD_CLEAR_RESULT = 15,
        ADD_EXP_RATE = 16,
        DO_TRANSFORM = 17,
        DEC_MONEY = 18,
        MAX = 19,
    }
}
