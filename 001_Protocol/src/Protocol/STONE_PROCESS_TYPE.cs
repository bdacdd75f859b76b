/*
 * Byte-backed enum with a single action, UPGRADE, beside NONE.
 */
namespace Protocol
{
    public enum STONE_PROCESS_TYPE : byte
    {
        NONE = 0,
        UPGRADE = 1,
    }
}
