/*
 * Struct with a selected short index and a list of byte weapon levels.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct SoulWeapon_
    {
        public short _nSelectedIndex;
        public List<byte> _ArrWeaponLv;
    }
}
