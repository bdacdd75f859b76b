/// <summary>
/// The first settable ability type and value pair of a table row.
/// </summary>
public interface ITableAbils1
{
    ABIL_TYPE Abil_Type_1 { get; set; }
    float Abil_Value_1 { get; set; }
}
