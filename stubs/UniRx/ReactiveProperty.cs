// Stand-in for UniRx's reactive values (Unit, Pair, ReactiveProperty, ReactiveCommand, subjects, disposables, AddTo), on System.Reactive.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniRx.Triggers;
using Rx = System.Reactive.Subjects;

namespace UniRx
{
    public struct Unit : IEquatable<Unit>
    {
        public static Unit Default => default;
        public bool Equals(Unit other) => true;
        public override bool Equals(object obj) => obj is Unit;
        public override int GetHashCode() => 0;
        public override string ToString() => "()";
    }

    /// <summary>
    /// Keeps the default struct ToString, unlike UniRx's Pair, which prints "(previous, current)".
    /// </summary>
    public struct Pair<T>
    {
        public Pair(T previous, T current) { Previous = previous; Current = current; }
        public T Previous { get; }
        public T Current { get; }
    }

    public interface IReadOnlyReactiveProperty<T> : IObservable<T>
    {
        T Value { get; }
    }

    public interface IReactiveProperty<T> : IReadOnlyReactiveProperty<T>
    {
        new T Value { get; set; }
    }

    public class ReactiveProperty<T> : IReactiveProperty<T>, IDisposable
    {
        readonly Rx.Subject<T> _changed = new Rx.Subject<T>();
        readonly IDisposable _source;
        T _value;
        bool _hasValue, _disposed;

        public ReactiveProperty() : this(default(T)) { }
        public ReactiveProperty(T initialValue) { _value = initialValue; _hasValue = true; }
        public ReactiveProperty(IObservable<T> source) { _source = source.Subscribe(v => Value = v); }
        public ReactiveProperty(IObservable<T> source, T initialValue) : this(initialValue) { _source = source.Subscribe(v => Value = v); }

        public T Value
        {
            get => _value;
            set { if (!_hasValue || !EqualityComparer<T>.Default.Equals(_value, value)) SetValueAndForceNotify(value); }
        }

        public void SetValueAndForceNotify(T value)
        {
            _value = value;
            _hasValue = true;
            _changed.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (_disposed) { observer.OnCompleted(); return Disposable.Empty; }
            var subscription = _changed.Subscribe(observer);
            if (_hasValue) observer.OnNext(_value);
            return subscription;
        }

        public void Dispose()
        {
            if (_disposed) return;
            _disposed = true;
            _source?.Dispose();
            _changed.OnCompleted();
        }
    }

    /// <summary>
    /// Not marked Serializable, unlike UniRx's IntReactiveProperty and BoolReactiveProperty, so
    /// Unity does not serialize or show fields of these types in the Inspector.
    /// </summary>
    public class IntReactiveProperty : ReactiveProperty<int> { public IntReactiveProperty() { } public IntReactiveProperty(int initialValue) : base(initialValue) { } }
    /// <summary>
    /// Unlike UniRx, there is no parameterless constructor here, so callers must pass a starting
    /// value.
    /// </summary>
    public class BoolReactiveProperty : ReactiveProperty<bool> { public BoolReactiveProperty(bool initialValue) : base(initialValue) { } }

    public class ReadOnlyReactiveProperty<T> : IReadOnlyReactiveProperty<T>, IDisposable
    {
        readonly ReactiveProperty<T> _property;
        public ReadOnlyReactiveProperty(IObservable<T> source) { _property = new ReactiveProperty<T>(source); }
        public ReadOnlyReactiveProperty(IObservable<T> source, T initialValue) { _property = new ReactiveProperty<T>(source, initialValue); }
        public T Value => _property.Value;
        public IDisposable Subscribe(IObserver<T> observer) => _property.Subscribe(observer);
        public void Dispose() => _property.Dispose();
    }

    public interface IReactiveCommand<T> : IObservable<T>
    {
        bool Execute(T parameter);
    }

    public class ReactiveCommand<T> : IReactiveCommand<T>, IDisposable
    {
        readonly Rx.Subject<T> _trigger = new Rx.Subject<T>();
        public bool IsDisposed { get; private set; }
        /// <summary>
        /// There is no CanExecute in this stub: UniRx's Execute sends nothing and returns false
        /// while CanExecute is false, but this one sends every call until disposal.
        /// </summary>
        public bool Execute(T parameter)
        {
            if (IsDisposed) return false;
            _trigger.OnNext(parameter);
            return true;
        }
        public IDisposable Subscribe(IObserver<T> observer) => _trigger.Subscribe(observer);
        public void Dispose()
        {
            if (IsDisposed) return;
            IsDisposed = true;
            _trigger.OnCompleted();
        }
    }

    public class ReactiveCommand : ReactiveCommand<Unit>
    {
        public bool Execute() => Execute(Unit.Default);
    }

    public class Subject<T> : IObserver<T>, IObservable<T>, IDisposable
    {
        private protected readonly Rx.SubjectBase<T> _subject;
        public Subject() : this(new Rx.Subject<T>()) { }
        private protected Subject(Rx.SubjectBase<T> subject) { _subject = subject; }
        public void OnNext(T value) => _subject.OnNext(value);
        public void OnError(Exception error) => _subject.OnError(error);
        public void OnCompleted() => _subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => _subject.Subscribe(observer);
        public void Dispose() => _subject.Dispose();
    }

    public class AsyncSubject<T> : Subject<T>
    {
        public AsyncSubject() : base(new Rx.AsyncSubject<T>()) { }
        public bool IsCompleted => ((Rx.AsyncSubject<T>)_subject).IsCompleted;
    }

    public static class Disposable
    {
        public static IDisposable Empty => System.Reactive.Disposables.Disposable.Empty;
        public static IDisposable Create(Action dispose) => System.Reactive.Disposables.Disposable.Create(dispose);
    }

    public sealed class CompositeDisposable : ICollection<IDisposable>, IDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable _inner = new System.Reactive.Disposables.CompositeDisposable();
        public int Count => _inner.Count;
        public bool IsReadOnly => false;
        public bool IsDisposed => _inner.IsDisposed;
        public void Add(IDisposable item) => _inner.Add(item);
        public bool Remove(IDisposable item) => _inner.Remove(item);
        public void Clear() => _inner.Clear();
        public bool Contains(IDisposable item) => _inner.Contains(item);
        public void CopyTo(IDisposable[] array, int arrayIndex) => _inner.CopyTo(array, arrayIndex);
        public IEnumerator<IDisposable> GetEnumerator() => _inner.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Dispose() => _inner.Dispose();
    }

    public static class DisposableExtensions
    {
        public static void SafeDisposeKill(ref IDisposable disposable)
        {
            disposable?.Dispose();
            disposable = null;
        }

        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, GameObject gameObject) where T : IDisposable
        {
            if (gameObject == null) { disposable.Dispose(); return disposable; }
            // Unity sends OnDestroy only to objects that were once active; UniRx watches a
            // never-activated object for this case, this stub does not, so such a disposable stays
            // undisposed when that object is destroyed.
            if (!gameObject.TryGetComponent(out ObservableDestroyTrigger trigger)) trigger = gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.AddDisposableOnDestroy(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            if (gameObjectComponent == null) { disposable.Dispose(); return disposable; }
            return AddTo(disposable, gameObjectComponent.gameObject);
        }
    }
}
