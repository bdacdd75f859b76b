/*
 * A dictionary table of rows keyed by Index, each carrying a CONTENTS_TYPE value in
 * UnlockContentsType.
 */
using System.Collections.Generic;
using Table;

public class DefUnlockContents : DictionaryTable<DefUnlockContents.Data>
{
    public DefUnlockContents(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
        public CONTENTS_TYPE UnlockContentsType { get; private set; }
    }
}
