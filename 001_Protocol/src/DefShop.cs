/*
 * Gathers the per-type shop tables behind one object: the constructor registers seven of them
 * under their SHOP_TYPE and also flattens the activated rows of all seven into one lookup by row
 * Index. Callers either fetch a single row by Index through TryGetShopValue or enumerate one
 * type's rows through GetShopDatas. Every shop row shares the BaseData fields, and each nested
 * table class derives its own Data from it. Sanctum is a separate table, not registered here, that
 * turns its rows into weighted bags keyed by category.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using Table;
using UnityEngine;

public class DefShop
{
    public DefShop(Fairy fairy, Honor honor, Normal normal, Point point, DefShop.Gacha gacha, Exchange exchange, Quest quest)
    {
        SetTable(SHOP_TYPE.FAIRY, fairy);
        SetTable(SHOP_TYPE.HONOR, honor);
        SetTable(SHOP_TYPE.NORMAL, normal);
        SetTable(SHOP_TYPE.POINT, point);
        SetTable(SHOP_TYPE.GACHA, gacha);
        SetTable(SHOP_TYPE.EXCHANGE, exchange);
        SetTable(SHOP_TYPE.QUEST, quest);

        // Rows are taken in the order fairy, honor, normal, point, gacha, exchange, quest, keeping
        // only those with IsActivate true; ToDictionary throws ArgumentException if two kept rows
        // share an Index, so Index values must be unique across all seven shop types.
        _allShopDataDic = fairy.Values
                          .Cast<BaseData>()
                          .Where(d => d.IsActivate)
                          .Concat(honor.Values.Cast<BaseData>().Where(d => d.IsActivate))
                          .Concat(normal.Values.Cast<BaseData>().Where(d => d.IsActivate))
                          .Concat(point.Values.Cast<BaseData>().Where(d => d.IsActivate))
                          .Concat(gacha.Values.Cast<BaseData>().Where(d => d.IsActivate))
                          .Concat(exchange.Values.Cast<BaseData>().Where(d => d.IsActivate))
                          .Concat(quest.Values.Cast<BaseData>().Where(d => d.IsActivate))
                          .ToDictionary(e => e.Index, e => e);
    }

    #region Method

    /// <summary>
    /// Finds only activated rows from the seven constructor tables; Sanctum rows and inactive rows
    /// give false.
    /// </summary>
    public bool TryGetShopValue(int iShopIndex, out BaseData kBaseData) {
        return _allShopDataDic.TryGetValue(iShopIndex, out kBaseData);
    }

    private void SetTable(SHOP_TYPE type, ITable origin)
    {
        // Dictionary.Add throws on a second table for the same SHOP_TYPE, as judged by the
        // dictionary's comparer.
        _tables.Add(type, origin);
    }

    /// <summary>
    /// Walks every registered table as a plain IEnumerable and adds each item that casts to TData
    /// and whose IsActivate is true; if an Index is already in dic the later item is skipped, so
    /// the first table enumerated wins.
    /// </summary>
    private static void MergeData<TData>(IDictionary<int, TData> dic, Dictionary<SHOP_TYPE, ITable> tables) where TData : class, IData
    {
        foreach (var tableDic in tables)
        {
            foreach (var value in (System.Collections.IEnumerable)tableDic.Value)
            {
                TData origin = value as TData;
                if (origin == null)
                    continue;

                if (dic.ContainsKey(origin.Index))
                    continue;

                var shopData = origin as BaseData;
                if (shopData.IsActivate == false)
                    continue;

                dic.Add(origin.Index, origin);
            }
        }
    }

    public IEnumerable<T> GetShopDatas<T>(SHOP_TYPE type) where T : BaseData
    {
        ITable table;
        // The returned sequence comes from the table's GetValues<T>; a type never passed to the
        // constructor yields an empty sequence rather than null.
        if (_tables.TryGetValue(type, out table))
            return table.GetValues<T>();

        return Enumerable.Empty<T>();
    }

    #endregion

    #region Data

    [Serializable]
    public abstract class BaseData : IData,IShopData
    {
        #region Field

        [SerializeField]
        private int _index;
        [SerializeField]
        private string _nameID;
        [SerializeField]
        private string _explainID;
        [SerializeField]
        private int _portrait;
        [SerializeField]
        private SHOP_CATEGORY _category;
        [SerializeField]
        private int _goodsItemNo;
        [SerializeField]
        private int _goodsItemCount;
        [SerializeField]
        private MONEY_TYPE _ExchangeMoneyType;       //교한팔려는 아이템의 MONEY_TYPE
        [SerializeField]
        private Int64 _ExchangeMoneyValue;    //교한팔려는 아이템의 금액
        [SerializeField]
        private MONEY_TYPE _payMoneyType;
        [SerializeField]
        private int _originalPrice;
        [SerializeField]
        private int _actualPrice;
        [SerializeField]
        private int _payItemNo;
        [SerializeField]
        private int _originalItemCount;
        [SerializeField]
        private int _actualItemCount;
        [SerializeField]
        private SHOP_CONDITION _conditionType;
        [SerializeField]
        private int _conditionValue;
        [SerializeField]
        private SHOP_SALE_TAG _saleTag;
        [SerializeField]
        private bool _isActivate;

        #endregion

        #region Properties

        public int Index
        {
            get { return _index; }
            private set { _index = value; }
        }

        public string NameID
        {
            get { return _nameID; }
            private set { _nameID = value; }
        }

        public string ExplainID
        {
            get { return _explainID; }
            private set { _explainID = value; }
        }

        public int Portrait
        {
            get { return _portrait; }
            private set { _portrait = value; }
        }

        public SHOP_CATEGORY Category
        {
            get { return _category; }
            private set { _category = value; }
        }

        public int GoodsItemNo
        {
            get { return _goodsItemNo; }
            private set { _goodsItemNo = value; }
        }

        public int GoodsItemCount
        {
            get { return _goodsItemCount; }
            private set { _goodsItemCount = value; }
        }

        public MONEY_TYPE ExchangeMoneyType
        {
            get { return _ExchangeMoneyType; }
            private set { _ExchangeMoneyType = value; }
        }

        public Int64 ExchangeMoneyValue
        {
            get { return _ExchangeMoneyValue; }
            private set { _ExchangeMoneyValue = value; }
        }

        public MONEY_TYPE PayMoneyType
        {
            get { return _payMoneyType; }
            private set { _payMoneyType = value; }
        }

        public int OriginalPrice
        {
            get { return _originalPrice; }
            private set { _originalPrice = value; }
        }

        public int ActualPrice
        {
            get { return _actualPrice; }
            private set { _actualPrice = value; }
        }

        public int PayItemNo
        {
            get { return _payItemNo; }
            private set { _payItemNo = value; }
        }

        public int OriginalItemCount
        {
            get { return _originalItemCount; }
            private set { _originalItemCount = value; }
        }

        public int ActualItemCount
        {
            get { return _actualItemCount; }
            private set { _actualItemCount = value; }
        }

        public SHOP_CONDITION ConditionType
        {
            get { return _conditionType; }
            private set { _conditionType = value; }
        }

        public int ConditionValue
        {
            get { return _conditionValue; }
            private set { _conditionValue = value; }
        }

        public SHOP_SALE_TAG SaleTag
        {
            get { return _saleTag; }
            private set { _saleTag = value; }
        }

        public bool IsActivate
        {
            get { return _isActivate; }
            private set { _isActivate = value; }
        }

        #endregion

        /// <summary>
        /// Falls back to OriginalPrice only when ActualPrice is exactly 0: ActualPrice 80 with
        /// OriginalPrice 100 gives 80, while ActualPrice 0 gives 100. Any other ActualPrice,
        /// including a negative one, is returned as is.
        /// </summary>
        public int GetFinalPrice()
        {
            if (this.ActualPrice != 0)
                return this.ActualPrice;
            return this.OriginalPrice;
        }
    }

    public class Exchange : DictionaryTable<Exchange.Data>
    {
        public Exchange(IEnumerable<IData> datas)
            : base(datas)
        {
        }

        /// <summary>
        /// Exchange, Fairy, Gacha, Honor, Normal and Point all answer with the row's IsActivate
        /// flag here; Quest and Sanctum declare no such override.
        /// </summary>
        protected override bool CanAddData(Data data)
        {
            return data.IsActivate;
        }

        [Serializable]
        public class Data : BaseData
        {
        }
    }

    public class Fairy : DictionaryTable<Fairy.Data>
    {
        public Fairy(IEnumerable<IData> datas)
            : base(datas)
        {
        }

        protected override bool CanAddData(Data data)
        {
            return data.IsActivate;
        }

        [Serializable]
        public class Data : BaseData
        {
        }
    }

    public class Gacha : DictionaryTable<Gacha.Data>
    {
        public Gacha(IEnumerable<IData> datas)
            : base(datas)
        {
        }

        protected override bool CanAddData(Data data)
        {
            return data.IsActivate;
        }

        [Serializable]
        public class Data : BaseData
        {
        }
    }

    public class Honor : DictionaryTable<Honor.Data>
    {
        public Honor(IEnumerable<IData> datas)
            : base(datas)
        {
        }

        protected override bool CanAddData(Data data)
        {
            return data.IsActivate;
        }

        [Serializable]
        public class Data : BaseData
        {
        }
    }

    public class Normal : DictionaryTable<Normal.Data>
    {
        public Normal(IEnumerable<IData> datas)
            : base(datas)
        {
        }

        protected override bool CanAddData(Data data)
        {
            return data.IsActivate;
        }

        [Serializable]
        public class Data : BaseData
        {
        }
    }

    public class Point : DictionaryTable<Point.Data>
    {
        public Point(IEnumerable<IData> datas)
            : base(datas)
        {
        }

        protected override bool CanAddData(Data data)
        {
            return data.IsActivate;
        }

        [Serializable]
        public class Data : BaseData
        {
        }
    }

    public class Quest : DictionaryTable<Quest.Data>
    {
        /// <summary>
        /// With no CanAddData override, inactive Quest rows are kept out of the Index lookup only
        /// by the IsActivate filter in the DefShop constructor.
        /// </summary>
        public Quest(IEnumerable<IData> datas)
            : base(datas)
        {
        }

        [Serializable]
        public class Data : BaseData
        {
        }
    }

    public class Sanctum : DictionaryTable<Sanctum.Data>
    {
        public Sanctum(IEnumerable<IData> datas) : base(datas)
        {
            // The bags come from the field initializer, which runs before the base constructor, so
            // they already exist here; clearing leaves both empty before filling.
            foreach (var kCurBag in this._kContDiceBag)
            {
                kCurBag.Value.Clear();
            }

            foreach (var kCurData in Values)
            {
                // Only rows whose Category is ITEM_TABLE_1 or ITEM_TABLE_2 reach a bag; rows of
                // any other category are skipped silently.
                if (this._kContDiceBag.ContainsKey(kCurData.Category))
                {
                    // Each row becomes one entry whose Id is the row Index and whose Rate is its
                    // ConditionValue, with Count 1 and group 0. Example: ITEM_TABLE_1 rows with
                    // Index 5, ConditionValue 30 and Index 6, ConditionValue 70 make a two-entry
                    // bag with rates 30 and 70, in Values enumeration order.
                    this._kContDiceBag[kCurData.Category].Add(new DefItem.ItemBagElement.CustomData()
                    {
                        ElementGroup = 0,
                        Id = kCurData.Index,
                        Rate = kCurData.ConditionValue,
                        Count = 1
                    });
                }
            }
        }

        /// <summary>
        /// Hands back the table's own list, not a copy, so a caller that changes it changes the bag
        /// for every later caller; categories other than the two built here give false and null.
        /// </summary>
        public bool TryGetShopDiceBag(SHOP_CATEGORY eShopCatetory, out List<DefItem.ItemBagElement.CustomData> kOutContBag)
        {
            return _kContDiceBag.TryGetValue(eShopCatetory, out kOutContBag);
        }

        [Serializable]
        public class Data : BaseData
        {
        }

        /// <summary>
        /// Keyed by the only two categories that get bags; the constructor adds no keys, so this
        /// set of categories is fixed.
        /// </summary>
        private readonly Dictionary<SHOP_CATEGORY, List<DefItem.ItemBagElement.CustomData>> _kContDiceBag = new Dictionary<SHOP_CATEGORY, List<DefItem.ItemBagElement.CustomData>>() {
            { SHOP_CATEGORY.ITEM_TABLE_1, new List<DefItem.ItemBagElement.CustomData>()},
            { SHOP_CATEGORY.ITEM_TABLE_2, new List<DefItem.ItemBagElement.CustomData>()}
        };
    }

    /// <summary>
    /// Filled by SetTable during construction and read by GetShopDatas; keys are compared with
    /// ShopTypeEqualityComparer rather than the default enum comparison.
    /// </summary>
    private readonly Dictionary<SHOP_TYPE, Table.ITable> _tables = new Dictionary<SHOP_TYPE, Table.ITable>(new ShopTypeEqualityComparer());
    /// <summary>
    /// Set once in the constructor and read only by TryGetShopValue.
    /// </summary>
    private readonly Dictionary<int, BaseData> _allShopDataDic;
    #endregion
}
