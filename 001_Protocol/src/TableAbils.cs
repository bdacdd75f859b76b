using System.Collections.Generic;

/// <summary>
/// Six ability type/value column pairs gathered into one map by OnCompleteAbils.
/// </summary>
[System.Serializable]
public class TableAbils : ITableAbils, ITableAbils1, ITableAbils2, ITableAbils3, ITableAbils4, ITableAbils5
{
    private readonly Dictionary<ABIL_TYPE, float> _abils = new Dictionary<ABIL_TYPE, float>(new AbilTypeEqualityComparer());

    public ABIL_TYPE Abil_Type_1 { get; set; }
    public float Abil_Value_1 { get; set; }
    public ABIL_TYPE Abil_Type_2 { get; set; }
    public float Abil_Value_2 { get; set; }
    public ABIL_TYPE Abil_Type_3 { get; set; }
    public float Abil_Value_3 { get; set; }
    public ABIL_TYPE Abil_Type_4 { get; set; }
    public float Abil_Value_4 { get; set; }
    public ABIL_TYPE Abil_Type_5 { get; set; }
    public float Abil_Value_5 { get; set; }
    public ABIL_TYPE Abil_Type_6 { get; set; }
    public float Abil_Value_6 { get; set; }

    public IDictionary<ABIL_TYPE, float> Abils => _abils;

    /// <summary>
    /// Rebuilds the map in column order. NONE slots are skipped and a repeated type keeps its
    /// first value.
    /// </summary>
    public void OnCompleteAbils()
    {
        _abils.Clear();
        Add(Abil_Type_1, Abil_Value_1);
        Add(Abil_Type_2, Abil_Value_2);
        Add(Abil_Type_3, Abil_Value_3);
        Add(Abil_Type_4, Abil_Value_4);
        Add(Abil_Type_5, Abil_Value_5);
        Add(Abil_Type_6, Abil_Value_6);
    }

    private void Add(ABIL_TYPE type, float value)
    {
        if (type != ABIL_TYPE.NONE)
            _abils.TryAdd(type, value);
    }
}
