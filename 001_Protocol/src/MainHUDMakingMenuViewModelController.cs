using UniRx;

/// <summary>
/// The making menu stands beside the item menu (consumables and materials); its craft button
/// leaves the item grid for the craft panel.
/// </summary>
public class MainHUDMakingMenuViewModelController : ViewController<MainHUDMakingMenuViewModel>
{
    public MainHUDMakingMenuViewModelController(MainHUDMakingMenuViewModel model, ContentsSelectModel contentsSelectModel, MainHUDItemMenuCraftViewModel craftViewModel) : base(model)
    {
        contentsSelectModel.Contents.Subscribe(e => model.SetVisible(e == CONTENTS_TYPE.CONSUME || e == CONTENTS_TYPE.MATERIAL, false)).AddTo(GetDisposable());
        model.OnClickCraft.Subscribe(_ =>
        {
            // A change of the menu's contents closes the item grid.
            model.CurrentMenuContentsType.SetValueAndForceNotify(contentsSelectModel.GetContents());
            craftViewModel.SetVisible(true, false);
        }).AddTo(GetDisposable());
    }
}
