/*
 * Request struct with a trigger number and a long _kForceQuid value.
 */
namespace Protocol
{
    public struct TouchTrigger_Req_
    {
        public int _iTriggerNo;
        public long _kForceQuid;
    }
}
