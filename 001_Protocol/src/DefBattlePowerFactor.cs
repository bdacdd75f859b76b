using System.Collections.Generic;
using Table;

/// <summary>
/// Battle power weight of each ability. A row's Index is the ABIL_TYPE it weighs.
/// </summary>
public class DefBattlePowerFactor : DictionaryTable<DefBattlePowerFactor.Data>
{
    public DefBattlePowerFactor(IEnumerable<IData> datas) : base(datas)
    {
    }

    public bool TryGet(ABIL_TYPE type, out Data data)
    {
        return TryGetValue((int)type, out data);
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
        public float ABIL_VALUE { get; private set; }
    }
}
