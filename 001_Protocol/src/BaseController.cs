/*
 * Watches login responses and, for any result other than Success, shows a confirm popup with the
 * localized warning title and the "tomaintitle" text formatted with the result name. When that
 * popup's observable emits, the subclass's Excute runs. The subscription is made in the
 * constructor, so a controller reacts as soon as it is built. Dispose ends the login subscription
 * and any pending popup chain. The main variant goes to the login scene; the login variant resets
 * its camera and animator triggers instead.
 */
using System.Linq;
using UniRx;
using Zenject;

public abstract class ResponseResultReviceController : IResponseResultReviceController, System.IDisposable
{
    /// <summary>
    /// Lazy, so the scene manager is resolved only when a subclass first reads SceneManager.
    /// </summary>
    private readonly Zenject.Lazy<UnitySceneManager> _sceneManager;
    private readonly IPopupMessageBoxModel _popupMessageBoxModel;
    private System.IObservable<bool> _popupObservable;
    private System.IDisposable _toLoginDisposable;
    private readonly System.IDisposable _whenLoginDisposable;

    protected ResponseResultReviceController(
        AccountController accountController,
        Zenject.Lazy<UnitySceneManager> sceneManager,
        IPopupMessageBoxModel popupMessageBoxModel
    )
    {
        _sceneManager = sceneManager;
        _popupMessageBoxModel = popupMessageBoxModel;
        // Filters out Success, so only failure results reach CallPopup; the subscription lasts
        // until Dispose.
        _whenLoginDisposable = accountController.WhenLoginResponse
            .Where(e => Protocol.ResponseResult.Success != e)
            .Subscribe(CallPopup);
    }

    protected UnitySceneManager SceneManager => _sceneManager.Value;
    protected abstract void Excute();

    private void CallPopup(Protocol.ResponseResult result)
    {
        // A new failure replaces any popup still pending. The old observable and its Excute
        // subscription are dropped before new ones are made, so at most one popup can trigger
        // Excute.
        _popupObservable.SafeDispose();
        _popupObservable = _popupMessageBoxModel.Call(Localization.Get("warning", true),
            Localization.Get("tomaintitle", true).AppendFormatThis(result.ToString(),
                PopupMessageBoxModel.MessageBoxType.MBT_Confirm), PopupMessageBoxModel.MessageBoxType.MBT_Confirm);
        _toLoginDisposable.SafeDispose();
        // Excute runs for each value the popup emits, whatever that value is.
        _toLoginDisposable = _popupObservable.Subscribe(_ => Excute());
    }

    public void Dispose()
    {
        _whenLoginDisposable.SafeDispose();
        _popupObservable.SafeDispose();
        _toLoginDisposable.SafeDispose();
    }
}

public class MainResponseResultReviceController : ResponseResultReviceController
{
    public MainResponseResultReviceController(
        AccountController accountController,
        Zenject.Lazy<UnitySceneManager> sceneManager,
        IPopupMessageBoxModel popupMessageBoxModel
    ) : base(accountController, sceneManager, popupMessageBoxModel)
    {
    }

    protected override void Excute()
    {
        SceneManager.GotoLoginScene();
    }
}

public class LoginResponseResultReviceController : ResponseResultReviceController
{
    private readonly LoginCameraController _loginCameraController;

    public LoginResponseResultReviceController(
        AccountController accountController,
        Zenject.Lazy<UnitySceneManager> sceneManager,
        IPopupMessageBoxModel popupMessageBoxModel,
        LoginCameraController loginCameraController
    ) : base(accountController, sceneManager, popupMessageBoxModel)
    {
        _loginCameraController = loginCameraController;
    }

    protected override void Excute()
    {
        _loginCameraController.ResetCameraTransform();
        // Every trigger parameter is reset first, so no earlier trigger can fire alongside the one
        // set below.
        SceneManager.GetParameters()
            .Where(e => e.type == UnityEngine.AnimatorControllerParameterType.Trigger)
            .Each(e => { SceneManager.ResetTrigger(e.name); });

        SceneManager.SetTrigger("tomaintitle");
    }
}
