/*
 * A dictionary table of skill reaction rows that carry only an Index.
 */
using System.Collections.Generic;
using Table;

public class DefSkillReactionTable : DictionaryTable<DefSkillReactionTable.Data>
{
    public DefSkillReactionTable(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
