/// <summary>
/// The third settable ability type and value pair of a table row.
/// </summary>
public interface ITableAbils3
{
    ABIL_TYPE Abil_Type_3 { get; set; }
    float Abil_Value_3 { get; set; }
}
