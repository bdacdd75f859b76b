/*
 * Drives one reusable message box and turns a button press into an observable result. Each Call
 * variant runs Init, which swaps in fresh OK and Cancel commands and rewires the auto-hide
 * subscription. Init then fills title, text and type, shows the box and fires WhenShowPopup. The
 * caller then gets a stream built over those new commands that yields the first press only. The
 * code-entry variants also deliver what was typed, and the auto-OK variant presses OK on a timer.
 */
using System;
using UniRx;
using Protocol;

public static class MessageBoxTypeExtensions
{
    /// <summary>
    /// Tests whether any bit is shared. MBT_Both is its own bit (4), not Confirm|Cancel (3), so
    /// MBT_Both.Has(MBT_Confirm) gives 4 &amp; 1 = 0, false.
    /// </summary>
    public static bool Has(this PopupMessageBoxModel.MessageBoxType self, PopupMessageBoxModel.MessageBoxType other)
    {
        return (self & other) != 0;
    }
}

public class PopupMessageBoxModel : ViewModel, IPopupMessageBoxModel, System.IDisposable
{
    [System.Flags]
    public enum MessageBoxType : byte
    {
        MBT_Confirm = 1,
        MBT_Cancel = 1 << 1,
        MBT_Both = 1 << 2,
        MBT_ConfirmCode = 1 << 3
    }

    private readonly ReactiveProperty<string> _text = new ReactiveProperty<string>();
    private readonly ReactiveProperty<string> _title = new ReactiveProperty<string>();
    private readonly ReactiveProperty<string> _code = new ReactiveProperty<string>();
    /// <summary>
    /// Defaults to MBT_Both until the first Call sets a type.
    /// </summary>
    private readonly ReactiveProperty<MessageBoxType> _boxType = new ReactiveProperty<MessageBoxType>(MessageBoxType.MBT_Both);
    private ReactiveProperty<string> _inputCode = new ReactiveProperty<string>();

    private ReactiveCommand _onClickButtonOk = new ReactiveCommand();
    private ReactiveCommand _onClickButtonCancel = new ReactiveCommand();
    private readonly ReactiveCommand _onClickButtonClose = new ReactiveCommand();

    private readonly ReactiveCommand _whenShowPopup = new ReactiveCommand();
    private readonly ReactiveProperty<Tuple<MONEY_TYPE, int>?> _moneyInfo = new ReactiveProperty<Tuple<MONEY_TYPE, int>?>();

    /// <summary>
    /// Both start as Disposable.Empty so the first Init can dispose them without a null check.
    /// </summary>
    private System.IDisposable _autoOkDispose = Disposable.Empty;
    private System.IDisposable _hideDispose = Disposable.Empty;

    protected override void OnFrameLoaded()
    {
    }

    protected override void OnFrameUnloaded()
    {
    }

    #region public
    public ReactiveProperty<string> Text { get { return _text; } }
    public ReactiveProperty<string> Title { get { return _title; } }
    public ReactiveProperty<string> Code { get { return _code; } }
    public ReactiveProperty<string> InputCode { get { return _inputCode; } }
    public ReactiveProperty<MessageBoxType> BoxType { get { return _boxType; } }

    public ReactiveCommand OnClickButtonClose
    {
        get { return _onClickButtonClose; }
    }

    public ReactiveCommand OnOk { get { return _onClickButtonOk; } }
    public ReactiveCommand OnCancel { get { return _onClickButtonCancel; } }
    public ReactiveCommand WhenShowPopup { get { return _whenShowPopup; } }
    public IReactiveProperty<Tuple<MONEY_TYPE, int>?> MoneyInfo { get { return _moneyInfo; } }

    /// <summary>
    /// Fresh commands are created on every call. Streams handed out by earlier calls stay bound to
    /// the old instances, so a new call cuts earlier callers off from later clicks.
    /// </summary>
    private void Init(string title, string text, MessageBoxType boxType)
    {
        _autoOkDispose.SafeDispose();
        _onClickButtonOk.Dispose();
        _onClickButtonOk = null;
        _onClickButtonOk = new ReactiveCommand();
        _onClickButtonCancel.Dispose();
        _onClickButtonCancel = null;
        _onClickButtonCancel = new ReactiveCommand();

        // The input property is replaced only for code entry, so each code prompt starts with an
        // empty value and nothing bound to the previous one.
        if (boxType == MessageBoxType.MBT_ConfirmCode)
        {
            _inputCode.Dispose();
            _inputCode = null;
            _inputCode = new ReactiveProperty<string>();
        }

        _hideDispose.Dispose();
        // Either button hides the box by passing false to SetVisible, which makes hiding
        // independent of whether the caller subscribed to the result.
        _hideDispose = Observable.Merge(_onClickButtonOk, _onClickButtonCancel)
            .Subscribe(_ =>
            {
                SetVisible(false, false);
            });

        // Content is set before showing and before WhenShowPopup fires, so listeners of that
        // command see the new title, text and type.
        Title.Value = title;
        Text.Value = text;
        BoxType.Value = boxType;

        SetVisible(true, false);

        WhenShowPopup.Execute();
    }

    public IObservable<bool> Call(string title, string text, MessageBoxType boxType)
    {
        Init(title, text, boxType);
        // The returned stream is built after the box is shown and only listens once subscribed, so
        // a press before subscription is not reported.
        return MakeOkAndCancelStream();
    }

    public IObservable<bool> CallAutoOk(string title, string text, MessageBoxType boxType, float secondTime)
    {
        Init(title, text, boxType);

        _autoOkDispose.SafeDispose();

        // A zero or negative delay starts no timer. With 3 the OK command runs after three
        // seconds, which emits true to the caller and hides the box like a real click.
        if (0.0f < secondTime)
        {

            _autoOkDispose = Observable.Timer(System.TimeSpan.FromSeconds(secondTime))
                .Subscribe(_ =>
                {
                    if (_onClickButtonOk != null)
                    {
                        _onClickButtonOk.Execute();
                    }
                    _autoOkDispose.SafeDispose();
                });
        }

        return MakeOkAndCancelStream();
    }

    private IObservable<bool> MakeOkAndCancelStream()
    {
        // Take(1) keeps only the first press and then completes. Publish().RefCount() lets several
        // subscribers share one underlying subscription.
        return Observable.Merge(_onClickButtonOk.Select(_ => true), _onClickButtonCancel.Select(_ => false))
                                .Take(1)
                                .Publish()
                                .RefCount();
    }

    public IObservable<bool> CallByLocalize(string titleKey, string textKey, MessageBoxType boxType)
    {
        return Call(GetLocalize(titleKey), GetLocalize(textKey), boxType);
    }

    public IObservable<bool> CallByLocalizeAutoOk(string titleKey, string textKey, MessageBoxType boxType, float secondTime)
    {
        return CallAutoOk(GetLocalize(titleKey), GetLocalize(textKey), boxType, secondTime);
    }

    private static string GetLocalize(string key)
    {
        // A null or empty key yields an empty string without a lookup, so a title can be left
        // blank.
        return string.IsNullOrEmpty(key) ? string.Empty : Localization.Get(key, true);
    }

    public IObservable<Tuple<bool, string>> CallConfirmCodeByLocalize(string titleKey, string textKey, string code)
    {
        return CallConfirmCode(GetLocalize(titleKey), GetLocalize(textKey), code);
    }

    public IObservable<Tuple<bool, string>> CallConfirmCode(string title, string text, string code)
    {
        // The code is set before Init so it is already in place when the box shows and
        // WhenShowPopup fires.
        Code.Value = code;
        Init(title, text, MessageBoxType.MBT_ConfirmCode);
        return MakeOkCancelAndInputCodeStream();
    }

    private IObservable<Tuple<bool, string>> MakeOkCancelAndInputCodeStream()
    {
        // The input is read at press time from the current field, so the tuple carries what the
        // user typed, on Cancel too.
        return Observable.Merge(_onClickButtonOk.Select(_ => Tuple.Create(true, _inputCode.Value)),
                                _onClickButtonCancel.Select(_ => Tuple.Create(false, _inputCode.Value)))
                                .Take(1)
                                .Publish()
                                .RefCount();
    }

    /// <summary>
    /// Releases only the auto-hide subscription.
    /// </summary>
    public void Dispose()
    {
        _hideDispose.Dispose();
    }
    #endregion
}
