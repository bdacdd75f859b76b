/*
 * Implements IItemData with fixed empty values: zero for the numbers, empty strings for the text
 * IDs, NONE for both enums and -1 for Category.
 */
using Protocol;
using Table;

public class NullItemData : IItemData, IData
{
    public NullItemData()
    {
    }

    public int Index => 0;
    public string NameId => string.Empty;
    public string ExplainId => string.Empty;
    public int Portrait => 0;
    public byte Grade => 0;
    public INV_TYPE InvType => INV_TYPE.NONE;
    public int Category => -1;
    public int MAX_ITEM_COUNT => 0;
    public ITEM_VEST_TYPE VEST_TYPE => ITEM_VEST_TYPE.NONE;
    public long Sell_Price => 0L;
}
