/*
 * An item's place: its inventory type and its position within it.
 */
namespace Protocol
{
    public struct ItemPos_
    {
        public INV_TYPE f_inv_type;
        public short f_inv_pos;
    }
}
