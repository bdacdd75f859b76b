/*
 * Byte-backed enum of targets: self, ally or enemy, with NONE at 0.
 */
namespace Protocol
{
    public enum TARGET_TYPE : byte
    {
        NONE = 0,
        SELF = 1,
        ALLY = 2,
        ENEMY = 3,
    }
}
