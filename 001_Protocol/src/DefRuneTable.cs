/*
 * Combines two rune tables: Rune, keyed by rune Index and searchable by RUNE_TYPE, and
 * RuneLevelUp, which files level-up rows by Index and then by Level. Type-based lookups first
 * resolve the type to its Rune row, then use that row's Index as the level-up key, so both tables
 * must share Index values. The constructor also walks every level-up row and records each required
 * item id that has a positive count in a static list, which GetUniqueRuneUpgradeRes returns. Each
 * nested table finishes its rows in its CanAddData override: Rune builds the six slot lists, and
 * RuneLevelUp indexes the row and calls OnCompleteAbils.
 */
using System.Collections.Generic;
using System.Linq;
using Table;
using UnityEngine;


public class DefRuneTable
{
    /// <summary>
    /// Static, so one list is shared by every DefRuneTable and each construction appends to it; ids
    /// are added with no duplicate check, once per qualifying row and requirement column.
    /// </summary>
    private static List<int> _kContUniqueRes = new List<int>();

    private readonly Rune _rune;
    private readonly RuneLevelUp _levelUp;

    public DefRuneTable(Rune rune,RuneLevelUp levelUp)
    {
        this._rune = rune;
        this._levelUp = levelUp;

        // For a row with Req_Item_Id_1 = 100, Req_Item_Count_1 = 3 and Req_Item_Count_2 = 0, only
        // 100 is recorded; an id counts only when its paired count is above zero.
        foreach (var item in this._levelUp)
        {
            if (0 < item.Req_Item_Count_1)
            {
                _kContUniqueRes.Add(item.Req_Item_Id_1);
            }

            if (0<item.Req_Item_Count_2)
            {
                _kContUniqueRes.Add(item.Req_Item_Id_2);
            }
        }
    }

    /// <summary>
    /// Returns the live static list, not a copy, so a change made by one caller is seen by every
    /// other caller.
    /// </summary>
    public static List<int> GetUniqueRuneUpgradeRes()
    {
        return _kContUniqueRes;
    }

    #region helpers
    /// <summary>
    /// Returns the Rune row for this Index, or null when there is none.
    /// </summary>
    public Rune.Data FindRuneData(int index)
    {
        Rune.Data data = this._rune.FindData(index);
        if(data == null)
        {
            return null;
        }

        return data;
    }

    /// <summary>
    /// Looks the rune up by type; when several rows share a type, whichever row the Rune table's
    /// FindRuneData meets first is used.
    /// </summary>
    public Rune.Data FindRuneData(Protocol.RUNE_TYPE type)
    {
        Rune.Data data = this._rune.FindRuneData(type);
        if(data == null)
        {
            return null;
        }

        return data;
    }

    public RuneLevelUp.Data FindLevelUpData(int index, short level)
    {
        return this._levelUp.FindLevelData(index, level);
    }

    /// <summary>
    /// Resolves the type to its Rune row and reuses that row's Index as the level-up key; returns
    /// null if either step finds nothing.
    /// </summary>
    public RuneLevelUp.Data FindLevelUpData(Protocol.RUNE_TYPE type, short level)
    {
        Rune.Data runeData = this.FindRuneData(type);
        if (runeData == null)
        {
            return null;
        }

        return this.FindLevelUpData(runeData.Index, level);
    }

    #endregion

    /// <summary>
    /// Level-up table whose rows are grouped first by rune Index and then by Level.
    /// </summary>
    public class RuneLevelUp : Table.ListTable<RuneLevelUp.Data>
    {
        [System.Serializable]
        public class Data : TableAbils, Table.IData
        {
            public int Index { get { return this._index; } private set { this._index = value; } }
            public byte Level { get { return this._level; } private set { this._level = value; } }
            public Protocol.RUNE_TYPE RUNE_TYPE { get { return this._runeType; } private set { this._runeType = value; } }
            public byte Grade { get { return this._grade; } private set { this._grade = value; } }
            public int Req_Level { get { return this._reqLevel; } private set { this._reqLevel = value; } }
            public Protocol.MONEY_TYPE MONEY_TYPE_1 { get { return this._moneyType1; } private set { this._moneyType1 = value; } }
            public long MoneyValue_1 { get { return this._moneyValue1; } private set { this._moneyValue1 = value; } }
            public int Req_Item_Id_1 { get { return this._reqItemId1; } private set { this._reqItemId1 = value; } }
            public int Req_Item_Count_1 { get { return this._reqItemCount1; } private set { this._reqItemCount1 = value; } }
            public int Req_Item_Id_2 { get { return this._reqItemId2; } private set { this._reqItemId2 = value; } }
            public int Req_Item_Count_2 { get { return this._reqItemCount2; } private set { this._reqItemCount2 = value; } }

            [SerializeField]
            private int _index;

            [SerializeField]
            private byte _level;

            [SerializeField]
            private Protocol.RUNE_TYPE _runeType;

            [SerializeField]
            private byte _grade;

            [SerializeField]
            private int _reqLevel;

            [SerializeField]
            private Protocol.MONEY_TYPE _moneyType1;

            [SerializeField]
            private long _moneyValue1;

            [SerializeField]
            private int _reqItemId1;

            [SerializeField]
            private int _reqItemCount1;

            [SerializeField]
            private int _reqItemId2;

            [SerializeField]
            private int _reqItemCount2;

            public Data()
            {
            }
        }

        /// <summary>
        /// Outer key is the row Index and inner key is the row's byte Level widened to short; each
        /// inner dictionary holds one row per level.
        /// </summary>
        private readonly Dictionary<int, Dictionary<short,RuneLevelUp.Data>> _levelUpdatas = new Dictionary<int, Dictionary<short, Data>>();

        public RuneLevelUp(IEnumerable<IData> datas) : base(datas)
        {
        }

        /// <summary>
        /// Files the row under its Index and Level, creating the inner dictionary on first use, and
        /// always returns true. Dictionary.Add throws ArgumentException if a second row arrives
        /// with the same Index and Level.
        /// </summary>
        protected override bool CanAddData(Data data)
        {
            Dictionary<short, RuneLevelUp.Data> inerDatas;
            if(!this._levelUpdatas.TryGetValue(data.Index, out inerDatas))
            {
                inerDatas = new Dictionary<short, Data>();
                this._levelUpdatas.Add(data.Index, inerDatas);
            }

            data.OnCompleteAbils();
         
            inerDatas.Add(data.Level, data);

            return true;
        }

        /// <summary>
        /// Counts distinct Index values, not rows: runes 1 and 2 with ten levels each give a Count
        /// of 2.
        /// </summary>
        public override int Count
        {
            get
            {
                return _levelUpdatas.Count;
            }
        }

        /// <summary>
        /// Returns null when either the Index or the Level is absent; stored levels come from a
        /// byte, so a level outside 0 to 255 never matches.
        /// </summary>
        public RuneLevelUp.Data FindLevelData(int index, short level)
        {
            Dictionary<short, RuneLevelUp.Data> inerDatas = null;
            if (this._levelUpdatas.TryGetValue(index, out inerDatas))
            {
                RuneLevelUp.Data data = null;
                if (inerDatas.TryGetValue(level, out data))
                {
                    return data;
                }
            }
            return null;
        }
    }// ~RuneLevelUp

    /// <summary>
    /// Rune definition table; each row gets its slot lists built when it reaches CanAddData.
    /// </summary>
    public class Rune : Table.DictionaryTable<Rune.Data>
    {
        [System.Serializable]
        public class Data : Table.IData
        {
            public int Index { get { return this._index; } private set { this._index = value; } }
            public string NameId { get { return this._nameId; } private set { this._nameId = value; } }
            public string ExplainId { get { return this._explainId; } private set { this._explainId = value; } }
            public int Portrait { get { return this._portait; } private set { this._portait = value; } }
            public Protocol.RUNE_TYPE RUNE_TYPE { get { return this._runeType; } private set { this._runeType = value; } }
            public Protocol.JEWEL_CATEGORY JEWEL_CATEGORY_Slot1 { get { return this._jewelCategorySlot1; } private set { this._jewelCategorySlot1 = value; } }
            public byte OpenLv_Slot1 { get { return this._openLvSlot1; } private set { this._openLvSlot1 = value; } }
            public Protocol.JEWEL_CATEGORY JEWEL_CATEGORY_Slot2 { get { return this._jewelCategorySlot2; } private set { this._jewelCategorySlot2 = value; } }
            public byte OpenLv_Slot2 { get { return this._openLvSlot2; } private set { this._openLvSlot2 = value; } }
            public Protocol.JEWEL_CATEGORY JEWEL_CATEGORY_Slot3 { get { return this._jewelCategorySlot3; } private set { this._jewelCategorySlot3 = value; } }
            public byte OpenLv_Slot3 { get { return this._openLvSlot3; } private set { this._openLvSlot3 = value; } }
            public Protocol.JEWEL_CATEGORY JEWEL_CATEGORY_Slot4 { get { return this._jewelCategorySlot4; } private set { this._jewelCategorySlot4 = value; } }
            public byte OpenLv_Slot4 { get { return this._openLvSlot4; } private set { this._openLvSlot4 = value; } }
            public Protocol.JEWEL_CATEGORY JEWEL_CATEGORY_Slot5 { get { return this._jewelCategorySlot5; } private set { this._jewelCategorySlot5 = value; } }
            public byte OpenLv_Slot5 { get { return this._openLvSlot5; } private set { this._openLvSlot5 = value; } }
            public Protocol.JEWEL_CATEGORY JEWEL_CATEGORY_Slot6 { get { return this._jewelCategorySlot6; } private set { this._jewelCategorySlot6 = value; } }
            public byte OpenLv_Slot6 { get { return this._openLvSlot6; } private set { this._openLvSlot6 = value; } }

            [SerializeField]
            private int _index;

            [SerializeField]
            private string _nameId;

            [SerializeField]
            private string _explainId;

            [SerializeField]
            private int _portait;

            [SerializeField]
            private Protocol.RUNE_TYPE _runeType;

            [SerializeField]
            private Protocol.JEWEL_CATEGORY _jewelCategorySlot1;

            [SerializeField]
            private byte _openLvSlot1;

            [SerializeField]
            private Protocol.JEWEL_CATEGORY _jewelCategorySlot2;

            [SerializeField]
            private byte _openLvSlot2;

            [SerializeField]
            private Protocol.JEWEL_CATEGORY _jewelCategorySlot3;

            [SerializeField]
            private byte _openLvSlot3;

            [SerializeField]
            private Protocol.JEWEL_CATEGORY _jewelCategorySlot4;

            [SerializeField]
            private byte _openLvSlot4;

            [SerializeField]
            private Protocol.JEWEL_CATEGORY _jewelCategorySlot5;

            [SerializeField]
            private byte _openLvSlot5;

            [SerializeField]
            private Protocol.JEWEL_CATEGORY _jewelCategorySlot6;

            [SerializeField]
            private byte _openLvSlot6;

            /// <summary>
            /// Filled by Complete in slot order, so position i in both lists describes slot i + 1,
            /// and position 0 is slot 1.
            /// </summary>
            private readonly List<Protocol.JEWEL_CATEGORY> _jewelCategorySlots = new List<Protocol.JEWEL_CATEGORY>();
            private readonly List<byte> _openLvSlots = new List<byte>();

            public List<Protocol.JEWEL_CATEGORY> JewelCategorySlots { get { return _jewelCategorySlots; } }
            public List<byte> OpenLvSlots { get { return _openLvSlots; } }

            public Data()
            {
            }

            /// <summary>
            /// Appends all six slots without filtering or clearing, so after one call each list has
            /// exactly six entries; a second call would make it twelve.
            /// </summary>
            internal void Complete()
            {
                this._jewelCategorySlots.Add(_jewelCategorySlot1);
                this._jewelCategorySlots.Add(_jewelCategorySlot2);
                this._jewelCategorySlots.Add(_jewelCategorySlot3);
                this._jewelCategorySlots.Add(_jewelCategorySlot4);
                this._jewelCategorySlots.Add(_jewelCategorySlot5);
                this._jewelCategorySlots.Add(_jewelCategorySlot6);
                this._openLvSlots.Add(_openLvSlot1);
                this._openLvSlots.Add(_openLvSlot2);
                this._openLvSlots.Add(_openLvSlot3);
                this._openLvSlots.Add(_openLvSlot4);
                this._openLvSlots.Add(_openLvSlot5);
                this._openLvSlots.Add(_openLvSlot6);
            }
        }

        public Rune(IEnumerable<IData> datas) : base(datas)
        {
        }

        public Data FindRuneData(Protocol.RUNE_TYPE type)
        {
            // Linear scan over the table's values; FirstOrDefault yields null when no row has this
            // type.
            return this.Values.FirstOrDefault(d => d.RUNE_TYPE == type);
        }

        /// <summary>
        /// Builds the row's slot lists and always returns true.
        /// </summary>
        protected override bool CanAddData(Data data)
        {
            data.Complete();
            return true;
        }
    }// ~Rune
}// ~DefRuneTable
