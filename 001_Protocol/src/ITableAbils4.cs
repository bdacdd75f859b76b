/// <summary>
/// The fourth settable ability type and value pair of a table row.
/// </summary>
public interface ITableAbils4
{
    ABIL_TYPE Abil_Type_4 { get; set; }
    float Abil_Value_4 { get; set; }
}
