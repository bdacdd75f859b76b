/*
 * Byte-backed enum of quest kinds numbered 1 to 10, where END is a real value at 10 and MAX sits
 * past it at 11.
 */
namespace Protocol
{
    public enum QUEST_TYPE : byte
    {
        NONE = 0,
        CONTACT = 1,
        HUNT = 2,
        DELIVER = 3,
        SEARCH = 4,
        DUNGEON_CLEAR = 5,
        USE = 6,
        CONTACT_TRANSFORM = 7,
        CONTACT_RIDE = 8,
        CONTACT_FLY = 9,
        END = 10,
        MAX = 11,
    }
}
