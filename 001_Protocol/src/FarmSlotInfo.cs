using System;
using Protocol;

// One sanctum farm slot: what is planted and when it is ready.
public class FarmSlotInfo
{
    public FarmSlotInfo(FarmSlot_ slot) => ChangeValue(slot);

    public int PlantNo { get; private set; }
    public DateTime FinishTime { get; private set; }

    public void ChangeValue(FarmSlot_ slot)
    {
        PlantNo = slot._iPlantNo;
        FinishTime = slot._kFinishTime.CreateNewLocalDateTime();
    }
}
