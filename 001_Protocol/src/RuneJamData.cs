/*
 * Holds a rune and its jewel slots. RuneJamData is a plain mutable slot with a jewel category,
 * level, open flag and item. RuneData owns a fixed list of six such slots together with the rune
 * number, type, level and table row, and assigning a new table row refreshes the number and type.
 */
using System;
using System.Collections.Generic;

using UniRx;
using UnityEngine;

public class RuneJamData : IRuneJemData
{
	private Protocol.JEWEL_CATEGORY _jewelCategory;
	private byte _level = 0;
	IItemData _itemData;
	bool _isOpen;
	public RuneJamData()
	{
		_itemData = null;
		_level = 0;
		_jewelCategory = Protocol.JEWEL_CATEGORY.NONE;
		_isOpen = false;
	}

	public Protocol.JEWEL_CATEGORY JewelCategory
	{
		get { return _jewelCategory; }
		set { _jewelCategory = value; }
	}

	public byte Level
	{
		get { return _level; }
		set { _level = value; }
	}

	public IItemData ItemData
	{
		get { return _itemData; }
		set { _itemData = value; }
	}

	public bool IsOpen
	{
		get { return _isOpen; }
		set { _isOpen = value; }
	}

}

public class RuneData : IRuneData
{
	private const int MAX_JEM_COUNT = 6;
	private int _runeNo;
	private byte _level;
	private Protocol.RUNE_TYPE _runeType;
    private DefRuneTable.Rune.Data _data;
    private List<IRuneJemData> _jemLevels;

	/// <summary>
	/// Reads the first six entries of the row's JewelCategorySlots, so the row needs at least six;
	/// every slot starts closed at level 0.
	/// </summary>
	public RuneData(ref DefRuneTable.Rune.Data Data)
	{
		_jemLevels = new List<IRuneJemData>();

		for (int i = 0; i < MAX_JEM_COUNT; i++)
		{
			var jem = new RuneJamData()
			{
				JewelCategory = Data.JewelCategorySlots[i],
				IsOpen = false,
				Level = 0
			};
			_jemLevels.Add(jem);
		}

		_data = Data;
		_runeNo = _data.Index;
		_runeType = _data.RUNE_TYPE;
	}

	/// <summary>
	/// An empty rune: six blank slots, no table row, number 0 and type NONE.
	/// </summary>
	public RuneData()
	{
		_jemLevels = new List<IRuneJemData>();

		for (int i = 0; i < MAX_JEM_COUNT; i++)
		{
			var jem = new RuneJamData();
			_jemLevels.Add(jem);
		}

		_data = null;
		_runeNo = 0;
		_runeType = Protocol.RUNE_TYPE.NONE;
	}

	public int RuneNo
    {
        get
        {
            return _runeNo;
        }
    }

	public byte Level
    {
        get
        {
            return _level;
        }
        set
        {
            _level = value;
        }
    }

	public Protocol.RUNE_TYPE RUNE_TYPE
    {
        get
        {
			return _runeType;
        }
    }

	public DefRuneTable.Rune.Data Data
    {
        get { return _data; }
        // Assigning null keeps the previous number and type, since Init does nothing; the jewel
        // slots are not rebuilt in either case.
        set
        {
			_data = value;
			Update();
        }
    }

	public List<IRuneJemData> JemLevels
    {
        get
        {
            return _jemLevels;
        }
    }

	private static void Init()
	{
	}

	private void Update()
	{
		if (_data != null)
		{
			_runeNo = _data.Index;
			_runeType = _data.RUNE_TYPE;
		}
		else
		{
			Init();
		}
	}

}
