using System.Collections.Generic;
using Table;

/// <summary>
/// One row per CONTENTS_TYPE; a row's Index is the contents type.
/// </summary>
public class DefContents : DictionaryTable<DefContents.Data>
{
    public DefContents(IEnumerable<IData> datas) : base(datas)
    {
    }

    public bool TryGetValue(CONTENTS_TYPE type, out Data data)
    {
        return TryGetValue((int)type, out data);
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
        public string NameId { get; private set; }
        public int Portrait { get; private set; }
    }
}
