using UniRx;

/// <summary>
/// The making menu stands beside the item menu (consumables and materials); its craft and book
/// buttons leave the item grid for the craft panel or the item book.
/// </summary>
public class MainHUDMakingMenuViewModelController : ViewController<MainHUDMakingMenuViewModel>
{
    public MainHUDMakingMenuViewModelController(MainHUDMakingMenuViewModel model, ContentsSelectModel contentsSelectModel, MainHUDItemMenuCraftViewModel craftViewModel,
        MainHUDItemMenuBookViewModel bookViewModel) : base(model)
    {
        contentsSelectModel.Contents.Subscribe(e => model.SetVisible(e == CONTENTS_TYPE.CONSUME || e == CONTENTS_TYPE.MATERIAL, false)).AddTo(GetDisposable());
        // A change of the menu's contents closes the item grid.
        model.OnClickCraft.Subscribe(_ =>
        {
            model.CurrentMenuContentsType.SetValueAndForceNotify(contentsSelectModel.GetContents());
            bookViewModel.SetVisible(false, false);
            craftViewModel.SetVisible(true, false);
        }).AddTo(GetDisposable());
        model.OnClickBook.Subscribe(_ =>
        {
            model.CurrentMenuContentsType.SetValueAndForceNotify(contentsSelectModel.GetContents());
            craftViewModel.SetVisible(false, false);
            bookViewModel.SetVisible(true, false);
        }).AddTo(GetDisposable());
    }
}
