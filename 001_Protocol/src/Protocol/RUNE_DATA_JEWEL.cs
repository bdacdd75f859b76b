/*
 * Byte-backed enum used only to hold the constant MAX_RUNE_DATA_JEWEL, 6.
 */
namespace Protocol
{
    public enum RUNE_DATA_JEWEL : byte
    {
        MAX_RUNE_DATA_JEWEL = 6,
    }
}
