/*
 * A card tower table built from the given rows; each row carries only its Index.
 */
using System.Collections.Generic;
using Table;

public class DefCardTower : DictionaryTable<DefCardTower.Data>
{
    public DefCardTower(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
