/*
 * Byte-backed enum of soul weapon actions: level up or select.
 */
namespace Protocol
{
    public enum SOUL_WEAPON_PROCESS_TYPE : byte
    {
        NONE = 0,
        SW_LEVEL_UP = 1,
        SW_SELECT_SW = 2,
    }
}
