using UniRx;

/// <summary>
/// The rune disk panel, shown for its contents type: its bloom button asks the server to bloom the
/// selected rune disk skill, as the legend menu sends it.
/// </summary>
public class MainHUDLegendRuneDiskViewModelController : ContentsViewModelController<MainHUDLegendRuneDiskViewModel>
{
    public MainHUDLegendRuneDiskViewModelController(MainHUDLegendRuneDiskViewModel model, ContentsSelectModel contentsSelectModel, MainHUDLegendMenuViewModel menuViewModel)
        : base(model, contentsSelectModel)
    {
        model.OnClickBloom.Where(_ => model.SelectRuneDiskItem.Value != 0)
            .Subscribe(_ => menuViewModel.SendMessage_RuneDiskEnchant(model.SelectRuneDiskItem.Value))
            .AddTo(GetDisposable());
    }
}
