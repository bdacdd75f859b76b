/// <summary>
/// Shows the party dungeon screen while its contents are selected. It takes the screen's view and
/// the detail view, which nothing else asks for, so that both are made with the scene.
/// </summary>
public class PartyDungeonViewController : ContentsViewModelController<PartyDungeonViewModel>
{
    public PartyDungeonViewController(PartyDungeonViewModel model, ContentsSelectModel contentsSelectModel,
        PartyDungeonView view, PartyDungeonDetailView detailView) : base(model, contentsSelectModel)
    {
    }
}
