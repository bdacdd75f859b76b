/*
 * A dictionary table of NPC talk rows that carry only an Index.
 */
using System.Collections.Generic;
using Table;

public class DefNpcTalk : DictionaryTable<DefNpcTalk.Data>
{
    public DefNpcTalk(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
