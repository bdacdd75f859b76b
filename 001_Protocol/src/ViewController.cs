/*
 * Base controller for a model that, when it is a ViewModel, calls OnFrameLoaded or OnFrameUnloaded
 * as the view's frame comes and goes. Subclasses add their own subscriptions to GetDisposable so
 * that Dispose ends them all together.
 */
using System;
using UniRx;

public class ViewController<T> : IDisposable where T : class
{
    readonly CompositeDisposable _disposable = new CompositeDisposable();

    protected T Model { get; private set; }

    public ViewController(T model)
    {
        Model = model;
        var viewModel = model as ViewModel;
        if (viewModel != null)
            viewModel.WhenFrameLoaded.Subscribe(loaded =>
            {
                if (loaded) OnFrameLoaded();
                else OnFrameUnloaded();
            }).AddTo(_disposable);
    }

    protected CompositeDisposable GetDisposable() { return _disposable; }

    protected virtual void OnFrameLoaded() { }
    protected virtual void OnFrameUnloaded() { }

    public virtual void Dispose()
    {
        _disposable.Dispose();
    }
}
