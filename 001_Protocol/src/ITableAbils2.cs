/// <summary>
/// The second settable ability type and value pair of a table row.
/// </summary>
public interface ITableAbils2
{
    ABIL_TYPE Abil_Type_2 { get; set; }
    float Abil_Value_2 { get; set; }
}
