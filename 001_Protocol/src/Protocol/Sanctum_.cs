/*
 * Aggregate sanctum state: a byte level per building, research slots keyed by building type, farm
 * slots keyed by byte, and shop candidates. Copies of the struct share its dictionaries.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct Sanctum_
    {
        public byte _byLabLv;
        public byte _byCabalaLv;
        public byte _byAirshipLv;
        public byte _byExchangeShopLv;
        public byte _byFarmLv;
        public Dictionary<SANCTUM_BUILDING_TYPE, ResearchSlot_> _kContSlotResarch;
        public Dictionary<byte, FarmSlot_> _kContSlotFarm;
        public SanctumShopCandidate_ _kSanctumShop;
    }
}
