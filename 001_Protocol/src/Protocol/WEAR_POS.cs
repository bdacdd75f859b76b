/*
 * Wear slots as bytes, from weapon through ring, with NONE at 0.
 */
namespace Protocol
{
    public enum WEAR_POS : byte
    {
        NONE = 0,
        WEAPON,
        HAIRBAND,
        NECKLACE,
        BROACH,
        EAR_RING,
        BRACELET,
        RING,
    }
}
