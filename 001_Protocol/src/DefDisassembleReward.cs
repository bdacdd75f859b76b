/*
 * A disassembly reward table built from the given rows; each row carries only its Index.
 */
using System.Collections.Generic;
using Table;

public class DefDisassembleReward : DictionaryTable<DefDisassembleReward.Data>
{
    public DefDisassembleReward(IEnumerable<IData> datas) : base(datas)
    {
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
    }
}
