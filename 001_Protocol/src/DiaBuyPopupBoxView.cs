using UniRx;

/// <summary>
/// The diamond purchase popup: the pack's title, the diamonds it gives and its price (free when
/// the model says so), with buy and cancel buttons.
/// </summary>
public class DiaBuyPopupBoxView : UxView<DiaBuyPopupBoxViewModel>
{
    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        FrameTransform.LinkClick("Button_Buy", Model.OnClickBuy);
        FrameTransform.LinkClick("Button_Cancel", Model.OnClickCancel);
        Model.ShopPopupBoxInfoRx.Where(info => info != null).Subscribe(info =>
        {
            FrameTransform.SetLabel("Label_Title", info.Title);
            FrameTransform.SetLabel("Label_Goods", info.MoneyTypeCount + " " + info.MoneyType);
            FrameTransform.SetLabel("Button_Buy/Label", info.CostCount + " " + info.CostType);
        }).AddTo(Frame);
    }
}
