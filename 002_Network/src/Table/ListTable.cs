/*
 * Keeps data rows in the order the constructor's sequence yields them, and a subclass can skip
 * rows through CanAddData. Unlike DictionaryTable, it accepts repeated Index values and offers no
 * lookup by index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Table
{
    public class ListTable<T> : ITable, IEnumerable<T> where T : class, IData
    {
        private readonly List<T> _datas = new List<T>();

        public ListTable(IEnumerable<IData> datas)
        {
            // Cast throws at the first item that is not a T.
            foreach (var data in datas.Cast<T>())
            {
                if (CanAddData(data))
                    _datas.Add(data);
            }
        }

        protected virtual bool CanAddData(T data) => true;

        public virtual int Count => _datas.Count;
        public IEnumerable<TValue> GetValues<TValue>() => _datas.OfType<TValue>();
        public IEnumerator<T> GetEnumerator() => _datas.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
