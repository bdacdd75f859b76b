/*
 * Byte-backed enum of skill kinds: default, active, passive and rune disk.
 */
namespace Protocol
{
    public enum SKILL_TYPE : byte
    {
        NONE = 0,
        DEFAULT = 1,
        ACTIVE = 2,
        PASSIVE = 3,
        RUNE_DISK = 4,
    }
}
