/*
 * Byte flag set of shop kinds, one bit each from bit 1 (0x02) to bit 7 (0x80), so kinds combine
 * with bitwise OR.
 */
using System;

namespace Protocol
{
	[Flags]
    public enum SHOP_TYPE : byte
    {
        NONE    = 0,
        FAIRY   = 1 << 1,     //0x02
        HONOR   = 1 << 2,     //0x04
        NORMAL  = 1 << 3,     //0x08
        POINT   = 1 << 4,     //0x10
        GACHA   = 1 << 5,     //0x20
        EXCHANGE   = 1 << 6,  //0x40
        QUEST = 1 << 7,
        /// <summary>
        /// MAX equals 0x81, the QUEST bit plus bit 0.
        /// </summary>
        MAX     = 1 << 7 | 1
    }
}
