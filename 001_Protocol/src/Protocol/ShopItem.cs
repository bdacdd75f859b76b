/*
 * A shop entry's index and its buy count.
 */
namespace Protocol
{
    public struct ShopItem
    {
        public int shop_idx;
        public int buy_count;
    }
}
