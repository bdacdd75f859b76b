/*
 * Holds an etc item as item number, table data and a count kept in a ReactiveProperty, so each
 * write to ItemCount reaches subscribers of ObservableItemCount.
 */
using System;
using UniRx;
using UnityEngine;
using Protocol;

public class ItemDataETC : IItemDataBase
{
	private readonly int _itemNo;
	private readonly IItemData _itemData;
	private readonly ReactiveProperty<int> _observableItemCount = new ReactiveProperty<int>();

	public int ItemNo => _itemNo;
	public IItemData ItemData => _itemData;

	public int ItemCount
	{
		get { return _observableItemCount.Value; }
		set { _observableItemCount.Value = value; }
	}

	public IObservable<int> ObservableItemCount => _observableItemCount;

	public ItemDataETC(int itemNo, int itemCount, IItemData itemData)
	{
		_itemNo = itemNo;
		ItemCount = itemCount;
		_itemData = itemData;
	}
}
