using System.Linq;
using Protocol;
using UniRx;
using Zenject;

/// <summary>
/// Lists the recipes the making level shows while the craft panel is open, and answers a craft:
/// a craftable recipe is sent to the server, one short of a material that the shop sells opens the
/// material purchase popup.
/// </summary>
public class MainHUDItemMenuCraftController : ViewController<MainHUDItemMenuCraftViewModel>
{
    readonly CompositeDisposable _recipeChanges = new CompositeDisposable();

    public MainHUDItemMenuCraftController(MainHUDItemMenuCraftViewModel model, RecipeModel recipeModel, MatterBuyPopupMessageBoxViewModel matterBuyViewModel,
        [Inject(Id = "MAIN")] IUnit mainUnit, IMessageDispatcher messageDispatcher) : base(model)
    {
        model.Visible.Subscribe(e =>
        {
            _recipeChanges.Clear();
            model.Recipes.Clear();
            if (!e.Visible)
                return;
            model.Recipes.AddRange(recipeModel.Recipes.Where(recipe => recipe.IsVisible));
            // The rows follow the materials held: each recipe's state changes with them.
            model.Recipes.Select(recipe => recipe.CraftStateAndBuyInfo).Merge()
                .Subscribe(_ => model.WhenRefreshRecipes.Execute()).AddTo(_recipeChanges);
        }).AddTo(GetDisposable());

        model.OnClickCraft.Where(i => i >= 0 && i < model.Recipes.Count).Select(i => model.Recipes[i]).Subscribe(recipe =>
        {
            var state = recipe.CraftStateAndBuyInfo.Value;
            if (state.Item1 == Recipe.CraftState.Craftable)
            {
                var processType = ITEM_PROCESS_TYPE.MAKE;
                var make = new ItemMake_Req_ { _iRecipeNo = recipe.Index, _nCount = 1 };
                messageDispatcher.SendMessage(mainUnit.Quid, STREAM_TYPE.REQ_ITEM_PROCESS, ref processType, ref make);
            }
            else if (state.Item1 == Recipe.CraftState.Buyable)
                matterBuyViewModel.Show(state.Item2);
        }).AddTo(GetDisposable());
        model.OnClickClose.Subscribe(_ => model.SetVisible(false, false)).AddTo(GetDisposable());
    }

    public override void Dispose()
    {
        base.Dispose();
        _recipeChanges.Dispose();
    }
}
