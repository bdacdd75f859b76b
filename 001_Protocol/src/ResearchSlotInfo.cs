using System;
using Protocol;

// One sanctum research slot: what is researched and when it ends.
public class ResearchSlotInfo
{
    public ResearchSlotInfo(ResearchSlot_ slot) => ChangeValue(slot);

    public int ResearchNo { get; private set; }
    public DateTime FinishTime { get; private set; }

    public void ChangeValue(ResearchSlot_ slot)
    {
        ResearchNo = slot._iResearchNo;
        FinishTime = slot._kFinishTime.CreateNewLocalDateTime();
    }
}
