/*
 * Offers a hold-to-use VR button while the main actor flies. When flying starts, the button
 * appears and a randomly chosen hint is typed out, then hidden three seconds after typing ends.
 * Pressing the button saves the current mode, hides the camera options and switches to
 * ThirdPersonTraceAndGyroscope, and releasing it restores the saved mode. Landing restores a
 * still-saved mode and hides the button. _oldCameraMode uses None to mean that nothing is saved.
 */
using UnityEngine;
using DG.Tweening;
using UniRx;
using Prime31;

public class CameraVRView : UxView<CameraVRViewModel>
{
    UIButton _buttonVr;
    UILabel _labelInfo;
    TypewriterEffect _typewriterEffect;

    CameraMode _oldCameraMode;

    ICamera _camera;
    MainActor _mainActor;
    CameraOptionViewModel _cameraOptionModel;

    readonly CompositeDisposable _ctorDisposables = new CompositeDisposable();
    readonly CompositeDisposable _disposables = new CompositeDisposable();

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _camera);
        Resolve(ref _mainActor);
        Resolve(ref _cameraOptionModel);

        // The view model is made visible as soon as dependencies are resolved.
        Model.SetVisible(true, false);
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        FrameTransform.LinkComponent("CameraMode_VR", ref _buttonVr, false);
        FrameTransform.LinkComponent("CameraMode_VR/Label", ref _labelInfo, false);
        FrameTransform.LinkComponent("CameraMode_VR/Label", ref _typewriterEffect, false);

        _buttonVr.gameObject.SetActive(false);

        // Each new game object brings a new fly stream, and OnDidChangeGameObject replaces the
        // previous subscription.
        _mainActor.Model.DidChangeGameObject().Subscribe(OnDidChangeGameObject).AddTo(Frame);
        _buttonVr.OnPressAsObservable().Subscribe(press =>
        {
            if (press)
            {
                // Saved so that the release, or landing, can return to this mode.
                _oldCameraMode = _camera.CameraMode;
                _cameraOptionModel.HideCameraOption.Value = true;
                _cameraOptionModel.ClickCameraMode(CameraMode.ThirdPersonTraceAndGyroscope);
            }
            else
            {
                _cameraOptionModel.HideCameraOption.Value = false;
                _cameraOptionModel.ClickCameraMode(_oldCameraMode);
                _oldCameraMode = CameraMode.None;
            }                
        }).AddTo(Frame);
    }

    void ShowVisibleFx()
    {
        // The hint is skipped when the camera is already in gyroscope mode, for example while the
        // button is held.
        if (_camera.CameraMode == CameraMode.ThirdPersonTraceAndGyroscope)
            return;

        // Random.Range with int arguments returns 0 to 3. Values 0 and 2 pick the first hint and 1
        // and 3 the second, so each is equally likely.
        if (Random.Range(0, 4) % 2 == 0)
        {
            _labelInfo.text = Localization.Get("CameraVRInfo1");
        }
        else
        {
            _labelInfo.text = Localization.Get("CameraVRInfo2");
        }

        this._buttonVr.gameObject.SetActive(true);

        // Cancels a pending three-second hide from an earlier showing, so it cannot hide the new
        // hint early.
        _disposables.Clear();

        _typewriterEffect.gameObject.SetActive(true);
        _typewriterEffect.ResetToBeginning();
        _typewriterEffect.DOPlayForward();

        // Removing before adding keeps exactly one finish handler registered across repeated
        // showings.
        EventDelegate.Remove(_typewriterEffect.onFinished, OnFinishTypeWriterEffect);
        EventDelegate.Add(_typewriterEffect.onFinished, OnFinishTypeWriterEffect);
    }

    void OnFinishTypeWriterEffect()
    {
        Observable.FromCoroutine(_ => _ProcessFinishTypeWriterEffect())
            .Subscribe()
            .AddTo(_disposables);
    }

    System.Collections.IEnumerator _ProcessFinishTypeWriterEffect()
    {
        yield return new WaitForSeconds(3f);
        _typewriterEffect.gameObject.SetActive(false);
    }

    void OnDidChangeGameObject(IUnityModel uModel)
    {
        // Drops the fly subscription of the previous game object.
        _ctorDisposables.Clear();

        uModel.MoveableModel.WhenChangedIsFly.Subscribe(e =>
        {
            if(e == true)
            {
                ShowVisibleFx();
            }
            else
            {
                _cameraOptionModel.HideCameraOption.Value = false;

                // Only restores a mode when a press saved one and was not released before landing.
                if(_oldCameraMode != CameraMode.None)
                {
                    _cameraOptionModel.ClickCameraMode(_oldCameraMode);
                    _oldCameraMode = CameraMode.None;
                }                

                _buttonVr.gameObject.SetActive(false);
            }  
        }).AddTo(_ctorDisposables);
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposables.Dispose();
        _ctorDisposables.Dispose();
    }
}
