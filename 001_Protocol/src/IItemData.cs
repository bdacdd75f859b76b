/*
 * An item table row: index, name id, portrait, grade, inventory type and category.
 */
using Protocol;

public interface IItemData
{
    int Index { get; }
    string NameId { get; }
    int Portrait { get; }
    byte Grade { get; }
    INV_TYPE InvType { get; }
    int Category { get; }
}
