/*
 * A card collection table built from the given rows; each row carries only its Index.
 */
using System.Collections.Generic;
using Table;

public class DefCardCollect : DictionaryTable<DefCardCollect.Data>
{
    public DefCardCollect(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
