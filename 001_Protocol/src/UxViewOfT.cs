/*
 * Binds a view to an injected model: when the model is a ViewModel, its Visible stream drives the
 * view's Visible, and frame load and unload are reported back to it. The model subscription ends
 * when the view terminates.
 */
using UniRx;
using Zenject;

public class UxView<T> : UxView where T : class
{
    readonly CompositeDisposable _modelDisposables = new CompositeDisposable();

    [Inject]
    T _model = null;

    protected T Model { get { return _model; } }

    protected override void InitDependencies()
    {
        base.InitDependencies();
        var viewModel = Model as ViewModel;
        if (viewModel != null) viewModel.Visible.Subscribe(e => Visible = e.Visible).AddTo(_modelDisposables);
    }

    internal override void NotifyFrame(bool loaded)
    {
        var viewModel = Model as ViewModel;
        if (viewModel != null) viewModel.SetFrameLoaded(loaded);
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _modelDisposables.Dispose();
    }
}
