/*
 * Holds rows of an ability type and an integer value keyed by Index. They are loaded through the
 * DictionaryTable base, and since CanAddData is not overridden here, no extra work runs on each
 * row.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// STATIC DB : ELIXIR_LIMIT
/// 버프 알약 구매 개수 제한 정보
/// </summary>
public class DefElixirLimit : Table.DictionaryTable<DefElixirLimit.Data>
{
    public DefElixirLimit(IEnumerable<Table.IData> datas)
        : base(datas)
    {
    }

    /// <summary>
    /// Unity serialization fills the private SerializeField fields, and the properties give other
    /// classes read-only access.
    /// </summary>
    [Serializable]
    public class Data : Table.IData
    {
        [SerializeField] private int _index;
        [SerializeField] private ABIL_TYPE _abilType;
        [SerializeField] private int _abilValue;

        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }

        public ABIL_TYPE ABIL_TYPE
        {
            get { return _abilType; }
            private set { _abilType = value; }
        }

        public int ABIL_VALUE
        {
            get { return _abilValue; }
            private set { _abilValue = value; }
        }
    }
}
