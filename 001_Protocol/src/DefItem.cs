/*
 * The constructor merges the six inventory tables into one dictionary by item number, and every
 * item lookup reads that dictionary afterwards. TryGetValue reports misses, while FindItemData and
 * GetName fall back to the shared null item. GetItems filters by inventory type. The nested tables
 * that are not merged (upgrade factors, option types and values, item bags and the exterior
 * tables) are separate DictionaryTables used alongside it, as in Equipment.CalcBattlePower and
 * ItemBagElement.TryMakeItemBag.
 */
using System.Collections.Generic;
using System.Linq;
using Protocol;
using Table;

/// <summary>
/// Every inventory item by item number, gathered from the equipment, consume, material, jewel,
/// piece and card tables, plus the exterior and item helper tables.
/// </summary>
public class DefItem
{
    /// <summary>
    /// One shared instance is returned for every unknown item number. global:: picks the top-level
    /// NullItemData class, because inside this class the bare name means this field.
    /// </summary>
    public static readonly IItemData NullItemData = new global::NullItemData();

    /// <summary>
    /// Filled only in the constructor and keyed by each row's Index, which is its item number.
    /// </summary>
    private readonly Dictionary<int, IItemData> _items = new Dictionary<int, IItemData>();

    /// <summary>
    /// Item numbers must be unique across the six tables: Add throws on a repeat.
    /// </summary>
    public DefItem(Equipment equipment, Consume consume, Material material, Jewel jewel, Piece piece, Card card)
    {
        // Casting to BaseData lets the six row types join into one sequence, in the order
        // equipment, consume, material, jewel, piece, card.
        foreach (var data in equipment.Values.Cast<BaseData>().Concat(consume.Values).Concat(material.Values)
                     .Concat(jewel.Values).Concat(piece.Values).Concat(card.Values))
        {
            // A repeated number, such as 1001 in both equipment and material, makes Dictionary.Add
            // throw ArgumentException, and construction stops there.
            _items.Add(data.Index, data);
        }
    }

    public bool TryGetValue(int itemNo, out IItemData data) => _items.TryGetValue(itemNo, out data);

    /// <summary>
    /// Never null: an unknown number gives the shared NullItemData.
    /// </summary>
    public IItemData FindItemData(int itemNo) => _items.TryGetValue(itemNo, out var data) ? data : NullItemData;

    /// <summary>
    /// Hands out the dictionary itself as a sequence rather than a copy of it.
    /// </summary>
    public IEnumerable<KeyValuePair<int, IItemData>> GetAllItems() => _items;

    /// <summary>
    /// Scans every item on each call; an inventory type with no items gives an empty sequence.
    /// </summary>
    public IEnumerable<IItemData> GetItems(INV_TYPE invType) => _items.Values.Where(e => e.InvType == invType);

    /// <summary>
    /// An unknown number resolves to the null item's NameId, so a name lookup still goes through.
    /// </summary>
    public string GetName(int itemNo) => Localization.Get(FindItemData(itemNo).NameId);

    /// <summary>
    /// Every item row type derives from this, which is what lets the constructor merge the six
    /// tables.
    /// </summary>
    [System.Serializable]
    public abstract class BaseData : IItemData, IData
    {
        public int Index { get; private set; }
        public string NameId { get; private set; }
        public string ExplainId { get; private set; }
        public int Portrait { get; private set; }
        public byte Grade { get; private set; }
        public INV_TYPE InvType { get; private set; }
        public int Category { get; private set; }
        public int MAX_ITEM_COUNT { get; private set; }
        public ITEM_VEST_TYPE VEST_TYPE { get; private set; }
        public long Sell_Price { get; private set; }
    }

    public class Equipment : DictionaryTable<Equipment.Data>
    {
        public Equipment(IEnumerable<IData> datas) : base(datas) { }

        public class Data : BaseData
        {
            public WEAR_POS WEAR_POS { get; private set; }
            public int Req_Level { get; private set; }
            /// <summary>
            /// Three ability slots, each a type with its value; a slot whose type is NONE is
            /// unused.
            /// </summary>
            public ABIL_TYPE Abil_Type_1 { get; private set; }
            public float Abil_Value_1 { get; private set; }
            public ABIL_TYPE Abil_Type_2 { get; private set; }
            public float Abil_Value_2 { get; private set; }
            public ABIL_TYPE Abil_Type_3 { get; private set; }
            public float Abil_Value_3 { get; private set; }

            /// <summary>
            /// Base abilities in column order; NONE slots are left out.
            /// </summary>
            public Dictionary<ABIL_TYPE, float> GetAbilities()
            {
                // Given the slots (ATK_PHY, 10), (NONE, 0) and (DEF_PHY, 5), the result is ATK_PHY
                // 10 and DEF_PHY 5. Two slots with the same type would make ToDictionary throw,
                // since each key may appear only once.
                return new[] { (Abil_Type_1, Abil_Value_1), (Abil_Type_2, Abil_Value_2), (Abil_Type_3, Abil_Value_3) }
                    .Where(e => e.Item1 != ABIL_TYPE.NONE)
                    .ToDictionary(e => e.Item1, e => e.Item2, new AbilTypeEqualityComparer());
            }

            public void GetAbilityList(ref List<ABIL_TYPE> ability, ref List<float> abilityValue)
            {
                // Null lists are replaced with new ones and both are cleared. The ref hands any
                // new list back to the caller, and the two lists end up index-matched, with
                // ability i paired to value i.
                ability = ability ?? new List<ABIL_TYPE>();
                abilityValue = abilityValue ?? new List<float>();
                ability.Clear();
                abilityValue.Clear();
                foreach (var e in GetAbilities())
                {
                    ability.Add(e.Key);
                    abilityValue.Add(e.Value);
                }
            }

            /// <summary>
            /// Each base ability raised by the upgrade rate of its type at this level, times that
            /// type's power factor. A type without a factor adds nothing.
            /// </summary>
            public float CalcBattlePower(DefBattlePowerFactor def, EquipUpgradeFactor upgradeFactor, int level)
            {
                EquipUpgradeFactor.Data upgradeData;
                // A level with no upgrade row gives an empty rate map, so every rate becomes zero.
                var rates = upgradeFactor.TryGetEquipData(level, out upgradeData) ? upgradeData.GetAbilities() : new Dictionary<ABIL_TYPE, float>();
                float power = 0.0f;
                foreach (var e in GetAbilities())
                {
                    DefBattlePowerFactor.Data factor;
                    if (!def.TryGet(e.Key, out factor))
                        continue;
                    float rate;
                    // A type with no rate, such as anything other than MAX_HP, ATK_PHY and
                    // DEF_PHY, leaves rate at 0 and adds only its base value.
                    rates.TryGetValue(e.Key, out rate);
                    // Worked example: ATK_PHY 100 at rate 0.2 with factor 1.5 gives (100 + 20) ×
                    // 1.5 = 180.
                    power += (e.Value + e.Value * rate) * factor.ABIL_VALUE;
                }
                return power;
            }
        }
    }

    public class Consume : DictionaryTable<Consume.Data>
    {
        public enum CONSUME_CATEGORY
        {
            /// <summary>
            /// NONE is zero, so it is the value of a category that is never set.
            /// </summary>
            NONE = 0,
            CC_ELIXIR,
        }

        public Consume(IEnumerable<IData> datas) : base(datas) { }

        public class Data : BaseData
        {
            public CONSUME_CATEGORY Consume_Category { get; private set; }
            public int Package_Item_Id { get; private set; }
        }
    }

    public class Material : DictionaryTable<Material.Data>
    {
        public Material(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class Jewel : DictionaryTable<Jewel.Data>
    {
        public Jewel(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class Piece : DictionaryTable<Piece.Data>
    {
        public Piece(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    public class Card : DictionaryTable<Card.Data>
    {
        public Card(IEnumerable<IData> datas) : base(datas) { }
        public class Data : BaseData { }
    }

    /// <summary>
    /// Main ability rates by enchant level; a row's Index is the level.
    /// </summary>
    public class EquipUpgradeFactor : DictionaryTable<EquipUpgradeFactor.Data>
    {
        public EquipUpgradeFactor(IEnumerable<IData> datas) : base(datas) { }

        /// <summary>
        /// A level with no row returns false, and data is left at its default.
        /// </summary>
        public bool TryGetEquipData(int level, out Data data) => TryGetValue(level, out data);

        public class Data : IData
        {
            public int Index { get; private set; }
            public float F_MAX_HP_RATE { get; private set; }
            public float F_ATK_PHY_RATE { get; private set; }
            public float F_DEF_PHY_RATE { get; private set; }

            public Dictionary<ABIL_TYPE, float> GetAbilities()
            {
                // Three entries, one per rate column, including any that are zero.
                return new Dictionary<ABIL_TYPE, float>(new AbilTypeEqualityComparer())
                {
                    { ABIL_TYPE.MAX_HP, F_MAX_HP_RATE },
                    { ABIL_TYPE.ATK_PHY, F_ATK_PHY_RATE },
                    { ABIL_TYPE.DEF_PHY, F_DEF_PHY_RATE },
                };
            }
        }
    }

    /// <summary>
    /// The ability each option type grants; a row's Index is the option type.
    /// </summary>
    public class OptionType : DictionaryTable<OptionType.Data>
    {
        public OptionType(IEnumerable<IData> datas) : base(datas) { }

        /// <summary>
        /// An option type with no row maps to NONE rather than failing.
        /// </summary>
        public ABIL_TYPE Get(byte optType) => TryGetValue(optType, out var data) ? data.ABIL_TYPE : ABIL_TYPE.NONE;

        public class Data : IData
        {
            public int Index { get; private set; }
            public ABIL_TYPE ABIL_TYPE { get; private set; }
        }
    }

    /// <summary>
    /// The ability value of each option type at each option level.
    /// </summary>
    public class OptionAbil : DictionaryTable<OptionAbil.Data>
    {
        public OptionAbil(IEnumerable<IData> datas) : base(datas) { }

        public bool Get(byte optType, byte optLv, out Data data)
        {
            // A linear scan for the first row whose type and level both match; any later row with
            // the same pair is never returned.
            data = Values.FirstOrDefault(d => d.OptType == optType && d.OptLv == optLv);
            return data != null;
        }

        public class Data : IData
        {
            public int Index { get; private set; }
            public byte OptType { get; private set; }
            public byte OptLv { get; private set; }
            public float AbilValue { get; private set; }
        }
    }

    /// <summary>
    /// Rows of item bags: each row puts one item in the bag BagId, for one class or for all (0).
    /// </summary>
    public class ItemBagElement : DictionaryTable<ItemBagElement.Data>
    {
        public ItemBagElement(IEnumerable<IData> datas) : base(datas) { }

        /// <summary>
        /// The bag's rows for this class whose item is in defItem, keyed by row Index. False when
        /// none is left.
        /// </summary>
        public bool TryMakeItemBag(int classNo, int bagId, DefItem defItem, out Dictionary<int, CustomData> itemBag)
        {
            IItemData itemData;
            // A row passes when its bag matches, its class is 0 or this class, and its item exists
            // in defItem; the itemData value is discarded. For class 12, rows with ClassNo 0 or 12
            // pass.
            itemBag = Values
                .Where(d => d.BagId == bagId && (d.ClassNo == 0 || d.ClassNo == classNo) && defItem.TryGetValue(d.ItemId, out itemData))
                .ToDictionary(d => d.Index, d => new CustomData { ElementGroup = d.ElementGroup, Id = d.ItemId, Rate = d.Rate, Count = d.Count });
            // itemBag is set even when this returns false, to an empty dictionary.
            return itemBag.Count > 0;
        }

        /// <summary>
        /// The fields of a bag row that a caller needs, without its Index, BagId or ClassNo.
        /// </summary>
        public class CustomData
        {
            public int ElementGroup;
            public int Id;
            public int Rate;
            public int Count;
        }

        public class Data : IData
        {
            public int Index { get; private set; }
            public int BagId { get; private set; }
            public int ClassNo { get; private set; }
            public int ElementGroup { get; private set; }
            public int ItemId { get; private set; }
            public int Rate { get; private set; }
            public int Count { get; private set; }
        }
    }

    /// <summary>
    /// Exterior table linking each row's Index to a class ID. This is DefItem.Ride, a different
    /// type from DefClassTable.Ride.
    /// </summary>
    public class Ride : DictionaryTable<Ride.Data>
    {
        public Ride(IEnumerable<IData> datas) : base(datas) { }

        public class Data : IData
        {
            public int Index { get; private set; }
            public int ClassID { get; private set; }
        }
    }

    /// <summary>
    /// Exterior table linking each row's Index to a class ID.
    /// </summary>
    public class Transform : DictionaryTable<Transform.Data>
    {
        public Transform(IEnumerable<IData> datas) : base(datas) { }

        public class Data : IData
        {
            public int Index { get; private set; }
            public int ClassID { get; private set; }
        }
    }

    /// <summary>
    /// Exterior table giving each row's Index an element type.
    /// </summary>
    public class SoulWeapon : DictionaryTable<SoulWeapon.Data>
    {
        public SoulWeapon(IEnumerable<IData> datas) : base(datas) { }

        public class Data : IData
        {
            public int Index { get; private set; }
            public ELEMENT_TYPE ELEMENT_TYPE { get; private set; }
        }
    }

    /// <summary>
    /// The costume, deco, pet, chair and combine tables carry only an Index per row. This Pet is
    /// DefItem.Pet, not DefClassTable.Pet.
    /// </summary>
    public class Costume : DictionaryTable<Costume.Data>
    {
        public Costume(IEnumerable<IData> datas) : base(datas) { }
        public class Data : IData { public int Index { get; private set; } }
    }

    public class Deco : DictionaryTable<Deco.Data>
    {
        public Deco(IEnumerable<IData> datas) : base(datas) { }
        public class Data : IData { public int Index { get; private set; } }
    }

    public class Pet : DictionaryTable<Pet.Data>
    {
        public Pet(IEnumerable<IData> datas) : base(datas) { }
        public class Data : IData { public int Index { get; private set; } }
    }

    public class Chair : DictionaryTable<Chair.Data>
    {
        public Chair(IEnumerable<IData> datas) : base(datas) { }
        public class Data : IData { public int Index { get; private set; } }
    }

    public class CombineInfo : DictionaryTable<CombineInfo.Data>
    {
        public CombineInfo(IEnumerable<IData> datas) : base(datas) { }
        public class Data : IData { public int Index { get; private set; } }
    }
}
