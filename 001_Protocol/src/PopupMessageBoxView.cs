using UniRx;

/// <summary>
/// The one popup over PopupMessageBoxModel, shown in every scene: its title and text, the OK and
/// Cancel buttons its box type asks for, and the code input of a confirm-code popup.
/// </summary>
public class PopupMessageBoxView : UxView<PopupMessageBoxModel>
{
    protected override string UxId { get { return "GLOBAL"; } }

    readonly UxElement<UILabel> _title = new UxElement<UILabel>("Title");
    readonly UxElement<UILabel> _text = new UxElement<UILabel>("Text");
    readonly UxElement<UILabel> _code = new UxElement<UILabel>("Code");
    readonly UxElement<UIInput> _inputCode = new UxElement<UIInput>("InputCode");
    readonly UxElement<UIButton> _buttonOk = new UxElement<UIButton>("ButtonOk");
    readonly UxElement<UIButton> _buttonCancel = new UxElement<UIButton>("ButtonCancel");

    protected override void OnFrameLoaded()
    {
        _title.Link(FrameTransform);
        _text.Link(FrameTransform);
        _code.Link(FrameTransform);
        _inputCode.Link(FrameTransform);
        _buttonOk.Link(FrameTransform);
        _buttonCancel.Link(FrameTransform);

        Model.Title.Subscribe(e => _title.Value.text = e).AddTo(Frame);
        Model.Text.Subscribe(e => _text.Value.text = e).AddTo(Frame);
        Model.Code.Subscribe(e => _code.Value.text = e).AddTo(Frame);
        Model.BoxType.Subscribe(type =>
        {
            var confirmCode = type.Has(PopupMessageBoxModel.MessageBoxType.MBT_ConfirmCode);
            _code.Value.gameObject.SetActive(confirmCode);
            _inputCode.Value.gameObject.SetActive(confirmCode);
            _buttonCancel.Value.gameObject.SetActive(confirmCode || type.Has(PopupMessageBoxModel.MessageBoxType.MBT_Cancel | PopupMessageBoxModel.MessageBoxType.MBT_Both));
        }).AddTo(Frame);
        Model.WhenShowPopup.Subscribe(_ => _inputCode.Value.value = string.Empty).AddTo(Frame);

        // The model makes new commands and a new code property for each popup, so they are read
        // when a button is clicked, with the code typed so far.
        _buttonOk.Value.OnClickAsObservable().Subscribe(_ =>
        {
            Model.InputCode.Value = _inputCode.Value.value;
            Model.OnOk.Execute();
        }).AddTo(Frame);
        _buttonCancel.Value.OnClickAsObservable().Subscribe(_ =>
        {
            Model.InputCode.Value = _inputCode.Value.value;
            Model.OnCancel.Execute();
        }).AddTo(Frame);
    }
}
