/// <summary>
/// How an inventory entry changed: none at zero, then added, modified or removed.
/// </summary>
public enum INVENTORY_CHANGED_TYPE
{
    NONE = 0,
    ADD,
    MODIFY,
    REMOVE,
}
