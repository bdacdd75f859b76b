/*
 * An ability type table built from the given rows; each row carries only its Index.
 */
using System.Collections.Generic;
using Table;

public class DefAbilType : DictionaryTable<DefAbilType.Data>
{
    public DefAbilType(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
