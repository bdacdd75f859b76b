/*
 * An equipment item as stored: its id, number, level, vested flag, maker and byte-keyed option
 * sets, one of them active.
 */
using System.Collections.Generic;

namespace Protocol
{
    public struct DB_ItemData_Equip_
    {
        public long _kItemIDX;
        public int _kItemNo;
        public byte _byItemLv;
        public bool _bVested;
        public string _strMaker;
        public byte _byActivateOption;
        public Dictionary<byte, List<ItemOption_>> _kContSafeOption;

        /// <summary>
        /// Null when there are no sets or no set under the active index; e.g. index 2 with keys 0
        /// and 1 gives null.
        /// </summary>
        public List<ItemOption_> GetActivateOption() =>
            _kContSafeOption != null && _kContSafeOption.TryGetValue(_byActivateOption, out var options) ? options : null;
    }
}
