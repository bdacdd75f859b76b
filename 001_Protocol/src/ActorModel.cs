/*
 * Tracks one actor's lifecycle: a one-shot load signal, an optional transformation id and a
 * two-stage shutdown. Terminate raises WillTerminate at once and raises WhenTerminate either
 * immediately or after a timer. It then disposes every subject. After that, the disposed
 * will-terminate command makes later Terminate and LoadComplete calls do nothing.
 */
using System;
using UniRx;

public class ActorModel
{
    private readonly AsyncSubject<Unit>          _loaded             = new AsyncSubject<Unit>();
    private          IDisposable                 _disposeExecuteTerminate;
    private readonly ReactiveProperty<int?>      _transformationID   = new ReactiveProperty<int?>();
    private readonly ReactiveCommand             _willTerminate      = new ReactiveCommand();
    private readonly ReactiveCommand             _terminate          = new ReactiveCommand();
    private readonly ActorType                   _actorType;
    private readonly ReadOnlyReactiveProperty<bool> _isTransformation;
    private          IDisposable                 _disposeWillTerminate;

    public ActorModel(ActorType actorType)
    {
        _actorType = actorType;
        // IsTransformation is true whenever an id is set. SetTransformation maps 0 to null, so an
        // id of 0 gives false and an id of 12 gives true.
        _isTransformation = new ReadOnlyReactiveProperty<bool>(_transformationID.Select(t => t.HasValue));
    }

    public ActorType ActorType => _actorType;

    public bool IsFirstAdd { get; set; }
    public IReadOnlyReactiveProperty<bool> IsTransformation => _isTransformation;
    public int? TransformationID => _transformationID.Value;

    public IObservable<Unit> ObserveLoaded() => _loaded;
    /// <summary>
    /// The AsyncSubject completes in LoadComplete, so this becomes true once loading has been
    /// reported.
    /// </summary>
    public bool              IsLoaded        => _loaded.IsCompleted;

    public IObservable<Unit> WillTerminate() => _willTerminate;
    public IObservable<Unit> WhenTerminate() => _terminate;

    public void Terminate(float terminateTime = 1.0f)
    {
        if (_willTerminate.IsDisposed)
            return;

        // For terminateTime 1.0, WillTerminate fires now and the final teardown runs one second
        // later. Zero or a negative value tears down within the same call.
        if (terminateTime > 0f)
        {
            _willTerminate.Execute();
            _disposeExecuteTerminate = Observable.Timer(TimeSpan.FromSeconds(terminateTime))
                .Subscribe(_ => ExecuteTerminate());
        }
        else
        {
            _willTerminate.Execute();
            ExecuteTerminate();
        }
    }

    public void SetTransformation(int transfID) => _transformationID.Value = transfID == 0 ? null : (int?)transfID;

    public void LoadComplete()
    {
        if (!_willTerminate.IsDisposed)
        {
            _loaded.OnNext(Unit.Default);
            _loaded.OnCompleted();
        }
    }

    private void ExecuteTerminate()
    {
        // The terminate signal goes out before disposal, so subscribers such as Actor still
        // receive it.
        _terminate.Execute();
        _loaded.Dispose();
        _transformationID.Dispose();
        _terminate.Dispose();
        _willTerminate.Dispose();            
        DisposeExecuteTerminate();
    }

    private void DisposeExecuteTerminate()
    {
        _disposeExecuteTerminate.SafeDispose();
        _disposeExecuteTerminate = null;
    }
}
