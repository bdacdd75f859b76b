/*
 * Value struct naming a sanctum object index and a plant slot index.
 */
namespace Protocol
{
    public struct SanctumPlant
    {
        public int iSanctumObjectIndex;
        public int iPlantSlotIndex;
    }
}
