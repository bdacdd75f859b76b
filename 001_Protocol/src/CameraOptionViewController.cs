/*
 * Applies the camera modes requested through CameraOptionViewModel. For each request it sets the
 * camera's mode and, except for ThirdPartyControll, enqueues a localized notice. The subscription
 * is made in the constructor and lasts until Dispose.
 */
using UnityEngine;
using UniRx;
using Zenject;
using System;
using Model;

public class CameraOptionViewController : IDisposable
{
    readonly ICamera _camera;
    readonly CameraOptionViewModel _model;
    readonly SystemMessageService _systemMessageService;

    readonly CompositeDisposable _disposables = new CompositeDisposable();

    public CameraOptionViewController(CameraOptionViewModel model, SystemMessageService systemMessageService, [InjectOptional] ICamera camera)
    {
        _model = model;
        _camera = camera;
        _systemMessageService = systemMessageService;

        _model.WhenClickCameraMode().Subscribe(OnClickCameraMode).AddTo(_disposables);
    }

    void OnClickCameraMode(CameraMode cameraMode)
    {
        // The mode is set before the notice is shown.
        _camera.CameraMode = cameraMode;

        switch(cameraMode)
        {
            case CameraMode.ThirdPartyControll:
                // ThirdPartyControll은 toast 띄우지 x.
                break;
            default:
                ShowCameraChangeMessage(cameraMode);
                break;
        }
    }

    void ShowCameraChangeMessage(CameraMode cameraMode)
    {
        // The localization key is built from the enum name. For example, Quarter gives
        // "CameraMode_Quarter_Change".
        var text = $"CameraMode_{cameraMode.ToString()}_Change";
        _systemMessageService.Enqueue(Localization.Get(text));
    }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
