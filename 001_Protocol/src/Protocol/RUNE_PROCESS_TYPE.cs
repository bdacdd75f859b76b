/*
 * Byte-backed enum of rune operations numbered 1 to 5 after NONE.
 */
namespace Protocol
{
    public enum RUNE_PROCESS_TYPE : byte
    {
        NONE = 0,
        UPGRADE = 1,
        ATTACH_JEWEL = 2,
        DETACH_JEWEL = 3,
        UPGRADE_JEWEL = 4,
        ALL_UPGRADE = 5,
    }
}
