/*
 * Dependencies are resolved once, and the model's commands are wired then, so those subscriptions
 * live until termination; the widget bindings are made on each frame load and end with the frame.
 * The start button and submitting the id field both run the same command, which logs in with the
 * field's text, while a successful Facebook sign-in logs in with its token. LoginSyn is sent only
 * after LoginNew succeeds, and only a successful LoginSyn hides the title and shows the character
 * list.
 */
using UniRx;

/// <summary>
/// The title screen over MainTitleModel: the account id input, the start and Facebook buttons, the
/// channel button with the selected channel, and the patch version. Start logs in with the id
/// (LoginNew, then LoginSyn, each reply handed to AccountController) and, once the account is in,
/// leaves the title for the character list.
/// </summary>
public class MainTitleView : UxView
{
    MainTitleModel _model;
    Protocol.Lobby _lobby;
    AccountController _accountController;
    INativeService _nativeService;
    IPopupMessageBoxModel _popupMessageBoxModel;
    CharacterListViewModel _characterListViewModel;
    AssetBundles.Model.Patch _patch;
    Model.ChannelList _channelList;
    Model.Account _account;

    readonly UxElement<UIInput> _inputId = new UxElement<UIInput>("InputId");
    readonly UxElement<UIButton> _touchTheScreen = new UxElement<UIButton>("TouchTheScreen");
    readonly UxElement<UIButton> _buttonAccountConnect = new UxElement<UIButton>("ButtonAccountConnect");
    readonly UxElement<UILabel> _revision = new UxElement<UILabel>("Revision");
    readonly UxElement<UIButton> _buttonServer = new UxElement<UIButton>("ButtonServer");
    readonly UxElement<UILabel> _serverName = new UxElement<UILabel>("ButtonServer/Label");

    readonly CompositeDisposable _disposables = new CompositeDisposable();

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(ref _model);
        Resolve(ref _lobby);
        Resolve(ref _accountController);
        Resolve(ref _nativeService);
        Resolve(ref _popupMessageBoxModel);
        Resolve(ref _characterListViewModel);
        Resolve(ref _patch);
        Resolve(ref _channelList);
        Resolve(ref _account);

        // Reads the input's text when the command fires, not when it is wired.
        _model.OnTouchTheScreen.Subscribe(_ => Login(_inputId.Value.value)).AddTo(_disposables);
        _model.OnAccoutnConnect.Subscribe(_ => _nativeService.FacebookLogin(OnFacebookLogin)).AddTo(_disposables);
        // The view's visibility follows the model, so setting _model.Visible to false after login
        // hides this view.
        _model.Visible.Subscribe(e => Visible = e).AddTo(_disposables);
    }

    protected override void OnFrameLoaded()
    {
        _inputId.Link(FrameTransform);
        _touchTheScreen.Link(FrameTransform);
        _buttonAccountConnect.Link(FrameTransform);
        _revision.Link(FrameTransform);
        _buttonServer.Link(FrameTransform);
        _serverName.Link(FrameTransform);

        // The id and the start go together, as does the Facebook sign-in.
        _model.VisibleTouchTheScreen.Subscribe(e =>
        {
            _inputId.Value.gameObject.SetActive(e);
            _touchTheScreen.Value.gameObject.SetActive(e);
            _buttonAccountConnect.Value.gameObject.SetActive(e);
        }).AddTo(Frame);
        _model.VisibleServerButton.Subscribe(e => _buttonServer.Value.gameObject.SetActive(e)).AddTo(Frame);
        // An empty name shows while no channel is selected.
        _channelList.SelectedChannelInfo.Subscribe(e => _serverName.Value.text = e == null ? string.Empty : e.Name).AddTo(Frame);
        _model.VisibleRevision.Subscribe(e =>
        {
            _revision.Value.gameObject.SetActive(e);
            // The version text is written whenever the revision's visibility changes, not only
            // when it is shown.
            _revision.Value.text = _patch.VersionString;
        }).AddTo(Frame);

        _touchTheScreen.Value.OnClickAsObservable().Subscribe(_ => _model.OnTouchTheScreen.Execute()).AddTo(Frame);
        _inputId.Value.OnSubmitAsObservable().Subscribe(_ => _model.OnTouchTheScreen.Execute()).AddTo(Frame);
        _buttonAccountConnect.Value.OnClickAsObservable().Subscribe(_ => _model.OnAccoutnConnect.Execute()).AddTo(Frame);
        // The channel button only opens the channel list; the chosen channel comes back through
        // SelectedChannelInfo above.
        _buttonServer.Value.OnClickAsObservable().Subscribe(_ => _channelList.Visible.Value = true).AddTo(Frame);
    }

    /// <summary>
    /// On success the second argument is the token to log in with; on failure it is the reason,
    /// shown in an error popup.
    /// </summary>
    void OnFacebookLogin(bool success, string tokenOrReason)
    {
        if (success)
        {
            Login(tokenOrReason);
            return;
        }

        _popupMessageBoxModel.Call(Localization.Get("error"), tokenOrReason, PopupMessageBoxModel.MessageBoxType.MBT_Confirm);
    }

    // A refused login reaches the popup through AccountController.WhenLoginResponse.
    void Login(string accessToken)
    {
        // The token is stored on the account before the request, so it stays there even if the
        // login is refused.
        _account.AccessToken = accessToken;
        _lobby.LoginNew(accessToken, response =>
        {
            // Every LoginNew reply goes to the controller, success or not; only a success goes on
            // to LoginSyn with the same token.
            _accountController.OnLoginNew(response);
            if (response.result == Protocol.ResponseResult.Success)
            {
                _lobby.LoginSyn(accessToken, OnLoginSyn);
            }
        });
    }

    void OnLoginSyn(Protocol.LoginSyn.Response response)
    {
        _accountController.OnLoginSyn(response);
        if (response.result == Protocol.ResponseResult.Success)
        {
            _model.Visible.Value = false;
            _characterListViewModel.SetVisible(true);
        }
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        // Ends the subscriptions made in InitDependencies; the frame's own bindings end with the
        // frame.
        _disposables.Dispose();
    }
}
