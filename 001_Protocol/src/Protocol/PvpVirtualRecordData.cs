/*
 * Value struct holding one record entry: a long index, short rank, name, two flags, points and a
 * timestamp.
 */
namespace Protocol
{
    public struct PvpVirtualRecordData
    {
        public long record_idx;
        public short _to_rank;
        public string _ranker_name;
        public bool is_win;
        public bool is_take;
        public int royal_point;
        public DBTIMESTAMP_EX_ createDate;
    }
}
