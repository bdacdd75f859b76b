/*
 * A dictionary table of name tag rows that carry only an Index.
 */
using System.Collections.Generic;
using Table;

public class DefNameTag : DictionaryTable<DefNameTag.Data>
{
    public DefNameTag(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
