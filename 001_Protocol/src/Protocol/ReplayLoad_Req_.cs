/*
 * Request struct naming a replay by its string ID.
 */
namespace Protocol
{
    public struct ReplayLoad_Req_
    {
        public string _kID;
    }
}
