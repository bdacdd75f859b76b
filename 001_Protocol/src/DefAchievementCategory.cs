/*
 * An achievement category table built from the given rows; each row carries only its Index.
 */
using System.Collections.Generic;
using Table;

public class DefAchievementCategory : DictionaryTable<DefAchievementCategory.Data>
{
    public DefAchievementCategory(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
