using System.Collections.Generic;
using UniRx;

// The item menu's craft panel; the item menu hides it on every contents change. Recipes are the
// ones listed, OnClickCraft takes a listed recipe's position.
public class MainHUDItemMenuCraftViewModel : ViewModel
{
    public List<Recipe> Recipes { get; } = new List<Recipe>();
    public ReactiveCommand WhenRefreshRecipes { get; } = new ReactiveCommand();
    public ReactiveCommand<int> OnClickCraft { get; } = new ReactiveCommand<int>();
    public ReactiveCommand OnClickClose { get; } = new ReactiveCommand();
}
