using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Debug = UnityEngine.Debug;
using Object = UnityEngine.Object;

public class InventoryStorage : Mvc.Model, IDisposable
{
    /// <summary>
    /// Holds one RuneData per rune type, created by InitInvenRune; SetRune and UpdateRune change
    /// these objects in place, so references from GetRuneData stay current until the dictionary is
    /// rebuilt.
    /// </summary>
    private Dictionary<Protocol.RUNE_TYPE, IRuneData> _kContRune;
    /// <summary>
    /// Holds per-type extension counts, not full capacities; GetMaxInvenCount adds them to a
    /// built-in base.
    /// </summary>
    private Dictionary<Protocol.INV_TYPE, short> _kContMaxInvenCount;

    /// <summary>
    /// Both table references are set from the table loader and stay null until it has delivered
    /// tables; each Inventory created here receives _defItem as it is at that moment.
    /// </summary>
    private DefItem _defItem;
    private DefRuneTable _defRune;

    [System.Obsolete("ExteriorStateModel로 대체되어야 함", true)]
    public ReactiveCommand WhenChangedWearColorPick = new ReactiveCommand();
    public event InventoryChangedEventHandler InventoryChanged;
    /// <summary>
    /// Each subscription attaches its own handler to InventoryChanged and detaches it on dispose;
    /// the sender is dropped and only the event args are emitted.
    /// </summary>
    public IObservable<InventoryChangedEventArgs> WhenChangedInventory() => Observable.FromEvent<InventoryChangedEventHandler, InventoryChangedEventArgs>(
        h => (s, e) => h(e),
        h => InventoryChanged += h,
        h => InventoryChanged -= h);

    public IObservable<InventoryChangedEventArgs> WhenChangedInventory(INVENTORY_CHANGED_TYPE changedType)
    {
        return WhenChangedInventory().Where(e => Equals(e.ChangedType, changedType));
    }
    
    /// <summary>
    /// Reactive so that ContMoney subscribers receive add, replace and reset events.
    /// </summary>
    readonly ReactiveDictionary<Protocol.MONEY_TYPE, long> _kContMoney = new ReactiveDictionary<Protocol.MONEY_TYPE, long>(new Protocol.MoneyTypeEqualityComparer());
    public IReadOnlyReactiveDictionary<Protocol.MONEY_TYPE, long> ContMoney {get { return _kContMoney; }}
    
    /// <summary>
    /// One Inventory per INV_TYPE; SetInven reuses these objects, but Clear() replaces them.
    /// </summary>
    readonly Dictionary<Protocol.INV_TYPE, Inventory> _kContInven = new Dictionary<Protocol.INV_TYPE, Inventory>(new Protocol.InvTypeEqualityComparer());
    Dictionary<Protocol.STONE_TYPE, StoneData> _kContStone = new Dictionary<Protocol.STONE_TYPE, StoneData>(new Protocol.StoneTypeEqualityComparer());
    
    [System.Obsolete("ExteriorStateModel로 대체되어야 함", true)]
    public ReactiveDictionary<Protocol.EXTERIOR_TYPE, byte> ContWearColorPick { get { return _kContWearColorPick; } }
    readonly ReactiveDictionary<Protocol.EXTERIOR_TYPE, byte> _kContWearColorPick = new ReactiveDictionary<Protocol.EXTERIOR_TYPE, byte>();
    /// <summary>
    /// Holds the table loader subscription; Dispose releases it.
    /// </summary>
    readonly CompositeDisposable _disposables = new CompositeDisposable();

    public InventoryStorage(TableLoader tableLoader)
    {
        // The table references are reassigned on every emission, so a later reload affects only
        // calls made after it.
        tableLoader.ObserveGetTables().Subscribe(c =>
        {
            _defItem = c.Resolve<DefItem>();
            _defRune = c.Resolve<DefRuneTable>();
        }).AddTo(_disposables);
        

        // InitInven hands each new Inventory the current _defItem, which is still null here unless
        // the subscription above has already emitted.
        InitInvenCount();
        InitMoney();
        InitInven();
        InitInvenStone();
        InitInvenRune();
        InitWearColorPick();
    }

    public void InitInvenCount()
    {
        // A new dictionary is built each time, so this can run again without clearing; it starts
        // every type from NONE up to, not including, MAX at 0.
        _kContMaxInvenCount = new Dictionary<Protocol.INV_TYPE, short>(new Protocol.InvTypeEqualityComparer());

        for (Protocol.INV_TYPE type = Protocol.INV_TYPE.NONE; type < Protocol.INV_TYPE.MAX; ++type)
        {
            _kContMaxInvenCount.Add(type, 0);
        }
    }

    public void InitMoney()
    {
        // Cleared first so repeated calls hit no duplicate keys; subscribers see a reset followed
        // by one add per money type, each at 0.
        _kContMoney.Clear();
        for (Protocol.MONEY_TYPE type = Protocol.MONEY_TYPE.NONE; type < Protocol.MONEY_TYPE.MAX; ++type)
        {
            _kContMoney.Add(type, 0);
        }
    }

    public void InitInven()
    {
        // Uses Add, so calling this while entries exist throws on the first duplicate key; Clear()
        // empties the dictionary before calling it.
        for (Protocol.INV_TYPE type = Protocol.INV_TYPE.NONE; type < Protocol.INV_TYPE.MAX; ++type)
        {
            Inventory invenData = new Inventory(type, _defItem);
            _kContInven.Add(type, invenData);
        }
    }

    public void InitInvenStone()
    {
        // Uses Add like InitInven, so the dictionary must be empty first.
        for (Protocol.STONE_TYPE type = Protocol.STONE_TYPE.NONE; type < Protocol.STONE_TYPE.MAX; ++type)
        {
            var stoneData = new StoneData();
            _kContStone.Add(type, stoneData);
        }
    }

    public void InitInvenRune()
    {
        // Replaces the dictionary instead of clearing it, so RuneData objects handed out earlier
        // are no longer the stored ones.
        _kContRune = new Dictionary<Protocol.RUNE_TYPE, IRuneData>(new Protocol.RuneTypeEqualityComparer());
        for (Protocol.RUNE_TYPE type = Protocol.RUNE_TYPE.NONE; type < Protocol.RUNE_TYPE.MAX; ++type)
        {
            RuneData runeData = new RuneData();
            _kContRune.Add(type, runeData);
        }
    }
    
    public void InitWearColorPick()
    {
        // Uses Add, so Clear() empties the dictionary before this runs.
        for(Protocol.EXTERIOR_TYPE type = Protocol.EXTERIOR_TYPE.NONE; type < Protocol.EXTERIOR_TYPE.MAX; ++type)
        {
            _kContWearColorPick.Add(type, 0);
        }
    }

    public short GetMaxInvenCount(Protocol.INV_TYPE type)
    {
        short defCount = 0;
        short expandCount = 0;
        // A missing entry leaves expandCount at 0 through TryGetValue's default, so only the base
        // is returned.
        GetExtensionInvenCount(type, out expandCount);

        // Types without a case keep a base of 0 and report only their extension. Example: IT_EQUIP
        // with an extension of 20 gives 30 + 20 = 50; IT_CARD with none gives 250.
        switch (type)
        {
            case Protocol.INV_TYPE.MIN: defCount = 21; break;
            case Protocol.INV_TYPE.IT_EQUIP: defCount = 30; break;
            case Protocol.INV_TYPE.IT_ACCESSORY: defCount = 30; break;
            case Protocol.INV_TYPE.ETC_START: defCount = 100; break;
            case Protocol.INV_TYPE.IT_MATERIAL: defCount = 100; break;
            case Protocol.INV_TYPE.IT_JEWEL: defCount = 100; break;
            case Protocol.INV_TYPE.IT_PIECE: defCount = 100; break;
            case Protocol.INV_TYPE.IT_CARD: defCount = 250; break;
        }

        // The sum is computed as int and cast back to short, which wraps above 32767.
        return (short)(defCount + expandCount);
    }

    public void UpdateExtensionInvenCount(Protocol.INV_TYPE type, short invSize)
    {
        // Overwrites or inserts the count, then raises a change named after this method even if
        // the value was the same.
        if (_kContMaxInvenCount.ContainsKey(type))
        {
            _kContMaxInvenCount[type] = invSize;
        }
        else
        {
            _kContMaxInvenCount.Add(type, invSize);
        }

        OnPropertyChanged("UpdateExtensionInvenCount");
    }

    public void UpdateMoney(Protocol.MONEY_TYPE type, long newValue)
    {
        long curValue;
        // A type not yet present is added with 0 first, so the check below compares against 0.
        // Example: 500 for an unknown type inserts 0, then replaces it with 500 and notifies.
        if (!_kContMoney.TryGetValue(type, out curValue))
            _kContMoney.Add(type, curValue);

        if (!EqualityComparer<long>.Default.Equals(curValue, newValue))
        {
            _kContMoney[type] = newValue;
            // With IsEnableNotify false only OnPropertyChanged is skipped; the dictionary's
            // replace event has already fired.
            if (IsEnableNotify)
                OnPropertyChanged(type.ToString());
        }
    }

    internal void SetExtensionInvenCount(Dictionary<Protocol.INV_TYPE, short> kContExtensionInvenCount)
    {
        // Stores the caller's dictionary itself, not a copy, so later UpdateExtensionInvenCount
        // writes and Clear() act on it; the type comparer set up by InitInvenCount is not carried
        // over.
        _kContMaxInvenCount = kContExtensionInvenCount;
    }

    internal void SetMoney(ref Dictionary<Protocol.MONEY_TYPE, long> kContMoney)
    {
        // A null snapshot leaves the existing balances untouched.
        if (kContMoney == null)
            return;

        // Full replacement: types missing from the snapshot disappear, so GetMoney returns false
        // for them. Only the dictionary's reset and add events fire, with no OnPropertyChanged.
        _kContMoney.Clear();
        foreach (KeyValuePair<Protocol.MONEY_TYPE, long> pair in kContMoney)
        {
            _kContMoney.Add(pair.Key, pair.Value);
        }
    }

    public void UpdateInven(ref Protocol.Changed_ItemInfo_Equip_ changedItemInfo)
    {
        // Equip changes carry their inventory type inside the item position.
        Protocol.INV_TYPE invType = changedItemInfo._kItemPos.f_inv_type;

        Inventory inven;
        // An unknown inventory type drops the change silently, with no event.
        if (!_kContInven.TryGetValue(invType, out inven))
            return;

        INVENTORY_CHANGED_TYPE type;
        inven.UpdateInven(ref changedItemInfo, out type);

        // Raised after the Inventory has applied the change, so handlers that read storage see the
        // new state.
        if (InventoryChanged != null)
        {
            var invPos = changedItemInfo._kItemPos.f_inv_pos;
            var invArgs = new InventoryChangedEventArgs(invType, invPos, type, changedItemInfo._bIsNewItem);
            InventoryChanged(this, invArgs);
        }
    }

    public void UpdateInven(ref Protocol.Changed_ItemInfo_ETC_ changedItemInfo)
    {
        // ETC changes name the inventory type directly instead of through an item position.
        Protocol.INV_TYPE invType = changedItemInfo._eInvType;

        Inventory inven;
        if (!_kContInven.TryGetValue(invType, out inven))
            return;

        INVENTORY_CHANGED_TYPE type;
        inven.UpdateInven(ref changedItemInfo, out type);

        if (InventoryChanged != null)
        {
            // For ETC items the event's position field carries the item number, while the equip
            // overload sends the slot position.
            var invPos = changedItemInfo._kItemNo;
            var invArgs = new InventoryChangedEventArgs(invType, invPos, type, changedItemInfo._bIsNewItem);
            InventoryChanged(this, invArgs);
        }
    }

    public bool GetInven(Protocol.INV_TYPE type, out Inventory inven)
    {
        return _kContInven.TryGetValue(type, out inven);
    }
    
    public IObservable<DictionaryAddEvent<int, IItemDataBase>> ObserveAddFromInven(Protocol.INV_TYPE invType = Protocol.INV_TYPE.NONE)
    {
        // NONE selects all inventories: their add streams are merged, and Publish().RefCount()
        // shares one upstream subscription among concurrent subscribers, disconnecting when the
        // last one leaves. The merge follows the Inventory objects present when it subscribes, so
        // ones created later by Clear() are not observed.
        if (object.Equals(invType, Protocol.INV_TYPE.NONE))
        {
            return _kContInven.Values.Select(e => e.Items.ObserveAdd())
                .Merge()
                .Publish()
                .RefCount();
        }
        
        Inventory inven;
        // A type with no inventory yields an empty stream that completes at once.
        return _kContInven.TryGetValue(invType, out inven) 
            ? inven.Items.ObserveAdd().Publish().RefCount() 
            : Observable.Empty<DictionaryAddEvent<int, IItemDataBase>>();
    }

    public IObservable<DictionaryRemoveEvent<int, IItemDataBase>> ObserveRemoveFromInven(Protocol.INV_TYPE invType = Protocol.INV_TYPE.NONE)
    {
        if (object.Equals(invType, Protocol.INV_TYPE.NONE))
        {
            // Same selection rules as ObserveAddFromInven, for removals.
            return _kContInven.Values.Select(e => e.Items.ObserveRemove())
                .Merge()
                .Publish()
                .RefCount();         
        }

        Inventory inven;
        return _kContInven.TryGetValue(invType, out inven)
            ? inven.Items.ObserveRemove().Publish().RefCount()
            : Observable.Empty<DictionaryRemoveEvent<int, IItemDataBase>>();
    }

    public IObservable<DictionaryReplaceEvent<int, IItemDataBase>> ObserveReplaceFromInven(Protocol.INV_TYPE invType = Protocol.INV_TYPE.NONE)
    {
        if (object.Equals(invType, Protocol.INV_TYPE.NONE))
        {
            // Same selection rules as ObserveAddFromInven, for replacements.
            return _kContInven.Values.Select(e => e.Items.ObserveReplace())
                .Merge()
                .Publish()
                .RefCount();
        }

        Inventory inven;
        return _kContInven.TryGetValue(invType, out inven)
            ? inven.Items.ObserveReplace().Publish().RefCount()
            : Observable.Empty<DictionaryReplaceEvent<int, IItemDataBase>>();
    }

    public IObservable<Unit> ObserveResetFromInven(Protocol.INV_TYPE invType = Protocol.INV_TYPE.NONE)
    {
        if (object.Equals(invType, Protocol.INV_TYPE.NONE))
        {
            // Same selection rules as ObserveAddFromInven, for resets.
            return _kContInven.Values.Select(e => e.Items.ObserveReset())
                .Merge()
                .Publish()
                .RefCount();         
        }
        
        Inventory inven;
        return _kContInven.TryGetValue(invType, out inven)
            ? inven.Items.ObserveReset().Publish().RefCount()
            : Observable.Empty<Unit>();
    }

    public IDictionary<int, IItemDataBase> GetItems(Protocol.INV_TYPE invType)
    {
        // Indexer lookup: throws KeyNotFoundException for a type with no inventory, unlike the
        // TryGet-style readers.
        return _kContInven[invType].Items;
    }

    public bool TryGetItemByItemID(Protocol.INV_TYPE invType, int itemID, out IItemDataBase itemdata)
    {
        itemdata = null;
        
        Inventory inven;
        if (GetInven(invType, out inven) == false)
            return false;

        // Linear scan that returns the first item whose ItemNo matches, since items are keyed by
        // slot, not by item number.
        itemdata = inven.Items.Values.FirstOrDefault(e => Equals(e.ItemNo, itemID));
        return itemdata != null;
    }

    public bool GetExtensionInvenCount(Protocol.INV_TYPE type, out short count)
    {
        return _kContMaxInvenCount.TryGetValue(type, out count);
    }

    public bool GetMoney(Protocol.MONEY_TYPE type, out long value)
    {
        return _kContMoney.TryGetValue(type, out value);
    }

    public void SetInven(ref Dictionary<Protocol.INV_TYPE, Protocol.InvenEquip> invenList)
    {
        // Existing Inventory objects are reinitialized in place, so streams already obtained from
        // them keep working; a new type gets a new Inventory built with the current _defItem.
        foreach (KeyValuePair<Protocol.INV_TYPE, Protocol.InvenEquip> pair in invenList)
        {
           Inventory invenData;
           if (!_kContInven.TryGetValue(pair.Key, out invenData))
           {
               invenData = new Inventory(pair.Key, _defItem);
               invenData.InitInven(pair.Value._kContItemEquip);
               _kContInven.Add(pair.Key, invenData);
           }
           else
           {
               invenData.InitInven(pair.Value._kContItemEquip);
           }
        }
    }

    public void SetInven(ref Dictionary<Protocol.INV_TYPE, Protocol.InvenETC> invenList)
    {
        // Same as the equip overload, using the ETC item container.
        foreach (KeyValuePair<Protocol.INV_TYPE, Protocol.InvenETC> pair in invenList)
        {
            Inventory invenData;
            if (!_kContInven.TryGetValue(pair.Key, out invenData))
            {
                invenData = new Inventory(pair.Key, _defItem);
                invenData.InitInven(pair.Value._kContItemETC);
                _kContInven.Add(pair.Key, invenData);
            }
            else
            {
                invenData.InitInven(pair.Value._kContItemETC);
            }
        }
    }
    
    /// <summary>
    /// The true flag on Obsolete makes any call to a member marked this way a compile error.
    /// </summary>
    [System.Obsolete("ExteriorStateModel로 대체되어야 함", true)]
    public void SetWearColorPick(ref Dictionary<Protocol.EXTERIOR_TYPE, byte> kContWearColorPick)
    {
        foreach (KeyValuePair<Protocol.EXTERIOR_TYPE, byte> pair in kContWearColorPick)
        {
            byte index = 0;
            if (_kContWearColorPick.TryGetValue(pair.Key, out index))
            {
                _kContWearColorPick[pair.Key] = pair.Value;
            }
            else
            {
                _kContWearColorPick.Add(pair.Key, pair.Value);
            }
        }
        // Fires once after all entries are applied, not once per entry.
        WhenChangedWearColorPick.Execute();
    }

    [System.Obsolete("ExteriorStateModel로 대체되어야 함", true)]
    public bool TryGetWearColorPick(Protocol.EXTERIOR_TYPE exteriorType, out byte pickIndex)
    {
        return _kContWearColorPick.TryGetValue(exteriorType, out pickIndex);
    }

    public void SetRune(ref Dictionary<Protocol.RUNE_TYPE, Protocol.RuneData_Common_> kContRune)
    {
        // First pass resets every rune type to level 0 with six closed gem slots whose categories
        // come from the table, so runes missing from the snapshot end up cleared. It expects
        // JemLevels and JewelCategorySlots to hold at least six entries.
        for (Protocol.RUNE_TYPE type = Protocol.RUNE_TYPE.NONE; type < Protocol.RUNE_TYPE.MAX; ++type)
        {
            IRuneData runeData = null;
            if (GetRuneData(type, out runeData))
            {
                DefRuneTable.Rune.Data defRuneData = _defRune.FindRuneData(type);
                if (defRuneData == null)
                {
                    // A missing table row is logged for every type except NONE; either way the
                    // rune is left as it was.
                    if (type != Protocol.RUNE_TYPE.NONE)
                        Debug.LogError("Def Rune Table not find : " + type);
                    continue;
                }

                runeData.Level = 0;
                if (0 < runeData.Level)
                    runeData.Data = defRuneData;

                for (int i = 0; i < 6; i++)
                {
                    runeData.JemLevels[i].Level = 0;
                    runeData.JemLevels[i].JewelCategory = defRuneData.JewelCategorySlots[i];
                    runeData.JemLevels[i].IsOpen = false;
                }
            }
        }

        // Second pass writes the server snapshot over the reset state.
        foreach (var pair in kContRune)
        {
            IRuneData runeData = null;
            if (GetRuneData(pair.Key, out runeData))
            {
                DefRuneTable.Rune.Data defRuneData = _defRune.FindRuneData(pair.Key);
                if (defRuneData == null)
                {
                    if (pair.Key != Protocol.RUNE_TYPE.NONE)
                        Debug.LogError("Def Rune Table not find : " + pair.Key);
                    continue;
                }

                // Data is assigned only for levels above 0, so a level-0 rune keeps its previous
                // Data.
                runeData.Level = pair.Value._byRuneLv;
                if (0 < runeData.Level)
                    runeData.Data = defRuneData;

                // A size mismatch is logged. The loop below stops at the shortest of the server's
                // gem count, the rune's gem slots and the table's slots.
                if (runeData.JemLevels.Count != pair.Value._kContJam.Count)
                {
                    Debug.LogError("Rune Jem Size not Match");
                }

                // Example: 6 server gems, 6 rune slots, 6 categories and 5 unlock levels give a
                // count of 5, so slots 0 to 4 are written and slot 5 keeps the first pass's
                // values.
                int jemCount = Math.Min(Math.Min(pair.Value._kContJam.Count, runeData.JemLevels.Count),
                    Math.Min(defRuneData.JewelCategorySlots.Count(), defRuneData.OpenLvSlots.Count()));
                for (int i = 0; i < jemCount; i++)
                {
                    runeData.JemLevels[i].Level = pair.Value._kContJam[i];
                    runeData.JemLevels[i].JewelCategory = defRuneData.JewelCategorySlots[i];
                    // A slot opens when its unlock level is at most the rune level: with
                    // OpenLvSlots [1, 5, 10] and level 5, slots 0 and 1 open. Slots are only
                    // opened here; the first pass closes them.
                    if (defRuneData.OpenLvSlots[i] <= runeData.Level)
                        runeData.JemLevels[i].IsOpen = true;
                }
            }
        }
    }

    public bool GetRuneData(Protocol.RUNE_TYPE type, out IRuneData data)
    {
        return _kContRune.TryGetValue(type, out data);
    }

    public bool UpdateRune(ref Protocol.Changed_Rune_ changedRuneInfo)
    {
        // Returns false without changes when either the table or the storage lacks this rune type.
        DefRuneTable.Rune.Data defRuneData = _defRune.FindRuneData(changedRuneInfo._eRuneType);
        if (defRuneData == null)
        {
            return false;
        }

        IRuneData runeData;
        if (!_kContRune.TryGetValue(changedRuneInfo._eRuneType, out runeData))
        {
            return false;
        }

        // Unlike SetRune, Data is set here even at level 0.
        runeData.Data = defRuneData;
        runeData.Level = changedRuneInfo._kRuneData_New._byRuneLv;
        // Slots whose unlock level is reached are opened and take the new gem level, while locked
        // slots keep their earlier flag and level. Example: unlock levels [1, 3, 6] and new level
        // 3 update slots 0 and 1. OpenLvSlots and the new gem list are read up to JemLevels.Count.
        for (int i = 0; i < runeData.JemLevels.Count; i++)
        {
            if (runeData.Level >= runeData.Data.OpenLvSlots[i])
            { 
                runeData.JemLevels[i].IsOpen = true;
                runeData.JemLevels[i].Level = changedRuneInfo._kRuneData_New._kContJam[i];
            }
        }
        
        // Named after the rune type, like the per-type change names used for money and stones.
        OnPropertyChanged(changedRuneInfo._eRuneType.ToString());
        return true;
    }

    public void CopyStone(Dictionary<Protocol.STONE_TYPE, StoneData> stoneDic)
    {
        // Only stored types are updated, by copying into the existing StoneData. Each copied entry
        // raises a change named after STONE_TYPE.MIN, not after the entry's own type.
        stoneDic.Each(e =>
        {
            StoneData data;
            if (_kContStone.TryGetValue(e.Key, out data))
            {
                data.Copy(e.Value);
                OnPropertyChanged(Protocol.STONE_TYPE.MIN.ToString());
            }
        });
    }

    public void SetStone(ref Dictionary<Protocol.STONE_TYPE, Protocol.StoneData_Common_> kContStone)
    {
        foreach (var pair in kContStone)
        {
            // pair.Value is a property and can't be passed by ref, so it is copied into a local
            // first.
            var struStone = pair.Value;
            UpdateStone(pair.Key, ref struStone);
        }
    }

    internal void UpdateStone(Protocol.STONE_TYPE stoneType, ref Protocol.StoneData_Common_ newStone)
    {
        // Unknown stone types are ignored, with no change raised.
        if(!_kContStone.ContainsKey(stoneType))
            return;
            
        // Updated in place, so StoneData references from GetStoneData show the new values.
        _kContStone[stoneType].Update(newStone);

        OnPropertyChanged(stoneType.ToString());
    }

    public bool GetStoneData(Protocol.STONE_TYPE type, out StoneData data)
    {
        return _kContStone.TryGetValue(type, out data);
    }

    public bool GetItemDataBase(Protocol.INV_TYPE invType, int invIndex, out IItemDataBase itemdata)
    {
        itemdata = null;

        Inventory inven;
        if (!GetInven(invType, out inven))
            return false;

        // invIndex is the key in the inventory's item dictionary.
        return inven.Items.TryGetValue(invIndex, out itemdata);
    }

    public bool GetEquipItemData(Protocol.INV_TYPE invType, int invIndex, out ItemDataEquip itemdata)
    {
        itemdata = null;

        Inventory inven;
        if (!GetInven(invType, out inven))
            return false;

        IItemDataBase data;
        if (!inven.Items.TryGetValue(invIndex, out data))
            return false;
  
        // An item that is not an ItemDataEquip gives null and false even though the slot is
        // filled.
        itemdata = data as ItemDataEquip;
        return itemdata != null;
    }


    public void InvenStorageChanges()
    {
    }

    public bool IsTheMoneyEnough(Protocol.MONEY_TYPE moneyType, int amount)
    {
        // For event diamonds the check counts the event and cash balances together, and a missing
        // balance counts as 0. Example: 30 event plus 80 cash against 100 returns true.
        if (moneyType == Protocol.MONEY_TYPE.DIA_EVENT)
        {
            long dia;
            GetMoney(moneyType, out dia);
            long cashDia;
            GetMoney(Protocol.MONEY_TYPE.DIA_CASH, out cashDia);
            return (dia + cashDia >= amount);
        }
        else
        {
            long dia;
            // Other types need a stored balance; a missing entry returns false instead of
            // comparing 0.
            if (!GetMoney(moneyType, out dia))
                return false;
            return (dia >= amount);
        }
    }

    public void Clear() 
    {
        // Each container is emptied and then refilled, which the Add-based Init methods depend on.
        // Inventories are rebuilt last with the current _defItem, and streams or references
        // obtained earlier stay on the old objects.
        _kContMoney.Clear();
        InitMoney();

        _kContMaxInvenCount.Clear();
        InitInvenCount();

        _kContWearColorPick.Clear();
        InitWearColorPick();

        _kContRune.Clear();
        InitInvenRune();

        _kContStone.Clear();
        InitInvenStone();

        _kContInven.Clear();
        InitInven();

    }

    public void Dispose()
    {
        // Stops table updates from reaching this object; stored inventories and balances are left
        // as they are.
        _disposables.Dispose();
    }
}
