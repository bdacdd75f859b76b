/*
 * Request struct with a map number and an int sort code taking SortType values.
 */
namespace Protocol
{
    public struct ReplayList_Req_
    {
        public int _iMapNo;
        public int _iSortType;

        public enum SortType : sbyte
        {
            DESC = -1,
            ASC = 1,
        }
    }
}
