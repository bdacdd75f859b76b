// Stand-in for UniRx's Observable operators: each hands on to System.Reactive; frame and time operators run on the main-thread scheduler.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using Rx = System.Reactive.Linq.Observable;
using RxDisposable = System.Reactive.Disposables.Disposable;

namespace UniRx
{
    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value);
        public static IObservable<T> Empty<T>() => Rx.Empty<T>();
        public static IObservable<T> Never<T>() => Rx.Never<T>();
        public static IObservable<int> Range(int start, int count) => Rx.Range(start, count);
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);
        public static IObservable<T> Merge<T>(this IEnumerable<IObservable<T>> sources) => Rx.Merge(sources);
        public static IObservable<T> Merge<T>(this IObservable<T> first, IObservable<T> second) => Rx.Merge(first, second);
        public static IObservable<IList<T>> CombineLatest<T>(params IObservable<T>[] sources) => Rx.CombineLatest(sources);
        public static IObservable<IList<T>> CombineLatest<T>(this IEnumerable<IObservable<T>> sources) => Rx.CombineLatest(sources);
        public static IObservable<R> CombineLatest<A, B, R>(this IObservable<A> first, IObservable<B> second, Func<A, B, R> selector) => Rx.CombineLatest(first, second, selector);
        public static IObservable<R> WithLatestFrom<A, B, R>(this IObservable<A> first, IObservable<B> second, Func<A, B, R> selector) => Rx.WithLatestFrom(first, second, selector);
        public static IObservable<TArgs> FromEvent<TDelegate, TArgs>(Func<Action<TArgs>, TDelegate> conversion, Action<TDelegate> addHandler, Action<TDelegate> removeHandler) => Rx.FromEvent(conversion, addHandler, removeHandler);
        public static IObservable<Unit> FromEvent<TDelegate>(Func<Action, TDelegate> conversion, Action<TDelegate> addHandler, Action<TDelegate> removeHandler) => Rx.FromEvent<TDelegate, Unit>(h => conversion(() => h(Unit.Default)), addHandler, removeHandler);

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.Where(source, predicate);
        public static IObservable<R> Select<T, R>(this IObservable<T> source, Func<T, R> selector) => Rx.Select(source, selector);
        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IObservable<R>> selector) => Rx.SelectMany(source, selector);
        public static IObservable<R> SelectMany<T, R>(this IObservable<T> source, Func<T, IEnumerable<R>> selector) => Rx.SelectMany(source, selector);
        public static IObservable<T> Take<T>(this IObservable<T> source, int count) => Rx.Take(source, count);
        public static IObservable<T> TakeWhile<T>(this IObservable<T> source, Func<T, bool> predicate) => Rx.TakeWhile(source, predicate);
        public static IObservable<T> Skip<T>(this IObservable<T> source, int count) => Rx.Skip(source, count);
        public static IObservable<T> StartWith<T>(this IObservable<T> source, T value) => Rx.StartWith(source, value);
        public static IObservable<T> Do<T>(this IObservable<T> source, Action<T> onNext) => Rx.Do(source, onNext);
        public static IObservable<T> Switch<T>(this IObservable<IObservable<T>> sources) => Rx.Switch(sources);
        /// <summary>
        /// Returns System.Reactive's IConnectableObservable, not UniRx's own interface of that
        /// name.
        /// </summary>
        public static System.Reactive.Subjects.IConnectableObservable<T> Publish<T>(this IObservable<T> source) => Rx.Publish(source);
        public static IObservable<T> RefCount<T>(this System.Reactive.Subjects.IConnectableObservable<T> source) => Rx.RefCount(source);
        public static IObservable<T> AsObservable<T>(this IObservable<T> source) => Rx.AsObservable(source);
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => Rx.Select(source, _ => Unit.Default);
        public static IObservable<Pair<T>> Pairwise<T>(this IObservable<T> source) => Rx.Select(Rx.Where(Rx.Buffer(source, 2, 1), b => b.Count == 2), b => new Pair<T>(b[0], b[1]));

        public static IObservable<long> Timer(TimeSpan dueTime) => Rx.Timer(dueTime, Scheduler.MainThread);
        public static IObservable<long> Interval(TimeSpan period) => Rx.Interval(period, Scheduler.MainThread);
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Delay(source, dueTime, Scheduler.MainThread);
        public static IObservable<T> Throttle<T>(this IObservable<T> source, TimeSpan dueTime) => Rx.Throttle(source, dueTime, Scheduler.MainThread);

        public static IObservable<long> EveryUpdate() => Rx.Defer(() => { MainThreadDispatcher.Initialize(); return Rx.Select(MainThreadDispatcher.update, (_, i) => (long)i); });
        public static IObservable<long> EveryLateUpdate() => Rx.Defer(() => { MainThreadDispatcher.Initialize(); return Rx.Select(MainThreadDispatcher.lateUpdate, (_, i) => (long)i); });
        public static IObservable<Unit> NextFrame() => Rx.Defer(() => { var frame = Time.frameCount; return Rx.Select(Rx.Take(Rx.Where(EveryUpdate(), _ => Time.frameCount > frame), 1), _ => Unit.Default); });
        public static IObservable<Unit> FromCoroutine(Func<CancellationToken, IEnumerator> coroutine) => Rx.Create<Unit>(observer =>
        {
            MainThreadDispatcher.Initialize();
            var cancel = new CancellationTokenSource();
            var running = MainThreadDispatcher.instance.StartCoroutine(RunCoroutine(coroutine(cancel.Token), observer));
            return RxDisposable.Create(() => { cancel.Cancel(); MainThreadDispatcher.instance.StopCoroutine(running); });
        });
        /// <summary>
        /// Runs the routine as an ordinary Unity coroutine through FromCoroutine, unlike UniRx,
        /// which drives micro coroutines on its own per-frame runner instead of StartCoroutine.
        /// </summary>
        public static IObservable<Unit> FromMicroCoroutine(Func<CancellationToken, IEnumerator> coroutine) => FromCoroutine(coroutine);
        static IEnumerator RunCoroutine(IEnumerator routine, IObserver<Unit> observer)
        {
            yield return routine;
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }

        public static ReactiveProperty<T> ToReactiveProperty<T>(this IObservable<T> source) => new ReactiveProperty<T>(source);
        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source) => new ReadOnlyReactiveProperty<T>(source);
        public static ReadOnlyReactiveProperty<T> ToReadOnlyReactiveProperty<T>(this IObservable<T> source, T initialValue) => new ReadOnlyReactiveProperty<T>(source, initialValue);

        /// <summary>
        /// The trailing bool is ignored in this stub; UniRx's Subscribe overloads take no such
        /// argument.
        /// </summary>
        public static IDisposable Subscribe<T>(this IObservable<T> source, bool _ = false) => System.ObservableExtensions.Subscribe(source);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, bool _ = false) => System.ObservableExtensions.Subscribe(source, onNext);
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted, bool _ = false) => System.ObservableExtensions.Subscribe(source, onNext, onCompleted);
    }
}
