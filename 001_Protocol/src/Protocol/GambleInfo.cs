/*
 * Holds the cost of one gamble.
 */
namespace Protocol
{
    public struct GambleInfo
    {
        public int cost;
    }
}
