using Protocol;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 부활 관련 Table
/// 사망 횟수에 따른 재화, 수치
/// </summary>
public class DefPcRevive : Table.DictionaryTable<DefPcRevive.Data>
{
	/// <summary>
	/// Revive cost rows: the currency type, the amount and an effect ID. Every setter is private,
	/// so only Unity's serializer fills these fields.
	/// </summary>
	public DefPcRevive(IEnumerable<Table.IData> datas) : base(datas) { }

    #region Data Structure

    [Serializable]
	public class Data : Table.IData
	{
		[SerializeField] private int _index;
		public int Index
		{
			get { return _index; }
			private set { _index = value; }
		}

        /// <summary>
        /// money_type : COST_MONEY
        /// </summary>
        [SerializeField] private Protocol.MONEY_TYPE _moneyType;
		public Protocol.MONEY_TYPE Money_Type
		{
			get { return _moneyType; }
			private set { _moneyType = value; }
		}
        /// <summary>
        /// count
        /// </summary>
        [SerializeField] private int _count;
		public int Count
		{
			get { return _count; }
			private set { _count = value; }
		}
        /// <summary>
        /// effect_Id : 연출 ID
        /// </summary>
        [SerializeField] private string _effectId;
		public string Effect_Id
		{
			get { return _effectId; }
			private set { _effectId = value; }
		}
    }

	#endregion
}
