/// <summary>
/// The fifth settable ability type and value pair of a table row.
/// </summary>
public interface ITableAbils5
{
    ABIL_TYPE Abil_Type_5 { get; set; }
    float Abil_Value_5 { get; set; }
}
