/*
 * Value struct for one ranking row: unit id, name, class and points.
 */
namespace Protocol
{
    public struct RankData
    {
        public long unit_idx;
        public string unit_name;
        public int class_no;
        public int rank_point;
    }
}
