using Xunit;

// The character info and summon shop, opened from the HUD menu through their widgets.
public partial class StartTests
{
    static string Label(string path) => Shown(path).GetComponent<UILabel>().text;

    [Fact]
    public void TheHudMenuOpensTheCharacterInfoAndBackClosesIt()
    {
        EnterNewCharacter("hud", "Hud");
        Run("click UIViews/MainHudMenuView/Button_Character");
        Assert.Equal("Hud", Label("UIViews/CharacterMenuView/Infos/Name"));
        Assert.Equal("Knight", Label("UIViews/CharacterMenuView/Infos/Tribe"));
        Assert.Equal("0 / 100", Label("UIViews/CharacterMenuView/Label_Exp"));
        Assert.Equal("20", Label("UIViews/CharacterMenuView/Abils/ATK_PHY"));
        Run("click UIViews/CharacterMenuView/Category/Button_History");
        Assert.Null(Shown("UIViews/CharacterMenuView/Abils/ATK_PHY"));
        Run("drag UIViews/CharacterPreviewView/Widget_Preview/Preview_Touch 30");
        Assert.Equal(-30f, Program.Scene.Container.Resolve<CharacterPreviewViewModel>().RotationY);

        // An empty slot opens no item info.
        Run("click UIViews/CharacterMenuView/Slots/WEAPON");
        Assert.Null(Shown("UIViews/ItemInfoView"));
        Run("click UIViews/MainHudMenuView/Button_Back");
        Assert.Null(Shown("UIViews/CharacterMenuView"));
    }

    [Fact]
    public void TheSummonShopsFreePullShowsItsCardAndTheCardsScreenCountsIt()
    {
        EnterNewCharacter("shop", "Shopper");
        Run("click UIViews/MainHudMenuView/Button_SummonShop");
        Assert.Equal("Card Summon", Label("UIViews/SummonShopMenuView/Categories/Category_0/Label_Name"));
        Assert.Equal("270 DIA", Label("UIViews/SummonShopMenuView/Categories/Category_0/Button_10/Label"));
        Run("click UIViews/SummonShopMenuView/Categories/Category_0/Button_10");
        Assert.Equal("270 DIA", Label("UIViews/SummonShopMenuView/Popup/Label_Cost"));
        Run("click UIViews/SummonShopMenuView/Popup/Button_Cancel");
        Assert.Null(Shown("UIViews/SummonShopMenuView/Popup"));

        Run("click UIViews/SummonShopMenuView/Categories/Category_0/Button_1");
        Run("click UIViews/SummonShopMenuView/Popup/Button_Buy");
        Until(() => Shown("UIViews/SummonShopMenuView/Result/Items/Item_0") != null);
        Assert.Equal("Wolf Card x1", Label("UIViews/SummonShopMenuView/Result/Items/Item_0"));
        Assert.Equal("30 DIA", Label("UIViews/SummonShopMenuView/Categories/Category_0/Button_1/Label"));
        Run("click UIViews/MainHudMenuView/Button_ChronicleCard");
        Assert.Equal("x1", Label("UIViews/MainHUDChronicleCardPossessionView/Widget/Widget_ScrollView/Scroll View/Grid/Cell_0/Label_Count"));
        Run("click UIViews/MainHUDChronicleCardPossessionView/Widget/Widget_ScrollView/Scroll View/Grid/Cell_0");
        Assert.Equal("Wolf Card", Label("UIViews/MainHUDChronicleCardPossessionView/Widget/ItemInfo/Label_Name"));
    }
}
