/*
 * Groups two dictionary tables, for PC and monster stat rows, whose rows carry only an Index; the
 * outer class has no members of its own.
 */
using System.Collections.Generic;
using Table;

public class DefStatsTable
{
    public class Pc : DictionaryTable<Pc.Data>
    {
        public Pc(IEnumerable<IData> datas) : base(datas) { }

        [System.Serializable]
        public class Data : IData
        {
            public int Index { get; private set; }
        }
    }

    public class Monster : DictionaryTable<Monster.Data>
    {
        public Monster(IEnumerable<IData> datas) : base(datas) { }

        [System.Serializable]
        public class Data : IData
        {
            public int Index { get; private set; }
        }
    }
}
