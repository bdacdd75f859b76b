using System.Collections.Generic;
using Table;

/// <summary>
/// One row per character level; a row's Index is the level.
/// </summary>
public class DefLevelUp : DictionaryTable<DefLevelUp.Data>
{
    public DefLevelUp(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
        public long NEED_EXP { get; private set; }
        public long TOTAL_EXP { get; private set; }
    }
}
