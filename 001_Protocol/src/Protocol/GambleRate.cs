/*
 * One gamble outcome: an item number, its count and its rate.
 */
namespace Protocol
{
    public struct GambleRate
    {
        public int item_no;
        public int item_count;
        public int rate;
    }
}
