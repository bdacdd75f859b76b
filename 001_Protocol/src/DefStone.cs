/*
 * Builds stone definition tables from data rows and answers level lookups by stone type and index.
 * Each nested table derives from DictionaryTable, and its CanAddData override fills the row's
 * ability dictionary before returning true for every row. Faction_Abil also regroups its rows by
 * stone type and level in its constructor. DefStone holds five of these tables and routes
 * TryFindStoneData and GetMaxLv by STONE_TYPE: MIN goes to Orbiter, STONE_STARSIGN to StarSign and
 * STONE_PVP to PvpEffect. Other types go to Faction_Abil, but only when some Faction row carries
 * that type, and STONE_RIDING always yields nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using Table;
using UnityEngine;

public class DefStone
{
	/// <summary>
	/// Shared serialized columns of StarSign, PvpEffect and Riding rows. Each subclass's Complete
	/// fills _kContAbil from its own columns, and ContAbil then exposes that dictionary.
	/// </summary>
	[Serializable]
	public abstract class BaseData : IStoneCommonData, IData
	{
		[SerializeField]
		private int _index;

		[SerializeField]
		private byte _grade;

		[SerializeField]
		private long _totalexp;

		[SerializeField]
		private MONEY_TYPE _moneyType1;

		[SerializeField]
		private long _moneyValue1;

		[SerializeField]
		private MONEY_TYPE _moneyType2;

		[SerializeField]
		private long _moneyValue2;

		[SerializeField]
		private short _needLv;

		/// <summary>
		/// Subclasses fill this with Add, so a row that lists the same ability type twice makes Add
		/// throw ArgumentException while the table is being loaded.
		/// </summary>
		protected readonly Dictionary<ABIL_TYPE, float> _kContAbil = new Dictionary<ABIL_TYPE, float>(new AbilTypeEqualityComparer());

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

		/// <summary>
		/// Level is the row index narrowed to short, so an index of 5 reads as level 5, while 32768
		/// wraps to -32768.
		/// </summary>
		public short Level => (short)Index;

		public byte Grade
		{
			get
			{
				return _grade;
			}
			private set
			{
				_grade = value;
			}
		}

		public long TotalExp
		{
			get
			{
				return _totalexp;
			}
			private set
			{
				_totalexp = value;
			}
		}

		public MONEY_TYPE Money_Type_1
		{
			get
			{
				return _moneyType1;
			}
			set
			{
				_moneyType1 = value;
			}
		}

		public long MoneyValue_1
		{
			get
			{
				return _moneyValue1;
			}
			set
			{
				_moneyValue1 = value;
			}
		}

		public MONEY_TYPE Money_Type_2
		{
			get
			{
				return _moneyType2;
			}
			set
			{
				_moneyType2 = value;
			}
		}

		public long MoneyValue_2
		{
			get
			{
				return _moneyValue2;
			}
			set
			{
				_moneyValue2 = value;
			}
		}

		public short NeedLv
		{
			get
			{
				return _needLv;
			}
			set
			{
				_needLv = value;
			}
		}

		public IDictionary<ABIL_TYPE, float> ContAbil => _kContAbil;

		/// <summary>
		/// Subclasses override this with the STONE_TYPE that DefStone uses to route lookups to
		/// their table.
		/// </summary>
		public virtual STONE_TYPE StoneType => STONE_TYPE.NONE;
	}

	/// <summary>
	/// Orbiter rows keep their five ability slots in a TableAbils object rather than in separate
	/// fields.
	/// </summary>
	public class Orbiter : DictionaryTable<Orbiter.Data>
	{
		/// <summary>
		/// This class never adds to the inherited _kContAbil, so its abilities are read through
		/// Abils, which comes from TableAbils.
		/// </summary>
		[Serializable]
		public class Data : BaseData, ITableAbils, ITableAbils1, ITableAbils2, ITableAbils3, ITableAbils4, ITableAbils5
		{
			[SerializeField]
			private TableAbils _tableAbils = new TableAbils();

			public ABIL_TYPE Abil_Type_1
			{
				get
				{
					return _tableAbils.Abil_Type_1;
				}
				set
				{
					_tableAbils.Abil_Type_1 = value;
				}
			}

			public float Abil_Value_1
			{
				get
				{
					return _tableAbils.Abil_Value_1;
				}
				set
				{
					_tableAbils.Abil_Value_1 = value;
				}
			}

			public ABIL_TYPE Abil_Type_2
			{
				get
				{
					return _tableAbils.Abil_Type_2;
				}
				set
				{
					_tableAbils.Abil_Type_2 = value;
				}
			}

			public float Abil_Value_2
			{
				get
				{
					return _tableAbils.Abil_Value_2;
				}
				set
				{
					_tableAbils.Abil_Value_2 = value;
				}
			}

			public ABIL_TYPE Abil_Type_3
			{
				get
				{
					return _tableAbils.Abil_Type_3;
				}
				set
				{
					_tableAbils.Abil_Type_3 = value;
				}
			}

			public float Abil_Value_3
			{
				get
				{
					return _tableAbils.Abil_Value_3;
				}
				set
				{
					_tableAbils.Abil_Value_3 = value;
				}
			}

			public ABIL_TYPE Abil_Type_4
			{
				get
				{
					return _tableAbils.Abil_Type_4;
				}
				set
				{
					_tableAbils.Abil_Type_4 = value;
				}
			}

			public float Abil_Value_4
			{
				get
				{
					return _tableAbils.Abil_Value_4;
				}
				set
				{
					_tableAbils.Abil_Value_4 = value;
				}
			}

			public ABIL_TYPE Abil_Type_5
			{
				get
				{
					return _tableAbils.Abil_Type_5;
				}
				set
				{
					_tableAbils.Abil_Type_5 = value;
				}
			}

			public float Abil_Value_5
			{
				get
				{
					return _tableAbils.Abil_Value_5;
				}
				set
				{
					_tableAbils.Abil_Value_5 = value;
				}
			}

			public IDictionary<ABIL_TYPE, float> Abils => _tableAbils.Abils;

			/// <summary>
			/// MIN is the value that DefStone.TryFindStoneData and GetMaxLv map to this table.
			/// </summary>
			public override STONE_TYPE StoneType => STONE_TYPE.MIN;

			public void OnCompleteAbils()
			{
				_tableAbils.OnCompleteAbils();
			}
		}

		public Orbiter(IEnumerable<IData> datas)
			: base(datas)
		{
		}

		/// <summary>
		/// Settles each row's TableAbils through OnCompleteAbils before the row is accepted. It
		/// never rejects a row.
		/// </summary>
		protected override bool CanAddData(Data data)
		{
			data.OnCompleteAbils();
			return true;
		}
	}

	public class StarSign : DictionaryTable<StarSign.Data>
	{
		[Serializable]
		public class Data : BaseData
		{
			[SerializeField]
			private ABIL_TYPE _abilType1;

			[SerializeField]
			private float _aAbilValue1;

			[SerializeField]
			private ABIL_TYPE _abilType2;

			[SerializeField]
			private float _aAbilValue2;

			[SerializeField]
			private ABIL_TYPE _abilType3;

			[SerializeField]
			private float _aAbilValue3;

			[SerializeField]
			private ABIL_TYPE _abilType4;

			[SerializeField]
			private float _aAbilValue4;

			/// <summary>
			/// PosX and PosY are stored per row and only the serializer sets them. Nothing in this
			/// class reads them.
			/// </summary>
			[SerializeField]
			private float _posX;

			[SerializeField]
			private float _posY;

			public ABIL_TYPE Abil_Type_1
			{
				get
				{
					return _abilType1;
				}
				private set
				{
					_abilType1 = value;
				}
			}

			public float Abil_Value_1
			{
				get
				{
					return _aAbilValue1;
				}
				private set
				{
					_aAbilValue1 = value;
				}
			}

			public ABIL_TYPE Abil_Type_2
			{
				get
				{
					return _abilType2;
				}
				private set
				{
					_abilType2 = value;
				}
			}

			public float Abil_Value_2
			{
				get
				{
					return _aAbilValue2;
				}
				private set
				{
					_aAbilValue2 = value;
				}
			}

			public ABIL_TYPE Abil_Type_3
			{
				get
				{
					return _abilType3;
				}
				private set
				{
					_abilType3 = value;
				}
			}

			public float Abil_Value_3
			{
				get
				{
					return _aAbilValue3;
				}
				private set
				{
					_aAbilValue3 = value;
				}
			}

			public ABIL_TYPE Abil_Type_4
			{
				get
				{
					return _abilType4;
				}
				private set
				{
					_abilType4 = value;
				}
			}

			public float Abil_Value_4
			{
				get
				{
					return _aAbilValue4;
				}
				private set
				{
					_aAbilValue4 = value;
				}
			}

			public float PosX
			{
				get
				{
					return _posX;
				}
				private set
				{
					_posX = value;
				}
			}

			public float PosY
			{
				get
				{
					return _posY;
				}
				private set
				{
					_posY = value;
				}
			}

			public override STONE_TYPE StoneType => STONE_TYPE.STONE_STARSIGN;

			/// <summary>
			/// Slots whose type is the enum's zero value are skipped as empty. For example, types
			/// (A, 0, B, 0) give two entries, A with _aAbilValue1 and B with _aAbilValue3. Running
			/// this twice on the same row throws, because each key already exists.
			/// </summary>
			internal void Complete()
			{
				if (Abil_Type_1 != 0)
				{
					_kContAbil.Add(Abil_Type_1, _aAbilValue1);
				}
				if (Abil_Type_2 != 0)
				{
					_kContAbil.Add(Abil_Type_2, _aAbilValue2);
				}
				if (Abil_Type_3 != 0)
				{
					_kContAbil.Add(Abil_Type_3, _aAbilValue3);
				}
				if (Abil_Type_4 != 0)
				{
					_kContAbil.Add(Abil_Type_4, _aAbilValue4);
				}
			}
		}

		public StarSign(IEnumerable<IData> datas)
			: base(datas)
		{
		}

		/// <summary>
		/// Each row's ability dictionary is filled here, so ContAbil is populated as soon as the
		/// table is built.
		/// </summary>
		protected override bool CanAddData(Data data)
		{
			data.Complete();
			return true;
		}
	}

	public class PvpEffect : DictionaryTable<PvpEffect.Data>
	{
		[Serializable]
		public class Data : BaseData
		{
			[SerializeField]
			private string _nameId;

			[SerializeField]
			private float _MAX_HP_RATE;

			[SerializeField]
			private float _ATK_PHY_RATE;

			[SerializeField]
			private float _ATK_MAG_RATE;

			[SerializeField]
			private float _DEF_PHY_RATE;

			[SerializeField]
			private float _DEF_MAG_RATE;

			public string NameID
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

			public float MAX_HP_RATE
			{
				get
				{
					return _MAX_HP_RATE;
				}
				private set
				{
					_MAX_HP_RATE = value;
				}
			}

			public float ATK_PHY_RATE
			{
				get
				{
					return _ATK_PHY_RATE;
				}
				private set
				{
					_ATK_PHY_RATE = value;
				}
			}

			public float ATK_MAG_RATE
			{
				get
				{
					return _ATK_MAG_RATE;
				}
				private set
				{
					_ATK_MAG_RATE = value;
				}
			}

			public float DEF_PHY_RATE
			{
				get
				{
					return _DEF_PHY_RATE;
				}
				private set
				{
					_DEF_PHY_RATE = value;
				}
			}

			public float DEF_MAG_RATE
			{
				get
				{
					return _DEF_MAG_RATE;
				}
				private set
				{
					_DEF_MAG_RATE = value;
				}
			}

			public override STONE_TYPE StoneType => STONE_TYPE.STONE_PVP;

			/// <summary>
			/// Unlike the other Complete methods, this adds all five rate abilities even when a
			/// value is zero. ContAbil therefore always holds these five keys, for example
			/// MAX_HP_RATE mapped to 0 when that column is empty.
			/// </summary>
			internal void Complete()
			{
				_kContAbil.Add(ABIL_TYPE.MAX_HP_RATE, _MAX_HP_RATE);
				_kContAbil.Add(ABIL_TYPE.ATK_PHY_RATE, _ATK_PHY_RATE);
				_kContAbil.Add(ABIL_TYPE.ATK_MAG_RATE, _ATK_MAG_RATE);
				_kContAbil.Add(ABIL_TYPE.DEF_PHY_RATE, _DEF_PHY_RATE);
				_kContAbil.Add(ABIL_TYPE.DEF_MAG_RATE, _DEF_MAG_RATE);
			}
		}

		public PvpEffect(IEnumerable<IData> datas)
			: base(datas)
		{
		}

		/// <summary>
		/// Fills the five rate entries for each row and returns true.
		/// </summary>
		protected override bool CanAddData(Data data)
		{
			data.Complete();
			return true;
		}
	}

	public class Faction : DictionaryTable<Faction.Data>
	{
		[Serializable]
		public class Data : IData
		{
			[SerializeField]
			private int _index;

			[SerializeField]
			private string _nameId;

			[SerializeField]
			private string _explainId;

			[SerializeField]
			private int _portrait;

			[SerializeField]
			private int _activatedPortrait;

			[SerializeField]
			private int _deactivatedPortrait;

			[SerializeField]
			private STONE_TYPE _stone_Type;

			[SerializeField]
			private DefItem.Consume.CONSUME_CATEGORY _favorite_Consume_Category_01;

			[SerializeField]
			private int _classNo;

			[SerializeField]
			private float _scale;

			[SerializeField]
			private int _visitEnterCountIDX;

			[SerializeField]
			private int _giftEnterCountIDX;

			[SerializeField]
			private DefItem.Consume.CONSUME_CATEGORY _favorite_Consume_Category_02;

			[SerializeField]
			private DefItem.Consume.CONSUME_CATEGORY _favorite_Consume_Category_03;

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

			public string NameID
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

			public string ExplainID
			{
				get
				{
					return _explainId;
				}
				private set
				{
					_explainId = value;
				}
			}

			public int Portrait
			{
				get
				{
					return _portrait;
				}
				private set
				{
					_portrait = value;
				}
			}

			public int Activated_Portrait
			{
				get
				{
					return _activatedPortrait;
				}
				private set
				{
					_activatedPortrait = value;
				}
			}

			public int Deactivated_Portrait
			{
				get
				{
					return _deactivatedPortrait;
				}
				private set
				{
					_deactivatedPortrait = value;
				}
			}

			public STONE_TYPE StoneType
			{
				get
				{
					return _stone_Type;
				}
				private set
				{
					_stone_Type = value;
				}
			}

			public int ClassNo
			{
				get
				{
					return _classNo;
				}
				private set
				{
					_classNo = value;
				}
			}

			public float Scale
			{
				get
				{
					return _scale;
				}
				private set
				{
					_scale = value;
				}
			}

			public int Visit_EnterCountIDX
			{
				get
				{
					return _visitEnterCountIDX;
				}
				private set
				{
					_visitEnterCountIDX = value;
				}
			}

			public int Gift_EnterCountIDX
			{
				get
				{
					return _giftEnterCountIDX;
				}
				private set
				{
					_giftEnterCountIDX = value;
				}
			}

			public DefItem.Consume.CONSUME_CATEGORY Favorite_CONSUME_CATEGORY_01
			{
				get
				{
					return _favorite_Consume_Category_01;
				}
				private set
				{
					_favorite_Consume_Category_01 = value;
				}
			}

			public DefItem.Consume.CONSUME_CATEGORY Favorite_CONSUME_CATEGORY_02
			{
				get
				{
					return _favorite_Consume_Category_02;
				}
				private set
				{
					_favorite_Consume_Category_02 = value;
				}
			}

			public DefItem.Consume.CONSUME_CATEGORY Favorite_CONSUME_CATEGORY_03
			{
				get
				{
					return _favorite_Consume_Category_03;
				}
				private set
				{
					_favorite_Consume_Category_03 = value;
				}
			}

			/// <summary>
			/// Returns true when eCC equals any of the three favorite slots, so favorites (X, Y, Y)
			/// match either X or Y. If an unset slot holds the enum's default value, passing that
			/// default also matches.
			/// </summary>
			public bool IsCorrectConsumeCategory(DefItem.Consume.CONSUME_CATEGORY eCC)
			{
				if (Favorite_CONSUME_CATEGORY_01 == eCC || Favorite_CONSUME_CATEGORY_02 == eCC || Favorite_CONSUME_CATEGORY_03 == eCC)
				{
					return true;
				}
				return false;
			}
		}

		public Faction(IEnumerable<IData> datas)
			: base(datas)
		{
		}

		/// <summary>
		/// Scans Values linearly and takes the first row whose StoneType matches. If several rows
		/// share a type, only the first in enumeration order is found. When none match, it returns
		/// false and data is null.
		/// </summary>
		public bool TryFindData(STONE_TYPE stoneType, out Data data)
		{
			data = base.Values.FirstOrDefault((Data d) => d.StoneType == stoneType);
			return data != null;
		}
	}

	public class Faction_Abil : DictionaryTable<Faction_Abil.Data>
	{
		[Serializable]
		public class Data : IStoneCommonData, IData
		{
			[SerializeField]
			private int _index;

			[SerializeField]
			private int _level;

			[SerializeField]
			private long _totalExp;

			[SerializeField]
			private byte _grade;

			[SerializeField]
			private int _goalValue;

			[SerializeField]
			private MONEY_TYPE _moneyType1;

			[SerializeField]
			private long _moneyValue1;

			[SerializeField]
			private MONEY_TYPE _moneyType2;

			[SerializeField]
			private long _moneyValue2;

			[SerializeField]
			private short _needLv;

			[SerializeField]
			private STONE_TYPE _stone_Type;

			[SerializeField]
			private TableAbils _tableAbils = new TableAbils();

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

			/// <summary>
			/// The stored int is narrowed to short, and this short is the key used in the per-type
			/// level index.
			/// </summary>
			public short Level
			{
				get
				{
					return (short)_level;
				}
				private set
				{
					_level = value;
				}
			}

			public long TotalExp
			{
				get
				{
					return _totalExp;
				}
				private set
				{
					_totalExp = value;
				}
			}

			public byte Grade
			{
				get
				{
					return _grade;
				}
				private set
				{
					_grade = value;
				}
			}

			public int GoalValue
			{
				get
				{
					return _goalValue;
				}
				private set
				{
					_goalValue = value;
				}
			}

			public MONEY_TYPE Money_Type_1
			{
				get
				{
					return _moneyType1;
				}
				set
				{
					_moneyType1 = value;
				}
			}

			public long MoneyValue_1
			{
				get
				{
					return _moneyValue1;
				}
				set
				{
					_moneyValue1 = value;
				}
			}

			public MONEY_TYPE Money_Type_2
			{
				get
				{
					return _moneyType2;
				}
				set
				{
					_moneyType2 = value;
				}
			}

			public long MoneyValue_2
			{
				get
				{
					return _moneyValue2;
				}
				set
				{
					_moneyValue2 = value;
				}
			}

			public short NeedLv
			{
				get
				{
					return _needLv;
				}
				private set
				{
					_needLv = value;
				}
			}

			public STONE_TYPE StoneType
			{
				get
				{
					return _stone_Type;
				}
				private set
				{
					_stone_Type = value;
				}
			}

			public ABIL_TYPE Abil_Type_1
			{
				get
				{
					return _tableAbils.Abil_Type_1;
				}
				set
				{
					_tableAbils.Abil_Type_1 = value;
				}
			}

			public float Abil_Value_1
			{
				get
				{
					return _tableAbils.Abil_Value_1;
				}
				set
				{
					_tableAbils.Abil_Value_1 = value;
				}
			}

			public ABIL_TYPE Abil_Type_2
			{
				get
				{
					return _tableAbils.Abil_Type_2;
				}
				set
				{
					_tableAbils.Abil_Type_2 = value;
				}
			}

			public float Abil_Value_2
			{
				get
				{
					return _tableAbils.Abil_Value_2;
				}
				set
				{
					_tableAbils.Abil_Value_2 = value;
				}
			}

			public ABIL_TYPE Abil_Type_3
			{
				get
				{
					return _tableAbils.Abil_Type_3;
				}
				set
				{
					_tableAbils.Abil_Type_3 = value;
				}
			}

			public float Abil_Value_3
			{
				get
				{
					return _tableAbils.Abil_Value_3;
				}
				set
				{
					_tableAbils.Abil_Value_3 = value;
				}
			}

			public ABIL_TYPE Abil_Type_4
			{
				get
				{
					return _tableAbils.Abil_Type_4;
				}
				set
				{
					_tableAbils.Abil_Type_4 = value;
				}
			}

			public float Abil_Value_4
			{
				get
				{
					return _tableAbils.Abil_Value_4;
				}
				set
				{
					_tableAbils.Abil_Value_4 = value;
				}
			}

			public ABIL_TYPE Abil_Type_5
			{
				get
				{
					return _tableAbils.Abil_Type_5;
				}
				set
				{
					_tableAbils.Abil_Type_5 = value;
				}
			}

			public float Abil_Value_5
			{
				get
				{
					return _tableAbils.Abil_Value_5;
				}
				set
				{
					_tableAbils.Abil_Value_5 = value;
				}
			}

			public ABIL_TYPE Abil_Type_6
			{
				get
				{
					return _tableAbils.Abil_Type_6;
				}
				set
				{
					_tableAbils.Abil_Type_6 = value;
				}
			}

			public float Abil_Value_6
			{
				get
				{
					return _tableAbils.Abil_Value_6;
				}
				set
				{
					_tableAbils.Abil_Value_6 = value;
				}
			}

			/// <summary>
			/// ContAbil reads from TableAbils, which OnCompleteAbils settles in CanAddData while
			/// the table is built.
			/// </summary>
			public IDictionary<ABIL_TYPE, float> ContAbil => _tableAbils.Abils;

			public void OnCompleteAbils()
			{
				_tableAbils.OnCompleteAbils();
			}
		}

		/// <summary>
		/// Second index over the same rows, keyed first by stone type and then by level. It is
		/// filled once in the constructor.
		/// </summary>
		private Dictionary<STONE_TYPE, Dictionary<short, IStoneCommonData>> _kContFationAbil = new Dictionary<STONE_TYPE, Dictionary<short, IStoneCommonData>>();

		public Faction_Abil(IEnumerable<IData> datas)
			: base(datas)
		{
			// The base constructor has already run, so base.Values holds every row by the time the
			// buckets below are built.
			_kContFationAbil.Clear();
			// A bucket is created for each stone type from MIN up to, but not including, the byte
			// value 22. Types outside that range have no bucket.
			for (STONE_TYPE stoneType = STONE_TYPE.MIN; (byte)stoneType < 22; stoneType++)
			{
				_kContFationAbil.Add(stoneType, new Dictionary<short, IStoneCommonData>());
			}
			// Null rows are skipped. Two rows with the same stone type and level make Add throw
			// ArgumentException, which aborts construction.
			foreach (Data item in from d in base.Values
				where d != null
				select d)
			{
				// A row whose type has no bucket stays in the base table but cannot be found
				// through TryGetValue or GetMaxLv.
				if (_kContFationAbil.TryGetValue(item.StoneType, out var value))
				{
					value.Add(item.Level, item);
				}
			}
		}

		protected override bool CanAddData(Data data)
		{
			data.OnCompleteAbils();
			return true;
		}

		/// <summary>
		/// Returns false with pkDefData null when the type has no bucket. Otherwise it returns
		/// whatever the level lookup gives, and a missing level leaves pkDefData null.
		/// </summary>
		public bool TryGetValue(STONE_TYPE eStoneType, short iLevel, out IStoneCommonData pkDefData)
		{
			pkDefData = null;
			if (!_kContFationAbil.TryGetValue(eStoneType, out var value))
			{
				return false;
			}
			return value.TryGetValue(iLevel, out pkDefData);
		}

		/// <summary>
		/// The maximum level is the number of rows for the type, not the largest level value.
		/// Levels 1, 2, 3 give 3, and levels 1, 2, 5 also give 3. A type without a bucket gives 0.
		/// </summary>
		public short GetMaxLv(STONE_TYPE eStoneType)
		{
			if (!_kContFationAbil.TryGetValue(eStoneType, out var value))
			{
				return 0;
			}
			return (short)value.Count;
		}
	}

	public class Riding : DictionaryTable<Riding.Data>
	{
		[Serializable]
		public class Data : BaseData
		{
			[SerializeField]
			private string _nameId;

			[SerializeField]
			private int _reqItemId1;

			[SerializeField]
			private int _reqItemCount1;

			[SerializeField]
			private float _upgradeRate;

			[SerializeField]
			private ABIL_TYPE _abilType1;

			[SerializeField]
			private int _abilValue1;

			[SerializeField]
			private ABIL_TYPE _abilType2;

			[SerializeField]
			private int _abilValue2;

			[SerializeField]
			private ABIL_TYPE _abilType3;

			[SerializeField]
			private int _abilValue3;

			[SerializeField]
			private ABIL_TYPE _abilType4;

			[SerializeField]
			private int _abilValue4;

			public string NameID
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

			public int REQ_ITEM_ID_1
			{
				get
				{
					return _reqItemId1;
				}
				private set
				{
					_reqItemId1 = value;
				}
			}

			public int REQ_ITEM_COUNT_1
			{
				get
				{
					return _reqItemCount1;
				}
				private set
				{
					_reqItemCount1 = value;
				}
			}

			public float UPGRADE_RATE
			{
				get
				{
					return _upgradeRate;
				}
				private set
				{
					_upgradeRate = value;
				}
			}

			public ABIL_TYPE ABIL_TYPE_1
			{
				get
				{
					return _abilType1;
				}
				private set
				{
					_abilType1 = value;
				}
			}

			public int ABIL_VALUE_1
			{
				get
				{
					return _abilValue1;
				}
				private set
				{
					_abilValue1 = value;
				}
			}

			public ABIL_TYPE ABIL_TYPE_2
			{
				get
				{
					return _abilType2;
				}
				private set
				{
					_abilType2 = value;
				}
			}

			public int ABIL_VALUE_2
			{
				get
				{
					return _abilValue2;
				}
				private set
				{
					_abilValue2 = value;
				}
			}

			public ABIL_TYPE ABIL_TYPE_3
			{
				get
				{
					return _abilType3;
				}
				private set
				{
					_abilType3 = value;
				}
			}

			public int ABIL_VALUE_3
			{
				get
				{
					return _abilValue3;
				}
				private set
				{
					_abilValue3 = value;
				}
			}

			public ABIL_TYPE ABIL_TYPE_4
			{
				get
				{
					return _abilType4;
				}
				private set
				{
					_abilType4 = value;
				}
			}

			public int ABIL_VALUE_4
			{
				get
				{
					return _abilValue4;
				}
				private set
				{
					_abilValue4 = value;
				}
			}

			public override STONE_TYPE StoneType => STONE_TYPE.STONE_RIDING;

			/// <summary>
			/// Copies each pair whose type is not the zero value. For example, ABIL_VALUE_2 of 15
			/// becomes 15f. Calling this twice on a row throws on the repeated keys.
			/// </summary>
			internal void Complete()
			{
				if (ABIL_TYPE_1 != 0)
				{
					_kContAbil.Add(ABIL_TYPE_1, ABIL_VALUE_1);
				}
				if (ABIL_TYPE_2 != 0)
				{
					_kContAbil.Add(ABIL_TYPE_2, ABIL_VALUE_2);
				}
				if (ABIL_TYPE_3 != 0)
				{
					_kContAbil.Add(ABIL_TYPE_3, ABIL_VALUE_3);
				}
				if (ABIL_TYPE_4 != 0)
				{
					_kContAbil.Add(ABIL_TYPE_4, ABIL_VALUE_4);
				}
			}
		}

		public Riding(IEnumerable<IData> datas)
			: base(datas)
		{
		}

		/// <summary>
		/// Fills the row's abilities and returns true. DefStone holds no Riding table, so its
		/// lookups never reach these rows.
		/// </summary>
		protected override bool CanAddData(Data data)
		{
			data.Complete();
			return true;
		}
	}

	private readonly StarSign _starSign;

	private readonly Orbiter _orbiter;

	private readonly PvpEffect _pvpEffect;

	private readonly Faction _faction;

	private readonly Faction_Abil _factionAbil;

	/// <summary>
	/// One NullStoneData instance is shared through the static NullStoneData property.
	/// </summary>
	private static readonly NullStoneData _nullData = new NullStoneData();

	public static NullStoneData NullStoneData => _nullData;

	/// <summary>
	/// The tables are stored as given without null checks, so a null table fails only when a lookup
	/// is first routed to it.
	/// </summary>
	public DefStone(StarSign starSign, Orbiter orbiter, PvpEffect pvpEffect, Faction faction, Faction_Abil factionAbil)
	{
		_starSign = starSign;
		_orbiter = orbiter;
		_pvpEffect = pvpEffect;
		_faction = faction;
		_factionAbil = factionAbil;
	}

	/// <summary>
	/// Returns false and leaves pkDefStone null when nothing matches. The default branch covers
	/// every type not listed, and C# switch sections do not depend on the order they are written
	/// in, so STONE_RIDING still lands in its own empty case.
	/// </summary>
	public bool TryFindStoneData(STONE_TYPE type, int index, out IStoneCommonData pkDefStone)
	{
		pkDefStone = null;
		switch (type)
		{
		case STONE_TYPE.MIN:
			if (_orbiter.TryGetValue(index, out var value))
			{
				pkDefStone = value;
				return true;
			}
			break;
		case STONE_TYPE.STONE_STARSIGN:
			if (_starSign.TryGetValue(index, out var value2))
			{
				pkDefStone = value2;
				return true;
			}
			break;
		case STONE_TYPE.STONE_PVP:
			if (_pvpEffect.TryGetValue(index, out var value3))
			{
				pkDefStone = value3;
				return true;
			}
			break;
		default:
			// A Faction row declaring this stone type must exist before the level table is
			// consulted. A type that has Faction_Abil rows but no Faction row returns false.
			if (_faction.TryFindData(type, out var _))
			{
				// Here index is treated as a level and narrowed to short, so 40000 wraps to a
				// negative key and misses.
				return _factionAbil.TryGetValue(type, (short)index, out pkDefStone);
			}
			break;
		case STONE_TYPE.STONE_RIDING:
			break;
		}
		return false;
	}

	/// <summary>
	/// Returns the row stored under index, or null when the key is absent, instead of using an out
	/// parameter.
	/// </summary>
	private TData FindData<TData>(int index, Dictionary<int, TData> dic) where TData : class, IData
	{
		if (dic.TryGetValue(index, out var value))
		{
			return value;
		}
		return null;
	}

	/// <summary>
	/// For single-table types the maximum level is the table's row count narrowed to short. Faction
	/// types defer to Faction_Abil. STONE_RIDING and unmatched types return 0.
	/// </summary>
	public short GetMaxLv(STONE_TYPE type)
	{
		switch (type)
		{
		case STONE_TYPE.MIN:
			return (short)_orbiter.Count;
		case STONE_TYPE.STONE_STARSIGN:
			return (short)_starSign.Count;
		case STONE_TYPE.STONE_PVP:
			return (short)_pvpEffect.Count;
		default:
			if (_faction.TryFindData(type, out var _))
			{
				return _factionAbil.GetMaxLv(type);
			}
			break;
		case STONE_TYPE.STONE_RIDING:
			break;
		}
		return 0;
	}

	/// <summary>
	/// The limit is reached once nCurrLv is at least the maximum level. With three Orbiter rows,
	/// level 3 is the limit and level 2 is not. When the maximum is 0, for STONE_RIDING or unknown
	/// types, every non-negative level counts as the limit.
	/// </summary>
	public bool IsLimitLv(STONE_TYPE type, short nCurrLv)
	{
		if (nCurrLv >= GetMaxLv(type))
		{
			return true;
		}
		return false;
	}
}
