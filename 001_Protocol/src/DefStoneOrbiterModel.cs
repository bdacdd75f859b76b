/*
 * A dictionary table of stone orbiter model rows that carry only an Index.
 */
using System.Collections.Generic;
using Table;

public class DefStoneOrbiterModel : DictionaryTable<DefStoneOrbiterModel.Data>
{
    public DefStoneOrbiterModel(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
