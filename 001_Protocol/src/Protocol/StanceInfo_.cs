/*
 * Struct holding a STANCE_TYPE plus _iRideTrigger and _kRideQuid values.
 */
namespace Protocol
{
    public struct StanceInfo_
    {
        public STANCE_TYPE _eStanceType;
        public int _iRideTrigger;
        public long _kRideQuid;
    }
}
