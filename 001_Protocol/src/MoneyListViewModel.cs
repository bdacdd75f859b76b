using Protocol;

// The currency icons: one sprite per money type in the common UI atlas.
public class MoneyListViewModel : ViewModel
{
    public const string AtlasPath = "UI/Atlas/common/ImmortalUIAtlas";

    readonly IAtlasPool _atlasPool;

    public MoneyListViewModel(IAtlasPool atlasPool)
    {
        _atlasPool = atlasPool;
    }

    public UIAtlas Atlas
    {
        get
        {
            UIAtlas atlas;
            return _atlasPool.TryGetAtlas(AtlasPath, out atlas) ? atlas : null;
        }
    }

    public string GetMoneyTypeIcon(MONEY_TYPE moneyType)
    {
        return moneyType == MONEY_TYPE.NONE ? string.Empty : "icon_money_" + moneyType.ToString().ToLowerInvariant();
    }
}
