/*
 * A dictionary table of rows that carry only an Index, built from loaded row data.
 */
using System.Collections.Generic;
using Table;

public class DefItemCostumeUpgrade : DictionaryTable<DefItemCostumeUpgrade.Data>
{
    public DefItemCostumeUpgrade(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
