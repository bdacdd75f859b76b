using UniRx;
using Zenject;

/// <summary>
/// Shows the HUD menu when the map starts, and opens the screen its buttons ask for through the
/// contents selection, as the game's navigation does.
/// </summary>
public class MainHudMenuViewModelController : ViewController<MainHudMenuViewModel>, IInitializable
{
    public MainHudMenuViewModelController(MainHudMenuViewModel model, ContentsSelectModel contentsSelectModel) : base(model)
    {
        model.OnClickContents.Subscribe(contentsSelectModel.SetContents).AddTo(GetDisposable());
    }

    public void Initialize()
    {
        Model.SetVisible(true, false);
    }
}
