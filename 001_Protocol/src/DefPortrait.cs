/*
 * Builds a keyed table of portrait rows, each holding an index plus the atlas and sprite names
 * read from Unity-serialized fields; the constructor hands every row to the DictionaryTable base
 * unchanged.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 장착골라서 인벤하단에 보이는 캐릭터 테이블
/// </summary>
public class DefPortrait : Table.DictionaryTable<DefPortrait.Data>
{
    public DefPortrait(IEnumerable<Table.IData> datas) : base(datas)
	{
		
	}

    #region Member Function Or Variable'

    /// <summary>
    /// One shared empty row (index 0, null atlas and sprite) that callers can hand out in place of
    /// null.
    /// </summary>
    public static Data NullData = new Data();

    #endregion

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
        [SerializeField] private string _atlas;
        public string Atals
        {
            get { return _atlas; }
            private set { _atlas = value; }
        }

        [SerializeField] private string _sprite;
        public string Sprite
        {
            get { return _sprite; }
            private set { _sprite = value; }
        }
    }

    #endregion
}
