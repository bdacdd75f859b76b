/*
 * Holds the title screen's reactive state so a view can bind to it. Five commands carry taps on
 * the touch prompt, account connect, notice, system setting and bundle clear to whoever
 * subscribes. Eleven boolean properties drive widget visibility, and one integer holds the
 * credential number. The model exposes them through read-only getters, and the same instances are
 * kept for the object's lifetime. Subscribers can therefore bind once and never rebind.
 */
using UnityEngine;
using UniRx;

public class MainTitleModel
{
    private readonly ReactiveCommand _onTouchTheScreen = new ReactiveCommand();
    private readonly ReactiveCommand _onAccountConnect = new ReactiveCommand();
    private readonly ReactiveCommand _onMainGameNotice = new ReactiveCommand();
    private readonly ReactiveCommand _onSystemSetting = new ReactiveCommand();
    private readonly ReactiveCommand _onBundleClear = new ReactiveCommand();

    /// <summary>
    /// The widget flags start false, so every widget is hidden until SetVisibleWidgets or a direct
    /// assignment turns it on.
    /// </summary>
    private readonly ReactiveProperty<bool> _visibleTitle = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleSyvivelLogo = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleTopBg = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleBottomBg = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleTouchTheScreen = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleServerButton = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleBundleClearButton = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleMainGameNotice = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleSystemSetting = new ReactiveProperty<bool>();
    private readonly ReactiveProperty<bool> _visibleRevision = new ReactiveProperty<bool>();
    /// <summary>
    /// Unlike the widget flags, this starts true and is not touched by SetVisibleWidgets. It can
    /// therefore show or hide the screen as a whole independently of the individual widgets.
    /// </summary>
    private readonly BoolReactiveProperty _visible = new BoolReactiveProperty(true);
    /// <summary>
    /// Starts at 0. Nothing here writes it, so any meaning of a value comes from its subscribers
    /// and setters elsewhere.
    /// </summary>
    private readonly IntReactiveProperty _credentialNo = new IntReactiveProperty();

    #region 외부 접근
    public ReactiveCommand OnTouchTheScreen
    {
        get { return _onTouchTheScreen; }
    }
    /// <summary>
    /// The getter's spelling differs from its field's, yet both refer to the single account-connect
    /// command.
    /// </summary>
    public ReactiveCommand OnAccoutnConnect
    {
        get { return _onAccountConnect; }
    }
    public ReactiveCommand OnMainGameNotice
    {
        get { return _onMainGameNotice; }
    }
    public ReactiveCommand OnSystemSetting
    {
        get { return _onSystemSetting; }
    }
    public ReactiveCommand OnBundleClear
    {
        get { return _onBundleClear; }
    }
    public ReactiveProperty<bool> VisibleTitle
    {
        get { return _visibleTitle; }
    }
    public ReactiveProperty<bool> VisibleSyvivelLogo
    {
        get { return _visibleSyvivelLogo; }
    }
    public ReactiveProperty<bool> VisibleTopBg
    {
        get { return _visibleTopBg; }
    }
    public ReactiveProperty<bool> VisibleBottomBg
    {
        get { return _visibleBottomBg; }
    }
    public ReactiveProperty<bool> VisibleTouchTheScreen
    {
        get { return _visibleTouchTheScreen; }
    }
    public ReactiveProperty<bool> VisibleServerButton
    {
        get { return _visibleServerButton; }
    }
    public ReactiveProperty<bool> VisibleBundleClearButton
    {
        get { return _visibleBundleClearButton; }
    }
    public ReactiveProperty<bool> VisibleMainGameNotice
    {
        get { return _visibleMainGameNotice; }
    }
    public ReactiveProperty<bool> VisibleSystemSetting
    {
        get { return _visibleSystemSetting; }
    }
    public ReactiveProperty<bool> VisibleRevision
    {
        get { return _visibleRevision; }
    }
    public BoolReactiveProperty Visible
    {
        get { return _visible; }
    }

    public IntReactiveProperty CredentialNo
    {
        get { return _credentialNo; }
    }
    /// <summary>
    /// Sets the ten widget flags to one value in a fixed order, so subscribers see them change one
    /// by one. UniRx ReactiveProperty only notifies when the value actually changes, so passing
    /// true twice raises notifications only on the first call. Visible and CredentialNo are left
    /// unchanged.
    /// </summary>
    public void SetVisibleWidgets(bool value)
    {
        VisibleTitle.Value = value;
        VisibleSyvivelLogo.Value = value;
        VisibleTopBg.Value = value;
        VisibleBottomBg.Value = value;
        VisibleTouchTheScreen.Value = value;
        VisibleServerButton.Value = value;
        VisibleBundleClearButton.Value = value;
        VisibleMainGameNotice.Value = value;
        VisibleSystemSetting.Value = value;
        VisibleRevision.Value = value;
    }

    #endregion
}
