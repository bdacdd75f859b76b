/*
 * Holds the sanctum upgrade rows and adds lookups over them by building level. The constructor
 * walks the loaded entries once and records, for FARM rows only, which row Index belongs to each
 * nonzero Building_Lv. TryGetFarmObjIndex then goes from level to Index to row through that map
 * and the table itself. TryGetUpgradeData handles any building type by scanning the rows directly,
 * so it needs no prepared state.
 */
using Protocol;
using Table;
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

/// <summary>
/// 성소 데이터를 관리 하는 테이블 클래스 입니다.
/// </summary>
public class DefSanctumUpgrade : Table.DictionaryTable<DefSanctumUpgrade.Data> {

    /// <summary>
    /// key : 건물 Lv
    /// Value : target Data.Index
    /// </summary>
    protected Dictionary<int, int> _kContFarmIndex = new Dictionary<int, int>();

    public DefSanctumUpgrade(IEnumerable<Table.IData> datas) : base(datas)
    {
        //fieldIndex 를 생성.
        this._kContFarmIndex.Clear();
        // Runs after base(datas), so it walks the rows the base table already holds, each as an
        // Index-to-row pair.
        using (IEnumerator<KeyValuePair<int, DefSanctumUpgrade.Data>> pkEnumerator = this.GetEnumerator())
        {
            while (pkEnumerator.MoveNext())
            {
                var pkCurEntry = pkEnumerator.Current;

                if (pkCurEntry.Value.Sanctum_Building_Type == SANCTUM_BUILDING_TYPE.FARM &&
                    (pkCurEntry.Value.Building_Lv != 0))
                {
                    // Dictionary.Add throws ArgumentException if two FARM rows share a level, so
                    // FARM levels must be unique in the data. Example: FARM rows Lv 1 with Index
                    // 101 and Lv 2 with Index 102 give the map {1:101, 2:102}.
                    _kContFarmIndex.Add(pkCurEntry.Value.Building_Lv, pkCurEntry.Value.Index);
                }
            }
        }
    }

    // 목표 Lv 에 대한 Index Id 를 반환
    public bool TryGetFarmObjIndex(int iTargetLv, out DefSanctumUpgrade.Data kDefSanctumUpgrade)
    {
        int iIndex = 0;
        // A level with no FARM row ends here with null and false, without touching the table
        // itself.
        if (!_kContFarmIndex.TryGetValue(iTargetLv, out iIndex))
        {
            kDefSanctumUpgrade = null;
            return false;
        }

        // With the map above, a target level of 2 yields Index 102 and then that row; if a
        // recorded Index were absent from the table, the result is whatever TryGetValue reports.
        return this.TryGetValue(iIndex, out kDefSanctumUpgrade);
    }

    public bool TryGetUpgradeData(SANCTUM_BUILDING_TYPE eSanctumBuildingType, int iBuildingLv,
        out DefSanctumUpgrade.Data pkDefData)
    {
        pkDefData = null;
        
        // Linear scan over all rows; the first match in the table's enumeration order wins, so if
        // several rows share a type and level only one of them can be returned.
        foreach (var kCurData in this.Values)
        {
            if (kCurData.Sanctum_Building_Type == eSanctumBuildingType 
                && kCurData.Building_Lv == iBuildingLv)
            {
                pkDefData = kCurData;
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// One upgrade row: fields are serialized privately and the properties have private setters, so
    /// code outside the row can read the values but not assign them.
    /// </summary>
    [Serializable]
    public class Data : IData
    {
        [SerializeField]
        private int _index;
        [SerializeField]
        private SANCTUM_BUILDING_TYPE _sanctumBuildingType;
        [SerializeField]
        private int _buildingLv;
        [SerializeField]
        private int _reqCharacterLv;
        [SerializeField]
        private int _reqLabLv;
        [SerializeField]
        private int _reqGold;
        [SerializeField]
        private int _MAX_RESET_COUNT;
        [SerializeField]
        private int _FREE_RESET_COUNT;
        [SerializeField]
        private int _REFRESH_PRICE;

        public int Index
        {
            get
            {
                return _index;
            }

            private set
            {
                _index = value;
            }
        }

        public SANCTUM_BUILDING_TYPE Sanctum_Building_Type
        {
            get
            {
                return _sanctumBuildingType;
            }

            private set
            {
                _sanctumBuildingType = value;
            }
        }

        public int Building_Lv
        {
            get
            {
                return _buildingLv;
            }

            private set
            {
                _buildingLv = value;
            }
        }

        public int Req_Character_Lv
        {
            get
            {
                return _reqCharacterLv;
            }

            private set
            {
                _reqCharacterLv = value;
            }
        }

        public int Req_Lab_Lv
        {
            get
            {
                return _reqLabLv;
            }

            private set
            {
                _reqLabLv = value;
            }
        }

        public int Req_Gold
        {
            get
            {
                return _reqGold;
            }

            private set
            {
                _reqGold = value;
            }
        }

        public int MAX_RESET_COUNT
        {
            get
            {
                return _MAX_RESET_COUNT;
            }

            private set
            {
                _MAX_RESET_COUNT = value;
            }
        }

        public int FREE_RESET_COUNT
        {
            get
            {
                return _FREE_RESET_COUNT;
            }

            private set
            {
                _FREE_RESET_COUNT = value;
            }
        }

        public int REFRESH_PRICE
        {
            get
            {
                return _REFRESH_PRICE;
            }

            private set
            {
                _REFRESH_PRICE = value;
            }
        }
    }
}
