/*
 * Value struct for a replay list entry: string id, map number, date string.
 */
namespace Protocol
{
    public struct ReplayListElement
    {
        public string _id;
        public int map_no;
        public string date;
    }
}
