using System.Collections.Generic;

// Empty stone row: level 0, no experience and no abilities.
public class NullStoneData : IStoneCommonData
{
    public short Level => 0;
    public long TotalExp => 0;
    public IDictionary<ABIL_TYPE, float> ContAbil { get; } = new Dictionary<ABIL_TYPE, float>();
}
