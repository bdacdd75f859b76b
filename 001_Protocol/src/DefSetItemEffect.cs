/*
 * Table of equipment set effect rows, each row also carrying ability data through its TableAbils
 * base. The only added behaviour is that every row passing through CanAddData has OnCompleteAbils
 * called on it.
 */
using System;
using System.Collections.Generic;
using Protocol;
using Table;
using UnityEngine;

public class DefSetItemEffect : DictionaryTable<DefSetItemEffect.Data>
{
    public DefSetItemEffect(IEnumerable<IData> datas)
        : base(datas)
    {
    }

    /// <summary>
    /// Answers true for every row, so unlike the shop tables this hook filters nothing;
    /// OnCompleteAbils runs once per row handed to it.
    /// </summary>
    protected override bool CanAddData(Data data)
    {
        data.OnCompleteAbils();    

        return true;
    }

    /// <summary>
    /// Serialized fields are private and the properties have private setters, so outside code reads
    /// a row's values but cannot assign them; ability data comes from the TableAbils base rather
    /// than from the fields listed here.
    /// </summary>
    [Serializable]
    public class Data : TableAbils, IData
    {
        [SerializeField]
        private int _index;
        [SerializeField]
        private string _nameId;
        [SerializeField]
        private string _descId;
        [SerializeField]
        private EQUIP_SET_CATEGORY _equipSetCategory;
        /// <summary>
        /// Req_Equip_Count and the star grade, grade and level fields after it are requirement
        /// values that this table only stores and never checks.
        /// </summary>
        [SerializeField]
        private int _reqEquipCount;
        [SerializeField]
        private int _reqEquipStarGrade;
        [SerializeField]
        private int _reqEquipGrade;
        [SerializeField]
        private int _reqEquipLevel;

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

        public string Name_Id
        {
            get
            {
                return _nameId;
            }

            private set
            {
                _nameId = value;
            }
        }

        public string Desc_Id
        {
            get
            {
                return _descId;
            }

            private set
            {
                _descId = value;
            }
        }

        public EQUIP_SET_CATEGORY Equip_Set_Category
        {
            get
            {
                return _equipSetCategory;
            }

            private set
            {
                _equipSetCategory = value;
            }
        }

        public int Req_Equip_Count
        {
            get
            {
                return _reqEquipCount;
            }

            private set
            {
                _reqEquipCount = value;
            }
        }

        public int Req_Equip_Star_Grade
        {
            get
            {
                return _reqEquipStarGrade;
            }

            private set
            {
                _reqEquipStarGrade = value;
            }
        }

        public int Req_Equip_Grade
        {
            get
            {
                return _reqEquipGrade;
            }

            private set
            {
                _reqEquipGrade = value;
            }
        }

        public int Req_Equip_Level
        {
            get
            {
                return _reqEquipLevel;
            }

            private set
            {
                _reqEquipLevel = value;
            }
        }
    }
}
