/*
 * Value struct pairing a soul weapon number with its byte level.
 */
namespace Protocol
{
    public struct SoulWeaponState_
    {
        public int _SoulWeaponNo;
        public byte _SoulWeaponLv;
    }
}
