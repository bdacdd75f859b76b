/*
 * A dictionary table of trigger rows, each giving its own Index and the TargetMapID it points to.
 */
using System.Collections.Generic;
using Table;

public class DefMapTriggerTable : DictionaryTable<DefMapTriggerTable.Data>
{
    public DefMapTriggerTable(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
        public int TargetMapID { get; private set; }
    }
}
