/*
 * Byte-backed enum of skill actions: learn, or activate a rune disk.
 */
namespace Protocol
{
    public enum SKILL_PROCESS_TYPE : byte
    {
        NONE = 0,
        LEARN = 1,
        ACTIVATE_RUNE_DISK = 2,
    }
}
