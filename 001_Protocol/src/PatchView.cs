using AssetBundles.Model;
using UniRx;

/// <summary>
/// The patch download, the login scene's first screen: it asks for the bundle list when the scene
/// starts, shows the state, the file being fetched and the count, takes the go-ahead to download
/// and a retry after an error, and hands on to the title once the bundles are up to date.
/// </summary>
public class PatchView : UxView
{
    IPatchService _patchService;
    Patch _patch;
    MainTitleModel _mainTitleModel;

    readonly UxElement<UILabel> _state = new UxElement<UILabel>("State");
    readonly UxElement<UILabel> _progress = new UxElement<UILabel>("Progress");
    readonly UxElement<UIButton> _buttonDownload = new UxElement<UIButton>("ButtonDownload");
    readonly UxElement<UIButton> _buttonRetry = new UxElement<UIButton>("ButtonRetry");

    readonly CompositeDisposable _disposables = new CompositeDisposable();

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _patchService);
        Resolve(ref _patch);
        Resolve(ref _mainTitleModel);

        Visible = true;
        _patch.StateProperty.Subscribe(OnStateChange).AddTo(_disposables);
        Observable.EveryUpdate().Where(_ => _patch.State == Patch.PatchState.DOWNLOAD).Subscribe(_ => ShowProgress()).AddTo(_disposables);
        _patchService.StreamBundleList();
    }

    protected override void OnFrameLoaded()
    {
        _state.Link(FrameTransform);
        _progress.Link(FrameTransform);
        _buttonDownload.Link(FrameTransform);
        _buttonRetry.Link(FrameTransform);

        _buttonDownload.Value.OnClickAsObservable().Subscribe(_ => _patchService.StreamBundles()).AddTo(Frame);
        _buttonRetry.Value.OnClickAsObservable().Subscribe(_ => _patchService.StreamBundleList()).AddTo(Frame);
    }

    void OnStateChange(Patch.PatchState state)
    {
        switch (state)
        {
            case Patch.PatchState.UPTODATE_VERSION:
            case Patch.PatchState.COMPLETE:
                _patchService.Complete();
                Visible = false;
                _mainTitleModel.SetVisibleWidgets(true);
                return;
        }

        // The file is named while the error is fresh: a failed file does not stop the next one.
        _state.Value.text = state >= Patch.PatchState.ERROR ? state + " " + _patch.FileName : state.ToString();
        _buttonDownload.Value.gameObject.SetActive(state == Patch.PatchState.WAIT_USER);
        _buttonRetry.Value.gameObject.SetActive(state >= Patch.PatchState.ERROR || state == Patch.PatchState.NOT_ENOUGH_SPACE);
        ShowProgress();
    }

    void ShowProgress()
    {
        _progress.Value.text = _patch.NowDownloadedCount + "/" + _patch.TotalFileCount + " " + _patch.FileName + " " + _patch.DownloadedSize + "/" + _patch.FileSize;
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposables.Dispose();
    }
}
