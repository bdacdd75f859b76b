/*
 * Keeps data rows keyed by their Index. The rows are loaded once, from the sequence passed to the
 * constructor, and a subclass can drop rows by overriding CanAddData. Lookups by index go straight
 * to the dictionary, and GetValues filters the stored rows by type.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Table
{
    public class DictionaryTable<T> : ITable, IEnumerable<KeyValuePair<int, T>> where T : class, IData
    {
        private readonly Dictionary<int, T> _datas = new Dictionary<int, T>();

        public DictionaryTable(IEnumerable<IData> datas)
        {
            // Cast throws InvalidCastException at the first item that is not a T, so every item
            // passed in must be of the table's row type.
            foreach (var data in datas.Cast<T>())
            {
                if (CanAddData(data))
                    _datas.Add(data.Index, data);
            }
        }

        protected virtual bool CanAddData(T data) => true;

        public int Count => _datas.Count;
        public IEnumerable<T> Values => _datas.Values;
        public bool ContainsKey(int index) => _datas.ContainsKey(index);
        public bool TryGetValue(int index, out T data) => _datas.TryGetValue(index, out data);
        /// <summary>
        /// Gives null for an absent index instead of throwing, which the class constraint on T
        /// allows.
        /// </summary>
        public T FindData(int index) => _datas.TryGetValue(index, out var data) ? data : null;
        public IEnumerable<TValue> GetValues<TValue>() => _datas.Values.OfType<TValue>();
        public IEnumerator<KeyValuePair<int, T>> GetEnumerator() => _datas.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
