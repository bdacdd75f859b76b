/*
 * A research slot's research number and the time it finishes.
 */
namespace Protocol
{
    public struct ResearchSlot_
    {
        public int _iResearchNo;
        public DBTIMESTAMP_EX_ _kFinishTime;
    }
}
