/*
 * Checks that the item info board button shows the board only once an item index has been set, and
 * that the board receives that index. Every model is a container singleton, so the controller and
 * the test share one board.
 */
using Xunit;
using Zenject;

public class ViewModelTests
{
    [Fact]
    public void ItemInfoBoardButtonOpensTheBoardForTheShownItem()
    {
        var container = new DiContainer();
        // AsSingle makes the BoardViewModel resolved below the same instance the controller
        // receives.
        container.Bind<SceneLoadingModel>().AsSingle();
        container.Bind<ContentsSelectModel>().AsSingle();
        container.Bind<ItemInfoViewModel>().AsSingle();
        container.Bind<BoardViewModel>().AsSingle();
        container.Bind<ItemInfoViewModelController>().AsSingle();
        var controller = container.Resolve<ItemInfoViewModelController>();
        var board = container.Resolve<BoardViewModel>();

        // Before ItemIndex is assigned, pressing the button must leave the board hidden.
        controller.Model.OnClickButtonBoard.Execute();
        Assert.False(board.IsVisible);

        controller.Model.ItemIndex.Value = 301;
        controller.Model.OnClickButtonBoard.Execute();
        Assert.True(board.IsVisible);
        Assert.Equal(301, board.ItemIndex.Value);
    }
}
