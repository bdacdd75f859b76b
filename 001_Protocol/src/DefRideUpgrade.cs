/*
 * Loads ride upgrade rows and groups them by Index into lists ordered by LEVEL, so a caller can
 * fetch every level of one index or a single index and level row. The constructor walks the loaded
 * rows once. It finishes each row's passive skill list and abilities through OnComplete and files
 * the row into the dictionary. Only after every row is filed does it sort each list. A lookup that
 * finds no row hands back one shared, empty Data instance instead of null.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

using Table;

public class DefRideUpgrade : Table.ListTable<DefRideUpgrade.Data>
{
    [System.Serializable]
    public class Data : TableAbils, Table.IData
    {
        public int Index { get { return _index; } private set { _index = value; } }
        public short LEVEL { get { return _level; } private set { _level = value; } }
        public int REQ_ITEM_ID_1 { get { return _reqItemId1; } private set { _reqItemId1 = value; } }
        public int REQ_ITEM_COUNT_1 { get { return _reqItemCount1; } private set { _reqItemCount1 = value; } }
        public float UPGRADE_RATE { get { return _upgradeRate; } private set { _upgradeRate = value; } }
        public int PASSIVE_SKILL_NO_1 { get { return _passiveSkillNo1; } private set { _passiveSkillNo1 = value; } }
        public int PASSIVE_SKILL_NO_2 { get { return _passiveSkillNo2; } private set { _passiveSkillNo2 = value; } }
        public int PASSIVE_SKILL_NO_3 { get { return _passiveSkillNo3; } private set { _passiveSkillNo3 = value; } }
        public int PASSIVE_SKILL_NO_4 { get { return _passiveSkillNo4; } private set { _passiveSkillNo4 = value; } }

        /// <summary>
        /// Holds all four passive skill numbers in column order, zeros included; it stays empty
        /// until OnComplete runs, which is also the case for the shared fallback row.
        /// </summary>
        public IEnumerable<int> PassiveSkills { get { return _passiveSkills; } }

        [SerializeField]
        private int _index;

        [SerializeField]
        private short _level;

        [SerializeField]
        private int _reqItemId1;

        [SerializeField]
        private int _reqItemCount1;

        [SerializeField]
        private float _upgradeRate;

        [SerializeField]
        private int _passiveSkillNo1;

        [SerializeField]
        private int _passiveSkillNo2;

        [SerializeField]
        private int _passiveSkillNo3;

        [SerializeField]
        private int _passiveSkillNo4;

        private readonly List<int> _passiveSkills = new List<int>();

        public Data()
        {
        }

        public void OnComplete()
        {
            // Clearing first keeps the list at exactly four entries even if OnComplete runs again
            // on the same row.
            this._passiveSkills.Clear();
            this._passiveSkills.Add(this._passiveSkillNo1);
            this._passiveSkills.Add(this._passiveSkillNo2);
            this._passiveSkills.Add(this._passiveSkillNo3);
            this._passiveSkills.Add(this._passiveSkillNo4);

            this.OnCompleteAbils();
        }
    }

    /// <summary>
    /// Maps each Index to its rows; a list holds at most one row per LEVEL, and only LEVEL values
    /// above zero.
    /// </summary>
    private readonly Dictionary<int, List<DefRideUpgrade.Data>> _datas = new Dictionary<int, List<Data>>();

    public DefRideUpgrade(IEnumerable<IData> datas) : base(datas)
    {
        foreach (var data in this.Where(d => d != null))
        {
            data.OnComplete();
            this.InsertToDictionary(data);
        }

        this.SortDatas();
    }

    private void InsertToDictionary(DefRideUpgrade.Data data)
    {
        // Rows with LEVEL 0 or below are dropped before any list is created, so an index whose
        // rows all have such levels gets no entry at all.
        if (data == null || 0 >= data.LEVEL)
        {
            return;
        }

        List<DefRideUpgrade.Data> datas;

        if (!this._datas.TryGetValue(data.Index, out datas))
        {
            datas = new List<DefRideUpgrade.Data>();
            this._datas.Add(data.Index, datas);
        }

        // The first row seen for a given Index and LEVEL wins: if index 5 arrives with level 2
        // twice, the second row is ignored.
        if (datas.Any(e => data.LEVEL == e.LEVEL))
        {
            return;
        }

        datas.Add(data);
    }

    private void SortDatas()
    {
        // Sorts each index's list ascending by LEVEL, so rows read as levels 3, 1, 2 end up as 1,
        // 2, 3.
        this._datas.Each(e => e.Value.Sort((_1, _2) =>
        {
            if (_1.LEVEL > _2.LEVEL)
            {
                return 1;
            }
            else if (_1.LEVEL < _2.LEVEL)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }));
    }

    /// <summary>
    /// Hands out the dictionary's own list rather than a copy, so the caller sees the same sorted
    /// list the table uses.
    /// </summary>
    public bool TryGetValue(int index, out List<DefRideUpgrade.Data> datas)
    {
        return this._datas.TryGetValue(index, out datas);
    }

    public bool TryGetValue(int index, short level, out DefRideUpgrade.Data data)
    {
        List<DefRideUpgrade.Data> datas;

        if (this._datas.TryGetValue(index, out datas))
        {
            data = datas.FirstOrDefault(e => e.LEVEL == level);

            // A found row whose Index is 0 is treated as not found.
            if (null != data && 0 != data.Index)
            {
                return true;
            }
        }

        // A miss returns the static _nullData rather than null, so callers get a row with default
        // values (Index 0, LEVEL 0, empty PassiveSkills) and must check the return value.
        data = _nullData;
        return false;
    }

    private static readonly DefRideUpgrade.Data _nullData = new Data();
}
