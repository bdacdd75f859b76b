// Stand-in for UniRx's ReactiveCollection and ReactiveDictionary: real collections; the dictionary reports its changes, on System.Reactive.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Rx = System.Reactive.Subjects;

namespace UniRx
{
    public struct CollectionAddEvent<T>
    {
        public CollectionAddEvent(int index, T value) { Index = index; Value = value; }
        public int Index { get; }
        public T Value { get; }
    }

    public struct CollectionRemoveEvent<T>
    {
        public CollectionRemoveEvent(int index, T value) { Index = index; Value = value; }
        public int Index { get; }
        public T Value { get; }
    }

    public struct CollectionReplaceEvent<T>
    {
        public CollectionReplaceEvent(int index, T oldValue, T newValue) { Index = index; OldValue = oldValue; NewValue = newValue; }
        public int Index { get; }
        public T OldValue { get; }
        public T NewValue { get; }
    }

    /// <summary>
    /// Unlike UniRx, this interface and the collection below offer no ObserveCountChanged or
    /// ObserveMove, and no Move method.
    /// </summary>
    public interface IReadOnlyReactiveCollection<T> : IEnumerable<T>
    {
        int Count { get; }
        T this[int index] { get; }
        IObservable<CollectionAddEvent<T>> ObserveAdd();
        IObservable<CollectionRemoveEvent<T>> ObserveRemove();
        IObservable<CollectionReplaceEvent<T>> ObserveReplace();
        IObservable<Unit> ObserveReset();
    }

    public interface IReactiveCollection<T> : IList<T>, IReadOnlyReactiveCollection<T>
    {
        new int Count { get; }
        new T this[int index] { get; set; }
    }

    public class ReactiveCollection<T> : Collection<T>, IReactiveCollection<T>
    {
        readonly Rx.Subject<CollectionAddEvent<T>> _add = new Rx.Subject<CollectionAddEvent<T>>();
        readonly Rx.Subject<CollectionRemoveEvent<T>> _remove = new Rx.Subject<CollectionRemoveEvent<T>>();
        readonly Rx.Subject<CollectionReplaceEvent<T>> _replace = new Rx.Subject<CollectionReplaceEvent<T>>();
        readonly Rx.Subject<Unit> _reset = new Rx.Subject<Unit>();

        public ReactiveCollection() { }
        /// <summary>
        /// A null sequence fails in the foreach with NullReferenceException in this stub, whereas
        /// UniRx checks for it and throws ArgumentNullException.
        /// </summary>
        public ReactiveCollection(IEnumerable<T> items) { foreach (var item in items) Items.Add(item); }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            _add.OnNext(new CollectionAddEvent<T>(index, item));
        }

        protected override void RemoveItem(int index)
        {
            var old = this[index];
            base.RemoveItem(index);
            _remove.OnNext(new CollectionRemoveEvent<T>(index, old));
        }

        protected override void SetItem(int index, T item)
        {
            var old = this[index];
            base.SetItem(index, item);
            _replace.OnNext(new CollectionReplaceEvent<T>(index, old, item));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            _reset.OnNext(Unit.Default);
        }

        public IObservable<CollectionAddEvent<T>> ObserveAdd() => _add;
        public IObservable<CollectionRemoveEvent<T>> ObserveRemove() => _remove;
        public IObservable<CollectionReplaceEvent<T>> ObserveReplace() => _replace;
        public IObservable<Unit> ObserveReset() => _reset;
    }

    public struct DictionaryAddEvent<TKey, TValue>
    {
        public DictionaryAddEvent(TKey key, TValue value) { Key = key; Value = value; }
        public TKey Key { get; }
        public TValue Value { get; }
    }

    public struct DictionaryRemoveEvent<TKey, TValue>
    {
        public DictionaryRemoveEvent(TKey key, TValue value) { Key = key; Value = value; }
        public TKey Key { get; }
        public TValue Value { get; }
    }

    public struct DictionaryReplaceEvent<TKey, TValue>
    {
        public DictionaryReplaceEvent(TKey key, TValue oldValue, TValue newValue) { Key = key; OldValue = oldValue; NewValue = newValue; }
        public TKey Key { get; }
        public TValue OldValue { get; }
        public TValue NewValue { get; }
    }

    /// <summary>
    /// Unlike UniRx's interface, this one gives only enumeration and ObserveReplace: no Count,
    /// ContainsKey or TryGetValue, and no add, remove, reset or count-change streams.
    /// </summary>
    public interface IReadOnlyReactiveDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, TValue>>
    {
        IObservable<DictionaryReplaceEvent<TKey, TValue>> ObserveReplace();
    }

    /// <summary>
    /// The class itself has ObserveAdd, ObserveRemove and ObserveReset but, unlike UniRx, no
    /// ObserveCountChanged.
    /// </summary>
    public class ReactiveDictionary<TKey, TValue> : IDictionary<TKey, TValue>, IReadOnlyReactiveDictionary<TKey, TValue>
    {
        readonly Dictionary<TKey, TValue> _inner;
        readonly Rx.Subject<DictionaryAddEvent<TKey, TValue>> _add = new Rx.Subject<DictionaryAddEvent<TKey, TValue>>();
        readonly Rx.Subject<DictionaryRemoveEvent<TKey, TValue>> _remove = new Rx.Subject<DictionaryRemoveEvent<TKey, TValue>>();
        readonly Rx.Subject<DictionaryReplaceEvent<TKey, TValue>> _replace = new Rx.Subject<DictionaryReplaceEvent<TKey, TValue>>();
        readonly Rx.Subject<Unit> _reset = new Rx.Subject<Unit>();

        public ReactiveDictionary() : this((IEqualityComparer<TKey>)null) { }
        public ReactiveDictionary(IEqualityComparer<TKey> comparer) { _inner = new Dictionary<TKey, TValue>(comparer); }

        public TValue this[TKey key]
        {
            get => _inner[key];
            set
            {
                if (_inner.TryGetValue(key, out var old))
                {
                    _inner[key] = value;
                    _replace.OnNext(new DictionaryReplaceEvent<TKey, TValue>(key, old, value));
                }
                else Add(key, value);
            }
        }

        public int Count => _inner.Count;
        public ICollection<TKey> Keys => _inner.Keys;
        public ICollection<TValue> Values => _inner.Values;
        public bool IsReadOnly => false;

        public void Add(TKey key, TValue value)
        {
            _inner.Add(key, value);
            _add.OnNext(new DictionaryAddEvent<TKey, TValue>(key, value));
        }

        public bool Remove(TKey key)
        {
            if (!_inner.Remove(key, out var old)) return false;
            _remove.OnNext(new DictionaryRemoveEvent<TKey, TValue>(key, old));
            return true;
        }

        public void Clear()
        {
            _inner.Clear();
            _reset.OnNext(Unit.Default);
        }

        public bool ContainsKey(TKey key) => _inner.ContainsKey(key);
        public bool TryGetValue(TKey key, out TValue value) => _inner.TryGetValue(key, out value);
        public Dictionary<TKey, TValue>.Enumerator GetEnumerator() => _inner.GetEnumerator();
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => _inner.GetEnumerator();
        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item) => Add(item.Key, item.Value);
        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_inner).Contains(item);
        void ICollection<KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex) => ((ICollection<KeyValuePair<TKey, TValue>>)_inner).CopyTo(array, arrayIndex);
        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item) => ((ICollection<KeyValuePair<TKey, TValue>>)_inner).Contains(item) && Remove(item.Key);

        public IObservable<DictionaryAddEvent<TKey, TValue>> ObserveAdd() => _add;
        public IObservable<DictionaryRemoveEvent<TKey, TValue>> ObserveRemove() => _remove;
        public IObservable<DictionaryReplaceEvent<TKey, TValue>> ObserveReplace() => _replace;
        public IObservable<Unit> ObserveReset() => _reset;
    }
}
