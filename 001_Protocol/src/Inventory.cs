/*
 * Keeps one client-side inventory of a given type as a reactive dictionary. One of the two
 * InitInven overloads fills it, and the matching UpdateInven overload then applies each change
 * record. Equipment inventories are keyed by inventory position and etc inventories by item
 * number. Equipment entries with the same item number share one ReactiveProperty counter, which
 * the add, modify and remove paths raise or lower, so each copy reports how many of that item
 * number are held.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;
using Protocol;

public class Inventory
{
	private readonly DefItem _defItem;
	private readonly ReactiveDictionary<int, IItemDataBase> _items = new ReactiveDictionary<int, IItemDataBase>();
	public ReactiveDictionary<int, IItemDataBase> Items
	{
		get
		{
			return _items;
		}
	}

	public INV_TYPE InvenType { get; private set; }

	public Inventory(INV_TYPE type, DefItem defItem)
	{
		InvenType = type;
		_defItem = defItem;
	}

	/// <summary>
	/// Scans the entries for the first one with this item number, so it works with either keying
	/// but costs a full pass; returns false with null when nothing matches.
	/// </summary>
	public bool TryGet(int itemNo, out IItemDataBase itemDataBase)
	{
		foreach(var item in _items)
		{
			if(item.Value.ItemNo == itemNo)
			{
				itemDataBase = item.Value;
				return true;
			}
		}
		itemDataBase = null;
		return false;
	}

	public void InitInven(Dictionary<short, DB_ItemData_Equip_> equipItems)
	{
		_items.Clear();

		foreach(var item in equipItems)
		{
			var equipItem = item.Value;
			var itemNo = item.Value._kItemNo;
			var itemData = _defItem.FindItemData(itemNo);
			// Shares the counter of an entry already added with the same item number, or starts a
			// fresh one at 0. Two entries of item 500 end up with one counter reading 2.
			var reactiveChangedItemCount = GetObserveEquipItemCount(itemNo);
			++reactiveChangedItemCount.Value;
			IItemDataBase itemDataBase = new ItemDataEquip(ref equipItem, itemData, reactiveChangedItemCount);

			_items.Add(item.Key, itemDataBase);
		}
	}

	public void InitInven(Dictionary<int, int> etcItems)
	{
		_items.Clear();

		foreach(var item in etcItems)
		{
			var itemData = _defItem.FindItemData(item.Key);
			IItemDataBase itemDataBase = new ItemDataETC(item.Key, item.Value, itemData);

			_items.Add(item.Key, itemDataBase);
		}
	}

	/// <summary>
	/// Searches the current entries, so call it before adding the entry it counts for, or it would
	/// find that entry's own counter. The matching entry is treated as equipment.
	/// </summary>
	private ReactiveProperty<int> GetObserveEquipItemCount(int itemID)
	{
		if(_items.Any(e => Equals(e.Value.ItemNo, itemID)))
		{
			var itemDataBase = _items.First(e => Equals(e.Value.ItemNo, itemID));
			var equipItemData = itemDataBase.Value as IItemDataEquip;
			return equipItemData.ObservableItemCount;
		}
		return new ReactiveProperty<int>();
	}

	private static ReactiveProperty<int> GetObserveEquipItemCount(IItemDataBase itemDataBase)
	{
		var equipItemData = itemDataBase as IItemDataEquip;
		return equipItemData.ObservableItemCount;
	}

	public void UpdateInven(ref Changed_ItemInfo_Equip_ changedItemInfo, out INVENTORY_CHANGED_TYPE changedType)
	{
		var item_Pos = changedItemInfo._kItemPos.f_inv_pos;
		var item_No = changedItemInfo._kItemInst_New._kItemNo;
		// A new instance with item number 0 means the slot at this position is now empty.
		if(item_No == 0)
		{
			RemoveEquipItem(item_Pos, out changedType);
		}
		else
		{
			IItemDataBase itemDataBase;
			if(Items.TryGetValue(item_Pos, out itemDataBase))
			{
				ModifyEquipItem(ref changedItemInfo, itemDataBase, out changedType);
			}
			else
			{
				AddEquipItem(ref changedItemInfo, out changedType);
			}
		}
	}

	private void RemoveEquipItem(short itemPos, out INVENTORY_CHANGED_TYPE changedType)
	{
		if(_items.ContainsKey(itemPos))
		{
			// Lowers the counter shared with the other copies of this item number before the entry
			// goes.
			_items[itemPos].ItemCount -= 1;
			_items.Remove(itemPos);
			changedType = INVENTORY_CHANGED_TYPE.REMOVE;
		}
		else
		{
			changedType = INVENTORY_CHANGED_TYPE.NONE;
			Debug.LogErrorFormat("RemoveEquipItem 없는 아이템을 지우려고 시도 InvType:{0} itemPos:{1}", InvenType, itemPos);
		}
	}

	private void ModifyEquipItem(ref Changed_ItemInfo_Equip_ changedItemInfo, IItemDataBase itemDataBase, out INVENTORY_CHANGED_TYPE changedType)
	{
		var itemPos = changedItemInfo._kItemPos.f_inv_pos;
		var itemNo = changedItemInfo._kItemInst_New._kItemNo;
		// A replacement by the same item number keeps the old entry's counter and leaves its value
		// unchanged; another item number takes one off the old item's count and counts the new one
		// with its copies.
		var reactiveItemCount = GetObserveEquipItemCount(itemDataBase);
		if(itemDataBase.ItemNo != itemNo)
		{
			reactiveItemCount.Value -= 1;
			// Looked up while the old entry still sits at this position; its different item number
			// keeps it from matching.
			reactiveItemCount = GetObserveEquipItemCount(itemNo);
			++reactiveItemCount.Value;
		}
		var pItemData = _defItem.FindItemData(itemNo);

		var newItemDataEquip = new ItemDataEquip(ref changedItemInfo._kItemInst_New, pItemData, reactiveItemCount);
		// Uses Remove then Add rather than an indexer write, so listeners get a removal and an
		// addition for the position.
		_items.Remove(itemPos);
		_items.Add(itemPos, newItemDataEquip);
		changedType = INVENTORY_CHANGED_TYPE.MODIFY;
	}

	private void AddEquipItem(ref Changed_ItemInfo_Equip_ changedItemInfo, out INVENTORY_CHANGED_TYPE changedType)
	{
		var itemPos = changedItemInfo._kItemPos.f_inv_pos;
		var itemNo = changedItemInfo._kItemInst_New._kItemNo;
		var itemData = _defItem.FindItemData(itemNo);
		// A failed table lookup returns the NullItemData sentinel, and the change is then dropped
		// as NONE.
		if(DefItem.NullItemData == itemData)
		{
			Debug.LogError("Item not find Table. ID : " + itemNo);
			changedType = INVENTORY_CHANGED_TYPE.NONE;
			return;
		}
		var reactiveChangedItemCount = GetObserveEquipItemCount(itemNo);
		var newItemDataEquip = new ItemDataEquip(ref changedItemInfo._kItemInst_New, itemData, reactiveChangedItemCount);
		_items.Remove(itemPos);
		_items.Add(itemPos, newItemDataEquip);
		// Raised only after the entry is in the dictionary. With one copy of an item already
		// counted at 1, adding a second brings both to 2.
		++reactiveChangedItemCount.Value;
		changedType = INVENTORY_CHANGED_TYPE.ADD;
	}


	public void UpdateInven(ref Changed_ItemInfo_ETC_ changedItemInfo, out INVENTORY_CHANGED_TYPE changedType)
	{
		var itemNo = changedItemInfo._kItemNo;
		changedType = INVENTORY_CHANGED_TYPE.MODIFY;
		// A previous count of 0 takes precedence over a new count of 0, so 0 to 0 is ADD, while 3
		// to 5 stays MODIFY.
		if(changedItemInfo._kItemCount_Prev == 0)
			changedType = INVENTORY_CHANGED_TYPE.ADD;
		else if(changedItemInfo._kItemCount_New == 0)
			changedType = INVENTORY_CHANGED_TYPE.REMOVE;

		IItemDataBase temp;
		if(_items.TryGetValue(itemNo, out temp))
		{
			// The count is written even for a removal, so subscribers see the new count before the
			// entry is removed.
			temp.ItemCount = changedItemInfo._kItemCount_New;
		}

		switch(changedType)
		{
			case INVENTORY_CHANGED_TYPE.ADD:
				if(temp == null)
				{
					var itemData = _defItem.FindItemData(itemNo);
					if(DefItem.NullItemData == itemData)
					{
						Debug.LogError("Item not find ID : " + itemNo);
						return;
					}
					IItemDataBase itemDataBase = new ItemDataETC(itemNo, changedItemInfo._kItemCount_New, itemData);
					_items.Add(itemNo, itemDataBase);
				}

				break;
			case INVENTORY_CHANGED_TYPE.MODIFY:
				break;
			case INVENTORY_CHANGED_TYPE.REMOVE:
				_items.Remove(itemNo);
				break;
		}
	}
}
