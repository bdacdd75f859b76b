// Stand-in for UniRx's main-thread scheduler, dispatcher and destroy trigger: System.Reactive schedulers advanced by the engine's frame loop.
using System;
using System.Collections.Generic;
using System.Reactive.Concurrency;
using UnityEngine;

namespace UniRx
{
    public static class Scheduler
    {
        public static readonly IScheduler MainThread = new MainThreadScheduler();
    }

    sealed class MainThreadScheduler : IScheduler, ISchedulerPeriodic, IStopwatchProvider, IServiceProvider
    {
        sealed class WorkItem { public double Due, Period = -1; public long Order; public Action Run; }
        sealed class FrameStopwatch : IStopwatch { readonly double _start = Time.time; public TimeSpan Elapsed => TimeSpan.FromSeconds(Time.time - _start); }

        readonly List<WorkItem> _items = new List<WorkItem>();
        long _order;

        /// <summary>
        /// Now counts game time (Time.time) from the Unix epoch, unlike UniRx, whose main-thread
        /// scheduler reports wall-clock UTC, so a due time built from DateTimeOffset.Now lands
        /// decades late in the overload below.
        /// </summary>
        public DateTimeOffset Now => DateTimeOffset.UnixEpoch.AddSeconds(Time.time);

        public IDisposable Schedule<TState>(TState state, Func<IScheduler, TState, IDisposable> action) => Schedule(state, TimeSpan.Zero, action);
        public IDisposable Schedule<TState>(TState state, DateTimeOffset dueTime, Func<IScheduler, TState, IDisposable> action) => Schedule(state, dueTime - Now, action);
        public IDisposable Schedule<TState>(TState state, TimeSpan dueTime, Func<IScheduler, TState, IDisposable> action)
        {
            var inner = new System.Reactive.Disposables.SingleAssignmentDisposable();
            var item = Add(dueTime, -1, () => { if (!inner.IsDisposed) inner.Disposable = action(this, state); });
            return System.Reactive.Disposables.Disposable.Create(() => { _items.Remove(item); inner.Dispose(); });
        }

        public IDisposable SchedulePeriodic<TState>(TState state, TimeSpan period, Func<TState, TState> action)
        {
            var item = Add(period, period.TotalSeconds, () => state = action(state));
            return System.Reactive.Disposables.Disposable.Create(() => _items.Remove(item));
        }

        WorkItem Add(TimeSpan dueTime, double period, Action run)
        {
            MainThreadDispatcher.Initialize();
            var item = new WorkItem { Due = Time.time + Math.Max(0, dueTime.TotalSeconds), Period = period, Order = _order++, Run = run };
            _items.Add(item);
            return item;
        }

        public IStopwatch StartStopwatch() => new FrameStopwatch();
        public object GetService(Type serviceType) => serviceType.IsInstanceOfType(this) ? this : null;

        internal void Tick()
        {
            var now = Time.time;
            var due = _items.FindAll(i => i.Due <= now);
            due.Sort((a, b) => a.Due != b.Due ? a.Due.CompareTo(b.Due) : a.Order.CompareTo(b.Order));
            foreach (var item in due)
            {
                if (!_items.Contains(item)) continue;
                if (item.Period < 0) _items.Remove(item); else item.Due += item.Period;
                MainThreadDispatcher.Run(item.Run);
            }
        }
    }

    sealed class MainThreadDispatcher : MonoBehaviour
    {
        internal static MainThreadDispatcher instance;
        internal static readonly System.Reactive.Subjects.Subject<Unit> update = new System.Reactive.Subjects.Subject<Unit>(), lateUpdate = new System.Reactive.Subjects.Subject<Unit>();

        internal static void Initialize()
        {
            if (instance != null) return;
            var host = new GameObject("MainThreadDispatcher");
            DontDestroyOnLoad(host);
            instance = host.AddComponent<MainThreadDispatcher>();
        }

        internal static void Run(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        void Update()
        {
            ((MainThreadScheduler)Scheduler.MainThread).Tick();
            Run(() => update.OnNext(Unit.Default));
        }

        void LateUpdate() => Run(() => lateUpdate.OnNext(Unit.Default));
    }
}

namespace UniRx.Triggers
{
    public class ObservableDestroyTrigger : MonoBehaviour
    {
        readonly CompositeDisposable _disposables = new CompositeDisposable();

        internal void AddDisposableOnDestroy(IDisposable disposable)
        {
            if (_disposables.IsDisposed) disposable.Dispose();
            else _disposables.Add(disposable);
        }

        void OnDestroy() => _disposables.Dispose();
    }
}

namespace UniRx.Diagnostics
{
    public static class ObservableDebugExtensions
    {
        public static IObservable<T> Debug<T>(this IObservable<T> source, string label = null) =>
            System.Reactive.Linq.Observable.Do(source, v => UnityEngine.Debug.Log($"[{label}] OnNext({v})"), e => UnityEngine.Debug.Log($"[{label}] OnError({e})"), () => UnityEngine.Debug.Log($"[{label}] OnCompleted()"));
    }
}
