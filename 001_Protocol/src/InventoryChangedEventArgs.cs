/*
 * Carries one inventory change to event handlers: which inventory, which position, what kind of
 * change and whether the item is new, all set once in the constructor and read-only afterwards.
 */
using System;
using Protocol;

// ReSharper disable once CheckNamespace
public class InventoryChangedEventArgs : EventArgs
{
	private readonly global::Protocol.INV_TYPE _invType;
	public global::Protocol.INV_TYPE InvenType => _invType;

	private readonly int _invPos;
	public int InvenPos => _invPos;

	private readonly INVENTORY_CHANGED_TYPE _changedType;
	public INVENTORY_CHANGED_TYPE ChangedType => _changedType;

	private readonly bool _isNewItem;
	public bool IsNewItem => _isNewItem;
	
	public InventoryChangedEventArgs(global::Protocol.INV_TYPE type, int pos, INVENTORY_CHANGED_TYPE changedType, bool isNewItem)
	{
		_invType = type;
		_invPos = pos;
		_changedType = changedType;
		_isNewItem = isNewItem;
	}
}
