/*
 * Three board requests sharing a ContentsIndex string key: a per-uid like flag, a sorted list from
 * an index, and a byte rating with comments.
 */
namespace Protocol
{
    public struct Req_Board_Like
    {
        public string ContentsIndex;
        public long uid;
        public bool Like;
    }

    public struct Req_Board_List
    {
        public string ContentsIndex;
        public int Index;
        public BoardSortType SortType;
    }

    public struct Req_Board_Rate
    {
        public string ContentsIndex;
        public byte rate;
        public string comments;
    }
}
