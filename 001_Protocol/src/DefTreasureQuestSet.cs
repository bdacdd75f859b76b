/*
 * A dictionary table of treasure quest set rows that carry only an Index.
 */
using System.Collections.Generic;
using Table;

public class DefTreasureQuestSet : DictionaryTable<DefTreasureQuestSet.Data>
{
    public DefTreasureQuestSet(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
