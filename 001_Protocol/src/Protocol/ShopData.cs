/*
 * Struct wrapping a list of ShopItem entries.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct ShopData
    {
        public List<ShopItem> datas;
    }
}
