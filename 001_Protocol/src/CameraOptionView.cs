/*
 * Drives the camera option panel, which has an orientation-lock toggle, three camera-mode buttons
 * and a world-map button. At most one mode button is visible at a time, chosen from the camera's
 * current mode, and all three are hidden while HideCameraOption is true. Both the flag and the
 * camera mode are observed, so the panel follows a change to either. The visible button requests
 * the next mode in a cycle: ThirdPersonTrace, then ThirdPersonTraceAndGyroscope, then Quarter,
 * then back to ThirdPersonTrace.
 */
using System;
using UniRx;
using Protocol;
using Model;

public class CameraOptionView : UxView
{
    DeviceModel _deviceModel;

    CameraOptionViewModel _cameraOptionModel;
    PortraitViewModel _portraitViewModel;
    SystemMessageService _systemMessageService;
    ICamera _camera;

    readonly UxElement<UIToggle> _orientateLockToggle = new UxElement<UIToggle>("OrientationLock");
    readonly UxElement<UIButton> _btnFix = new UxElement<UIButton>("CameraMode/CameraMode_Fix");
    readonly UxElement<UIButton> _btnVR = new UxElement<UIButton>("CameraMode/CameraMode_VR");
    readonly UxElement<UIButton> _btnQuarter = new UxElement<UIButton>("CameraMode/CameraMode_Quarter");
    readonly UxElement<UIButton> _buttonWorldMap = new UxElement<UIButton>("Button_WorldMap");

    readonly CompositeDisposable _disposables = new CompositeDisposable();

    /// <summary>
    /// Runs before OnFrameLoaded, so every subscription below can rely on these references.
    /// </summary>
    protected override void InitDependencies()
    {
        _cameraOptionModel = Resolve<CameraOptionViewModel>();
        Resolve(ref _portraitViewModel);
        Resolve(ref _deviceModel);
        Resolve(ref _camera);
        Resolve(ref _systemMessageService);
    }

    protected override void OnFrameLoaded()
    {
        _orientateLockToggle.Link(FrameTransform);
        _btnFix.Link(FrameTransform);
        _btnVR.Link(FrameTransform);
        _btnQuarter.Link(FrameTransform);
        _buttonWorldMap.Link(FrameTransform);

        // The toggle is seeded from the device model before its change stream is subscribed.
        _orientateLockToggle.Value.value = _deviceModel.OrientationLock.Value;
        // This subscription is added to Frame rather than _disposables, so the Clear in
        // OnFrameUnloaded does not remove it.
        _orientateLockToggle.Value.OnChangeAsObservable().Subscribe(e =>
        {
            _deviceModel.OrientationLock.Value = e;
        }).AddTo(Frame);

        // Each button requests the mode that follows the one it represents, not the mode named on
        // its element path.
        _btnFix.Value.OnClickAsObservable().Subscribe(_ =>
        {
            _cameraOptionModel.ClickCameraMode(CameraMode.ThirdPersonTraceAndGyroscope);
        }).AddTo(_disposables);

        _btnVR.Value.OnClickAsObservable().Subscribe(_ =>
        {
            _cameraOptionModel.ClickCameraMode(CameraMode.Quarter);
        }).AddTo(_disposables);

        _btnQuarter.Value.OnClickAsObservable().Subscribe(_ =>
        {
            _cameraOptionModel.ClickCameraMode(CameraMode.ThirdPersonTrace);
        }).AddTo(_disposables);

        // HideCameraOption is a ReactiveProperty, so this runs once immediately and sets the
        // buttons on load.
        _cameraOptionModel.HideCameraOption.Subscribe(state =>
        {
            CameraMode cameraMode = state ? CameraMode.None : _camera.CameraMode;
            SetCameraProperty(cameraMode);
        }).AddTo(_disposables);

        // Applies the same hide rule as the flag subscription above. For example, with the flag
        // false and the camera in Quarter, only the Quarter button is shown.
        _camera.CameraModeProperty.Subscribe(cameraMode =>
        {
            CameraMode cameraMode2 = _cameraOptionModel.HideCameraOption.Value ? CameraMode.None : cameraMode;
            SetCameraProperty(cameraMode2);
        }).AddTo(_disposables);

        _buttonWorldMap.Value.OnClickAsObservable().Subscribe(_ =>
        {
            // The world-map button only enqueues a localized message.
            _systemMessageService.Enqueue(Localization.Get("under_develop"));
        }).AddTo(_disposables);
    }

    void SetCameraProperty(CameraMode mode)
    {
        // Any mode not listed here leaves the three buttons as they were.
        switch (mode)
        {
            case CameraMode.ThirdPersonTrace: // Fix
                _btnFix.Value.gameObject.SetActive(true);
                _btnVR.Value.gameObject.SetActive(false);
                _btnQuarter.Value.gameObject.SetActive(false);
                break;
            case CameraMode.ThirdPersonTraceAndGyroscope: // VR
                _btnFix.Value.gameObject.SetActive(false);
                _btnVR.Value.gameObject.SetActive(true);
                _btnQuarter.Value.gameObject.SetActive(false);
                break;
            case CameraMode.Quarter: // 1/4분할
                _btnFix.Value.gameObject.SetActive(false);
                _btnVR.Value.gameObject.SetActive(false);
                _btnQuarter.Value.gameObject.SetActive(true);
                break;
            case CameraMode.None:
                _btnFix.Value.gameObject.SetActive(false);
                _btnVR.Value.gameObject.SetActive(false);
                _btnQuarter.Value.gameObject.SetActive(false);
                break;
        }
    }

    void Start()
    {
        Visible = true;
    }

    /// <summary>
    /// Clear, unlike Dispose, leaves _disposables usable for the next frame load.
    /// </summary>
    protected override void OnFrameUnloaded()
    {
        _orientateLockToggle.Dispose();
        _disposables.Clear();
    }

    /// <summary>
    /// After Dispose, _disposables cannot hold new subscriptions, so no later load can reuse it.
    /// </summary>
    protected override void OnTerminate()
    {
        base.OnTerminate();
        _cameraOptionModel = null;
        _deviceModel = null;
        _disposables.Dispose();
    }
}
