/*
 * Builds a lookup from item number to ItemMenuBookInfo that records where each item can be
 * obtained and how many the player holds. The sources are tower stages, daily, party and scenario
 * dungeons, quests, shops and crafting recipes. The constructor only captures the definition
 * tables when TableLoader emits them; Init then walks those tables once, fills the entries and
 * signals WhenInit. Inventory snapshots (InitInven) and change packets (UpdateInven) adjust counts
 * afterwards, and _equipSlots remembers which item sits in each equipment position. Public lookups
 * and quest updates call Init first, so the book is filled on first use.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using UniRx;
using UnityEngine;
using Zenject;
using Debug = UnityEngine.Debug;

public class BookModel : IDisposable
{
    /// <summary>
    /// One entry per item number; entries are created the first time an item is seen and are only
    /// removed by Dispose.
    /// </summary>
    private readonly Dictionary<int, ItemMenuBookInfo> _itemBooks = new Dictionary<int, ItemMenuBookInfo>(); 
    /// <summary>
    /// Maps each equipment position to the item number this model last saw there, so UpdateInven
    /// can take one off the item that leaves a slot.
    /// </summary>
    private readonly Dictionary<Protocol.ItemPos_, int> _equipSlots = new Dictionary<Protocol.ItemPos_, int>();
    /// <summary>
    /// Fires when Init finishes; as a command rather than a property it holds no value, so a
    /// subscriber that arrives after Init hears nothing.
    /// </summary>
    private readonly ReactiveCommand _initCommand = new ReactiveCommand();
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private DefItem _defItem;
    private DefDungeon _defDungeon;
    private DefQuestTable _defQuestTable;
    private DefShop _defShop;
    private bool _isInit;

    public BookModel(TableLoader tableLoader)
    {
        // The table fields stay null until this emits, so Init, and every public method that calls
        // it, must not run before the tables are loaded.
        tableLoader.ObserveGetTables()
            .Subscribe(c =>
            {
                _defItem = c.Resolve<DefItem>();
                _defDungeon = c.Resolve<DefDungeon>();
                _defQuestTable = c.Resolve<DefQuestTable>();
                _defShop = c.Resolve<DefShop>();
            })
            .AddTo(_disposables);
    }

    public IObservable<Unit> WhenInit()
    {
        return _initCommand;
    }

    public void Init()
    {
        // After the first full pass Init does nothing, which is what lets the public methods call
        // it freely.
        if(_isInit)
            return;
        
        // Items go first so every table item gets an entry with its definition data and a count of
        // 0; the reward and shop passes below then attach sources to those entries, or create bare
        // ones for numbers missing from the item table.
        _defItem.GetAllItems().Each(e => { AddItem(e.Key, e.Value); });

        _defDungeon.GetDungeonDatas<DefDungeon.Tower.Data>(Protocol.DUNGEON_TYPE.TOWER).Each(e =>
        {
            // Each tower floor's item rewards are tagged with that floor's stage number; the
            // dungeon passes that follow tag theirs with the dungeon's name ID.
            EachRewardItems(e, e.Stage, AddTowerInfo);
        });
        
        _defDungeon.GetDungeonDatas<DefDungeon.Daily.Data>(Protocol.DUNGEON_TYPE.DAILY).Each(e =>
        {
            EachRewardItems(e, e.NameId, AddDailyDungeon);
        });
        
        _defDungeon.GetDungeonDatas<DefDungeon.Party.Data>(Protocol.DUNGEON_TYPE.PARTY).Each(e =>
        {
            EachRewardItems(e, e.NameId, AddPartyDungeon);
        });
        
        _defDungeon.GetDungeonDatas<DefDungeon.Scenario.Data>(Protocol.DUNGEON_TYPE.SCENARIO).Each(e =>
        {
            EachRewardItems(e, e.NameId, AddScenarioDungeon);
        });
        
        // Quests pass both their index and their name ID, hence the two-value overload of
        // EachRewardItems.
        _defQuestTable.Values.Each(e =>
        {
            EachRewardItems(e, e.Index, e.NameId, AddQuest);
        });
        
        // The shop passes record only which shop types sell the item, not which goods row it came
        // from.
        _defShop.GetShopDatas<DefShop.Fairy.Data>(Protocol.SHOP_TYPE.FAIRY).Each(e =>
        {
            AddShop(Protocol.SHOP_TYPE.FAIRY, e.GoodsItemNo);
        });
        
        _defShop.GetShopDatas<DefShop.Honor.Data>(Protocol.SHOP_TYPE.HONOR).Each(e =>
        {
            AddShop(Protocol.SHOP_TYPE.HONOR, e.GoodsItemNo);
        });
        
        _defShop.GetShopDatas<DefShop.Normal.Data>(Protocol.SHOP_TYPE.NORMAL).Each(e =>
        {
            AddShop(Protocol.SHOP_TYPE.NORMAL, e.GoodsItemNo);
        });
        
        _defShop.GetShopDatas<DefShop.Point.Data>(Protocol.SHOP_TYPE.POINT).Each(e =>
        {
            AddShop(Protocol.SHOP_TYPE.POINT, e.GoodsItemNo);
        });
        
        _defShop.GetShopDatas<DefShop.Gacha.Data>(Protocol.SHOP_TYPE.GACHA).Each(e =>
        {
            AddShop(Protocol.SHOP_TYPE.GACHA, e.GoodsItemNo);
        });
        
        _defShop.GetShopDatas<DefShop.Exchange.Data>(Protocol.SHOP_TYPE.EXCHANGE).Each(e =>
        {
            AddShop(Protocol.SHOP_TYPE.EXCHANGE, e.GoodsItemNo);
        });

        // The flag is set before notifying, so a WhenInit subscriber that calls back into Init or
        // a lookup does not start a second pass.
        _isInit = true;
        _initCommand.Execute();
        LogInitBook();
    }

    /// <summary>
    /// Compiled in only for editor builds; in other builds the call at the end of Init is removed.
    /// </summary>
    [Conditional("UNITY_EDITOR")]
    private void LogInitBook()
    {
        Debug.Log("Book Init Complete : " + _itemBooks.Count + " items");
    }

    private void AddItem(int itemID, IItemData itemData)
    {
        //아이템 하나 당 하나만 넣는다.
        ItemMenuBookInfo menuBookInfo;
        
        // If an entry already exists it is kept as it is; a repeated item number adds nothing.
        if (!_itemBooks.TryGetValue(itemID, out menuBookInfo))
        {
            menuBookInfo = new ItemMenuBookInfo(itemID, 0, itemData);
            _itemBooks.Add(itemID, menuBookInfo);
        }
    }

    private void AddTowerInfo(int itemID, short stage)
    {
        ItemMenuBookInfo menuBookInfo;
        if (TryGetOrNewAddBookInfo(itemID, out menuBookInfo))
        {
            menuBookInfo.AddTower(stage);
        }
    }

    /// <summary>
    /// Returns the entry for itemID and creates one with count 0 when there is none; an item
    /// missing from the item table still gets an entry, with the null item data that GetItemData
    /// returns.
    /// </summary>
    private bool TryGetOrNewAddBookInfo(int itemID, out ItemMenuBookInfo bookInfo)
    {
        if (!_itemBooks.TryGetValue(itemID, out bookInfo))
        {
            bookInfo = new ItemMenuBookInfo(itemID, 0, GetItemData(itemID));
            _itemBooks.Add(itemID, bookInfo);
        }

        return bookInfo != null;
    }

    private IItemData GetItemData(int itemId)
    {
        IItemData itemData;
        if (_defItem.TryGetValue(itemId, out itemData))
        {
            return itemData;
        }

        return null;
    }

    //리워드 데이타들 아이템만을 뽑아내는 작업
    private static void EachRewardItems<T>(IRewardData data, T param1, Action<int, T> aciton)
    {
        // Only rewards of type ITEM are passed on, each with its Index used as the item number.
        // Example: a dungeon rewarding items 3001 and 3002 plus one non-item reward calls the
        // action twice, with (3001, nameId) and then (3002, nameId).
        data.Rewards
            .Where(reward => object.Equals(reward.Type, Protocol.REWARD_TYPE.ITEM))
            .Each(e => { aciton(e.Index, param1); });
    }

    //리워드 데이타들 아이템만을 뽑아내는 작업
    private static void EachRewardItems<T1, T2>(IRewardData data, T1 param1, T2 param2, Action<int, T1, T2> aciton)
    {
        // Same filtering as the single-value overload, but forwards two extra values; quests use
        // it for their index and name ID.
        data.Rewards
            .Where(reward => object.Equals(reward.Type, Protocol.REWARD_TYPE.ITEM))
            .Each(e => { aciton(e.Index, param1, param2); });
    }

    private void AddDailyDungeon(int itemID, string nameID)
    {
        ItemMenuBookInfo menuBookInfo;

        if (TryGetOrNewAddBookInfo(itemID, out menuBookInfo))
        {
            menuBookInfo.AddDailyDungeon(nameID);
        }
    }

    private void AddPartyDungeon(int itemID, string nameID)
    {
        ItemMenuBookInfo menuBookInfo;

        if (TryGetOrNewAddBookInfo(itemID, out menuBookInfo))
        {
            menuBookInfo.AddPartyDungeon(nameID);
        }
    }

    private void AddScenarioDungeon(int itemID, string nameID)
    {
        ItemMenuBookInfo menuBookInfo;

        if (TryGetOrNewAddBookInfo(itemID, out menuBookInfo))
        {
            menuBookInfo.AddScenarioDungeon(nameID);
        }
    }

    private void AddQuest(int itemID, int questID, string nameID)
    {
        ItemMenuBookInfo menuBookInfo;

        if (TryGetOrNewAddBookInfo(itemID, out menuBookInfo))
        {
            menuBookInfo.AddQuest(questID, nameID);
        }
    }

    private void AddShop(Protocol.SHOP_TYPE shopType, int itemID)
    {
        // A goods number of 0 is skipped, so no entry is ever created for item 0 from shop rows.
        if (itemID == 0)
            return;
        
        ItemMenuBookInfo menuBookInfo;
        
        if (TryGetOrNewAddBookInfo(itemID, out menuBookInfo))
        {
            menuBookInfo.AddShop(shopType);
        }
    }

    public void AddRecipes(IEnumerable<Recipe> recipes)
    {
        // Makes sure the table-derived entries exist before recipes are merged into them.
        Init();
        recipes.Each(AddRecipe);
    }

    private void AddRecipe(Recipe recipe)
    {
        ItemMenuBookInfo menuBookInfo;
        
        // A recipe is filed under the item it crafts.
        if (TryGetOrNewAddBookInfo(recipe.Craft_Item_Id, out menuBookInfo))
        {
            menuBookInfo.AddRecipe(recipe);
        }
    }
    
    public void InitInven(Dictionary<Protocol.INV_TYPE, Protocol.InvenEquip> invenList)
    {
        // Each position's item is kept, so the item that a later change removes or replaces there is known.
        invenList.Each(e => e.Value._kContItemEquip.Each(eq => _equipSlots[new Protocol.ItemPos_ { f_inv_type = e.Key, f_inv_pos = eq.Key }] = eq.Value._kItemNo));
        // Each equipped item then adds one to its count. Counts are added to, not reset, so a
        // second call with the same inventory counts every piece again.
        invenList.Values.Each(InitInvenEquip);
    }

    private void InitInvenEquip(Protocol.InvenEquip e)
    {
        e._kContItemEquip.Values.Each(InitInvenEquip);
    }

    private void InitInvenEquip(Protocol.DB_ItemData_Equip_ eq)
    {
        ItemMenuBookInfo menuBookInfo;
        if (TryGetOrNewAddBookInfo(eq._kItemNo, out menuBookInfo))
        {
            menuBookInfo.AddItemCount();
        }
    }

    public void InitInven(Dictionary<Protocol.INV_TYPE, Protocol.InvenETC> invenList)
    {
        // ETC stacks set the count outright, so if one item number appears in more than one ETC
        // inventory, the stack visited last decides the count.
        invenList.Values.Each(InitInvenETC);
    }

    private void InitInvenETC(Protocol.InvenETC e)
    {
        e._kContItemETC.Each(InitInvenETC);
    }

    private void InitInvenETC(KeyValuePair<int,int> eq)
    {
        ItemMenuBookInfo menuBookInfo;
        if (TryGetOrNewAddBookInfo(eq.Key, out menuBookInfo))
        {
            menuBookInfo.SetItemCount(eq.Value);
        }
    }
    

    public void UpdateInven(ref Protocol.Changed_ItemInfo_Equip_ equipInfo)
    {
        // The slot comes from _kItemPos; whether the new item number is zero decides between the
        // emptied and the filled case.
        var itemInfoItemNo = equipInfo._kItemInst_New._kItemNo;
        
        if (object.Equals(itemInfoItemNo,0))
        {
            // An emptied slot takes one off the item this model last saw there.
            ItemMenuBookInfo menuBookInfo;
            // Remove also forgets the slot; if this model never saw the slot filled, nothing is
            // decremented.
            if (_equipSlots.Remove(equipInfo._kItemPos, out itemInfoItemNo) && TryGetOrNewAddBookInfo(itemInfoItemNo, out menuBookInfo))
            {
                menuBookInfo.SetItemCount(menuBookInfo.ItemCount - 1);
            }
        }
        else
        {
            // A nonzero new item number adds one to that item's count, and one is taken off the
            // item it replaces.
            int replacedItemNo;
            ItemMenuBookInfo menuBookInfo;
            // Example: the slot holds 101 and the packet brings 205; 101 drops by one, the slot is
            // remapped to 205, and 205 rises by one. If the slot was never seen, only the
            // increment happens.
            if (_equipSlots.TryGetValue(equipInfo._kItemPos, out replacedItemNo) && TryGetOrNewAddBookInfo(replacedItemNo, out menuBookInfo))
            {
                menuBookInfo.SetItemCount(menuBookInfo.ItemCount - 1);
            }
            _equipSlots[equipInfo._kItemPos] = itemInfoItemNo;
            if (TryGetOrNewAddBookInfo(itemInfoItemNo, out menuBookInfo))
            {
                menuBookInfo.AddItemCount(); 
            }
        }
    }

    public void UpdateInven(ref Protocol.Changed_ItemInfo_ETC_ etcInfo)
    {
        // ETC changes carry the new absolute count, which replaces the stored one; an item number
        // without an entry gets a fresh one first.
        var itemInfoItemNo = etcInfo._kItemNo;
        
        ItemMenuBookInfo menuBookInfo;
        if (TryGetOrNewAddBookInfo(itemInfoItemNo, out menuBookInfo))
        {
            menuBookInfo.ItemCount = etcInfo._kItemCount_New;
        }
    }

    /// <summary>
    /// Fills the book on the first call; returns false for item numbers not yet met in any table,
    /// inventory, change packet or recipe.
    /// </summary>
    public bool TryGetBookInfo(int itemID, out ItemMenuBookInfo bookInfo)
    {
        Init();
        return _itemBooks.TryGetValue(itemID, out bookInfo);
    }

    public void CompleteQuest(int questID)
    {
        Init();
        // Every entry's quest list is visited, because one quest can reward several items and so
        // appear under several entries.
        _itemBooks.Values.Each(e => CompleteQuest(e, questID));
    }

    private static void CompleteQuest(ItemMenuBookInfo itemMenuBookInfo, int questID)
    {
        if(itemMenuBookInfo.GetQuests().Any())
            itemMenuBookInfo.GetQuests()
                .Each(questInfo => questInfo.CompleteQuest(questID));
    }

    public void SetQuestDone(int questID)
    {
        // Same walk as CompleteQuest, but each QuestInfo is updated through SetIsDone, which
        // compares with IsGreater instead of IsGreaterOrEqual.
        Init();
        _itemBooks.Values.Each(e => SetQuestDone(e, questID));
    }
    
    private static void SetQuestDone(ItemMenuBookInfo itemMenuBookInfo, int questID)
    {
        if(itemMenuBookInfo.GetQuests().Any())
            itemMenuBookInfo.GetQuests()
                .Each(questInfo => questInfo.SetIsDone(questID));
    }

    public void Dispose()
    {
        // Empties the book, releases WhenInit subscribers by disposing the command, and ends the
        // table subscription.
        _itemBooks.Clear();
        _initCommand.Dispose();
        _disposables.Dispose();
    }
}

/// <summary>
/// Holds one item's count and definition through an inner ItemDataETC, plus deduplicated sets of
/// the places the item comes from. Each getter returns a new array, so callers cannot change the
/// sets through it.
/// </summary>
public class ItemMenuBookInfo : IItemDataBase
{
    private readonly IItemDataBase _itemDataBase;
    /// <summary>
    /// Shop types are kept as one combined bit mask rather than as a set.
    /// </summary>
    private Protocol.SHOP_TYPE _shops;
    private readonly HashSet<short> _towerStages = new HashSet<short>();
    private readonly HashSet<string> _dailyDungeons = new HashSet<string>();
    private readonly HashSet<string> _partyDungeons = new HashSet<string>();
    private readonly HashSet<string> _scenarioDungeons = new HashSet<string>();
    private readonly HashSet<QuestInfo> _quests = new HashSet<QuestInfo>();
    private readonly HashSet<Recipe> _recipes = new HashSet<Recipe>();
    
    public ItemMenuBookInfo(int itemNo, int itemCount, IItemData itemData)
    {
        _itemDataBase = new ItemDataETC(itemNo, itemCount, itemData);
    }
    
    public int ItemNo { get { return _itemDataBase.ItemNo; } }
    public IItemData ItemData { get { return _itemDataBase.ItemData; } }
    public int ItemCount { get { return _itemDataBase.ItemCount; } set{_itemDataBase.ItemCount = value;} }
    public IObservable<int> ObservableItemCount { get { return _itemDataBase.ObservableItemCount; } }

    public void AddItemCount()
    {
        _itemDataBase.ItemCount++;
    }

    public void SetItemCount(int count)
    {
        _itemDataBase.ItemCount = count;
    }

    public void AddTower(short stage)
    {
        _towerStages.Add(stage);
    }

    public short[] GetTowers()
    {
        return _towerStages.ToArray();
    }

    public void AddDailyDungeon(string nameID)
    {
        _dailyDungeons.Add(nameID);
    }

    public string[] GetDailyDungeons()
    {
        return _dailyDungeons.ToArray();
    }

    public void AddPartyDungeon(string nameID)
    {
        _partyDungeons.Add(nameID);
    }

    public string[] GetPartyDungeons()
    {
        return _partyDungeons.ToArray();
    }

    public void AddScenarioDungeon(string nameID)
    {
        _scenarioDungeons.Add(nameID);
    }

    public string[] GetScenarioDungeons()
    {
        return _scenarioDungeons.ToArray();
    }

    public void AddShop(Protocol.SHOP_TYPE shopType)
    {
        // The types are ORed as bytes, so only the low eight bits of a SHOP_TYPE value take part,
        // and adding the same type twice changes nothing.
        _shops = (Protocol.SHOP_TYPE) ((byte) _shops | (byte) shopType);
    }

    public bool HasShop(Protocol.SHOP_TYPE shopType)
    {
        // True only when every bit of shopType is present, so a combined mask asks for all of its
        // shops at once.
        return (((byte) this._shops & (byte) shopType) == (byte) shopType);
    }

    public void AddQuest(int questID, string nameID)
    {
        // QuestInfo equality looks only at QuestID, so a second quest with the same ID but a
        // different name ID is not added.
        _quests.Add(new QuestInfo(questID, nameID));
    }

    public QuestInfo[] GetQuests()
    {
        return _quests.ToArray();
    }

    public void AddRecipe(Recipe recipe)
    {
        _recipes.Add(recipe);
    }

    public Recipe[] GetRecipes()
    {
        return _recipes.ToArray();
    }

    /// <summary>
    /// Pairs a quest ID and name ID with an observable done flag; nothing in this class ever sets
    /// the flag back to false.
    /// </summary>
    public class QuestInfo : IEquatable<QuestInfo>
    {
        private readonly ReactiveProperty<bool> _isDone = new ReactiveProperty<bool>();
        public QuestInfo(int questID, string nameID)
        {
            QuestID = questID;
            NameID = nameID;
        }

        public int QuestID { get; private set; }
        public string NameID { get; private set; }
        public bool IsDone { get {return _isDone.Value; }}

        public IObservable<bool> ObserveIsDone()
        {
            return _isDone;
        }

        public void SetIsDone(int currentQuestID)
        {
            // Once the quest is done, later calls return here, so a smaller quest ID reported
            // afterwards cannot clear it.
            if(_isDone.Value)
                return;
            
            _isDone.Value = currentQuestID.IsGreater(QuestID);
        }

        public void CompleteQuest(int questID)
        {
            if(_isDone.Value)
                return;
            
            _isDone.Value = questID.IsGreaterOrEqual(QuestID);
        }
        
        public bool Equals(QuestInfo other)
        {
            if (ReferenceEquals(null, other)) return false;
            if (ReferenceEquals(this, other)) return true;
            // Equality and the hash both rest on QuestID alone, which is what lets the HashSet in
            // ItemMenuBookInfo collapse duplicates.
            return QuestID == other.QuestID;
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            // The exact type check stops an instance of a derived type from comparing equal to a
            // base instance.
            if (obj.GetType() != GetType()) return false;
            return Equals((QuestInfo) obj);
        }

        public override int GetHashCode()
        {
            return QuestID;
        }
    }
}
