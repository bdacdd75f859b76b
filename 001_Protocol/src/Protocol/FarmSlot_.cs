/*
 * A farm slot's plant number and the time it finishes.
 */
namespace Protocol
{
    public struct FarmSlot_
    {
        public int _iPlantNo;
        public DBTIMESTAMP_EX_ _kFinishTime;
    }
}
