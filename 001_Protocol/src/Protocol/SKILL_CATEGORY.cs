/*
 * Byte-backed enum where SPELL_START aliases SPECIAL, marking 2 as a range start.
 */
namespace Protocol
{
    public enum SKILL_CATEGORY : byte
    {
        NONE = 0,
        DEFAULT = 1, SPECIAL = 2,
        ASSIST = 3,
        SPELL_START = SPECIAL,
        ATTACK = 4,
        RAGE = 5,
        HEAL = 6,
    }
}
