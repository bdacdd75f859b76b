/*
 * Byte-backed result of a dungeon entry attempt: SUCCESS is 1, and 2 to 7 name distinct failure
 * reasons.
 */
namespace Protocol
{
    public enum TRY_ENTER_DUNGEON_RESULT : byte
    {
        NONE = 0,
        SUCCESS = 1,
        INVALID_DUNGEON_ID = 2,
        INVALID_ENTER_COUNT_ID = 3,
        INVALID_MAP_TRIGGER = 4,
        LIMIT_LEVEL = 5,
        LIMIT_ENTER_COUNT = 6,
        REQUIRE_PREV_CLEAR = 7,
    }
}
