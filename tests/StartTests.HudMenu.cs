/*
 * Three tests drive the HUD menu by widget path: they click and drag, then read labels, view
 * models and the unit's inventory. The first test opens the character info, switches its category,
 * turns the preview and closes it. The second test checks the summon shop's list, popup and pull,
 * then finds the pulled card on the cards screen. The third earns gold through the daily quiz and
 * a reward request, buys and crafts a recipe's materials, and checks the help panel and the book.
 * It then wears and removes the item and logs in again to check the counts kept from entry.
 */
using Xunit;

// The character info and summon shop, opened from the HUD menu through their widgets.
public partial class StartTests
{
    [Fact]
    public void TheHudMenuOpensTheCharacterInfoAndBackClosesIt()
    {
        EnterNewCharacter("hud", "Hud");
        Run("click UIViews/MainHudMenuView/Button_Character");
        Assert.Equal("Hud", Text("UIViews/CharacterMenuView/Infos/Name"));
        Assert.Equal("Knight", Text("UIViews/CharacterMenuView/Infos/Tribe"));
        // A new character starts at zero experience; the label puts the current value before the
        // needed one.
        Assert.Equal("0 / 100", Text("UIViews/CharacterMenuView/Label_Exp"));
        Assert.Equal("20", Text("UIViews/CharacterMenuView/Abils/ATK_PHY"));
        Run("click UIViews/CharacterMenuView/Category/Button_History");
        // Moving to the History category hides the ability labels, so Shown finds none.
        Assert.Null(Shown("UIViews/CharacterMenuView/Abils/ATK_PHY"));
        Run("drag UIViews/CharacterPreviewView/Widget_Preview/Preview_Touch 30");
        // The rotation has the opposite sign of the drag: a drag of 30 leaves RotationY at -30.
        Assert.Equal(-30f, Program.Scene.Container.Resolve<CharacterPreviewViewModel>().RotationY);

        // An empty slot opens no item info.
        Run("click UIViews/CharacterMenuView/Slots/WEAPON");
        Assert.Null(Shown("UIViews/ItemInfoView"));
        Run("click UIViews/MainHudMenuView/Button_Back");
        // Back from the HUD menu closes the character menu as well as any popup on it.
        Assert.Null(Shown("UIViews/CharacterMenuView"));
    }

    [Fact]
    public void TheSummonShopsFreePullShowsACardOfItsListAndTheCardsScreenCountsIt()
    {
        EnterNewCharacter("shop", "Shopper");
        Run("click UIViews/MainHudMenuView/Button_SummonShop");
        Assert.Equal("Card Summon", Text("UIViews/SummonShopMenuView/Categories/Category_0/Label_Name"));
        Run("click UIViews/SummonShopMenuView/Categories/Category_0/Button_List");
        // This list holds the cards the pull can give; the result check further down accepts only
        // these two names.
        Assert.Equal("Wolf Card", Text("UIViews/SummonShopMenuView/ItemList/Items/Item_0"));
        Assert.Equal("Golem Card", Text("UIViews/SummonShopMenuView/ItemList/Items/Item_1"));
        Run("click UIViews/SummonShopMenuView/ItemList/Button_Close");
        Assert.Equal("270 DIA", Text("UIViews/SummonShopMenuView/Categories/Category_0/Button_10/Label"));
        Run("click UIViews/SummonShopMenuView/Categories/Category_0/Button_10");
        // The confirm popup repeats the cost on the button, so the price shown before the purchase
        // matches the label.
        Assert.Equal("270 DIA", Text("UIViews/SummonShopMenuView/Popup/Label_Cost"));
        Run("click UIViews/SummonShopMenuView/Popup/Button_Cancel");
        // Cancel closes the popup without buying anything, so the free pull is still unused below.
        Assert.Null(Shown("UIViews/SummonShopMenuView/Popup"));

        Run("click UIViews/SummonShopMenuView/Categories/Category_0/Button_1");
        Run("click UIViews/SummonShopMenuView/Popup/Button_Buy");
        Until(() => Shown("UIViews/SummonShopMenuView/Result/Items/Item_0") != null);
        var card = Text("UIViews/SummonShopMenuView/Result/Items/Item_0");
        // The pull picks a card at random, so any entry of the category's list is accepted.
        Assert.Contains(card, new[] { "Wolf Card x1", "Golem Card x1" });
        // With the pull spent, the single pull's button shows a paid price.
        Assert.Equal("30 DIA", Text("UIViews/SummonShopMenuView/Categories/Category_0/Button_1/Label"));
        Run("click UIViews/MainHudMenuView/Button_ChronicleCard");
        Run("click UIViews/MainHUDChronicleCardPossessionView/Widget/Widget_Bottom/Toggle");
        Assert.Equal("x1", Text("UIViews/MainHUDChronicleCardPossessionView/Widget/Widget_ScrollView/Scroll View/Grid/Cell_0/Label_Count"));
        Run("click UIViews/MainHUDChronicleCardPossessionView/Widget/Widget_ScrollView/Scroll View/Grid/Cell_0");
        // The [..^3] range drops the last three characters, the " x1" suffix: "Wolf Card x1"
        // becomes "Wolf Card", the name the item info shows.
        Assert.Equal(card[..^3], Text("UIViews/MainHUDChronicleCardPossessionView/Widget/ItemInfo/Label_Name"));
    }

    [Fact]
    public void MaterialsBoughtForARecipeAreCraftedAndTheItemsInfoShown()
    {
        EnterNewCharacter("crafter", "Crafter");
        var unit = Program.Scene.Container.ResolveId<IUnit>("MAIN");
        // The gold for the materials: the quiz raises the level that the newcomer reward asks for.
        var quiz = Program.Scene.Container.Resolve<DailyQuizViewModel>();
        quiz.SendQuizStart();
        // Each pair holds the answer index and the question number it is given at. The loop waits
        // until CurrentCount reaches count - 1, so every answer goes to the question on screen.
        // For the last question it first opens the material grid, so the grid is open when that
        // answer's skill books arrive.
        foreach (var (answer, count) in new[] { (0, 2), (0, 3), (2, 4) })
        {
            Until(() => quiz.CurrentCount.Value == count - 1);
            if (count == 4) Run("click UIViews/MainHudMenuView/Button_Material");
            quiz.SendAnswer(answer);
        }
        // The open grid's cell follows the skill books' count.
        Until(() => Text("UIViews/MainHUDItemMenuScrollView/Table/ScrollView/Grid/Cell_0/Label_Count") == "2");
        Until(() => unit.Level == 2);
        var (reward, newcomer) = (Protocol.REWARD_PROCESS_TYPE.RP_ATTENDANCE, 790000001);
        // SendMessage takes its arguments by ref, so the reward type and the reward number are
        // kept in locals first.
        Program.Scene.Container.Resolve<IMessageDispatcher>().SendMessage(unit.Quid, Protocol.STREAM_TYPE.REQ_REWARD_PROCESS, ref reward, ref newcomer);
        // The && reads gold only when GetMoney reports a gold entry.
        Until(() => unit.InventoryStorage.GetMoney(Protocol.MONEY_TYPE.GOLD, out var gold) && gold >= 1000);

        Run("click UIViews/MainHudMenuView/Button_Material");
        Run("click UIViews/MainHUDMakingMenuView/Button_Craft");
        // Each recipe line gives the count owned against the count needed for each material. A
        // recipe is marked Buyable while materials are missing.
        Assert.Equal("1 x Potion: Iron Ore 0/2, Ruby 0/1 (Buyable)", Text("UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_0"));
        Assert.Equal("1 x Hairband: Ruby 0/1, Iron Ore 0/5 (Buyable)", Text("UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_1"));
        Run("click UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_1/Button_Craft");
        // Pressing Craft on a recipe that is short of materials opens the buy popup instead of
        // crafting.
        Assert.Equal("500", Text("UIViews/MatterBuyPopupMessageBoxView/MoneyValue"));
        Run("click UIViews/MatterBuyPopupMessageBoxView/BuyCollider");
        // Each purchase fills one missing material, in the recipe's listed order: the Ruby first,
        // then the Iron Ore.
        Until(() => Text("UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_1").Contains("Ruby 1/1"));
        Run("click UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_1/Button_Craft");
        Run("click UIViews/MatterBuyPopupMessageBoxView/BuyCollider");
        Until(() => Text("UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_1").EndsWith("Iron Ore 5/5 (Craftable)"));

        // The grid's cell shows the material in the help panel, and its detail where to get it; the
        // book counts the materials owned (the iron ore, and the quiz's skill books).
        Run("click UIViews/MainHudMenuView/Button_Back");
        // The menu is closed and opened again, so the grid is rebuilt from the inventory that now
        // holds the bought ore.
        Run("click UIViews/MainHudMenuView/Button_Material");
        Run("click UIViews/MainHUDItemMenuScrollView/Table/ScrollView/Grid/Cell_0");
        Assert.Equal("Iron Ore", Text("UIViews/MainHUDMakingMenuView/Help/Label_Name"));
        Assert.Equal("5", Text("UIViews/MainHUDMakingMenuView/Help/Label_Count"));
        Run("click UIViews/MainHUDMakingMenuView/Help/Detail/DetailView/_detailToggle");
        Assert.Contains("Cave (Easy)", Text("UIViews/MainHUDMakingMenuView/Help/Detail/DetailView/_scrollViewTable/_detailSlotTr(Clone)/Label"));
        // Closed and opened again while it slides out, the detail keeps the slots it makes.
        Run("frames 60");
        Run("click UIViews/MainHUDMakingMenuView/Help/Detail/DetailView/_detailToggle");
        // Two frames after closing, the detail is still sliding out when it is opened again.
        Run("frames 2");
        Run("click UIViews/MainHUDMakingMenuView/Help/Detail/DetailView/_detailToggle");
        Run("frames 60");
        Assert.Contains("Cave (Easy)", Text("UIViews/MainHUDMakingMenuView/Help/Detail/DetailView/_scrollViewTable/_detailSlotTr(Clone)/Label"));

        Run("click UIViews/MainHUDMakingMenuView/Button_Book");
        // The book shows two of the three materials as owned: the bought iron ore and the quiz's
        // skill books.
        Assert.Equal("Materials 1 2/3", Text("UIViews/MainHUDMakingMenuView/Book/Categories/Category_3"));

        Run("click UIViews/MainHUDMakingMenuView/Button_Craft");
        Run("click UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_1/Button_Craft");
        // With every material owned, Craft makes the item without a popup, and the hairband
        // becomes the only item in the equip inventory.
        Until(() => unit.InventoryStorage.GetItems(Protocol.INV_TYPE.IT_EQUIP).Count == 1);
        // Crafting uses up the materials, so the recipe returns to its empty, Buyable state.
        Assert.Equal("1 x Hairband: Ruby 0/1, Iron Ore 0/5 (Buyable)", Text("UIViews/MainHUDMakingMenuView/Craft/Recipes/Recipe_1"));

        // Worn, the hairband shows in its slot, whose info popup takes it off.
        var (equip, pos) = (Protocol.ITEM_PROCESS_TYPE.EQUIP, new Protocol.ItemPos_ { f_inv_type = Protocol.INV_TYPE.IT_EQUIP, f_inv_pos = 0 });
        // Slot 0 of the equip inventory is the crafted hairband, the only item there.
        Program.Scene.Container.Resolve<IMessageDispatcher>().SendMessage(unit.Quid, Protocol.STREAM_TYPE.REQ_ITEM_PROCESS, ref equip, ref pos);
        Run("click UIViews/MainHudMenuView/Button_Character");
        Until(() => Text("UIViews/CharacterMenuView/Slots/HAIRBAND/Label") == "Hairband");
        Run("click UIViews/CharacterMenuView/Slots/HAIRBAND");
        Assert.Equal("Hairband", Text("UIViews/ItemInfoView/Label_Name"));
        Run("click UIViews/ItemInfoView/Button_Unequip");
        // Taking the item off empties the slot's label and closes the info popup.
        Until(() => Text("UIViews/CharacterMenuView/Slots/HAIRBAND/Label") == "");
        Assert.Null(Shown("UIViews/ItemInfoView"));

        // Logged in again, the book counts the items held at entry.
        EnterAgain("crafter", "Crafter Lv.2");
        Run("click UIViews/MainHudMenuView/Button_Material");
        Run("click UIViews/MainHUDMakingMenuView/Button_Book");
        // At entry the book counts the held hairband under Equipment. The crafted-away iron ore no
        // longer counts under Materials.
        Assert.Equal("Equipment 1 1/2", Text("UIViews/MainHUDMakingMenuView/Book/Categories/Category_0"));
        Assert.Equal("Materials 1 1/3", Text("UIViews/MainHUDMakingMenuView/Book/Categories/Category_3"));

        // Worn from the slot it was held in at entry, the hairband still counts once.
        unit = Program.Scene.Container.ResolveId<IUnit>("MAIN");
        // The same position struct still points at slot 0, where the hairband sat at entry.
        Program.Scene.Container.Resolve<IMessageDispatcher>().SendMessage(unit.Quid, Protocol.STREAM_TYPE.REQ_ITEM_PROCESS, ref equip, ref pos);
        Until(() => unit.InventoryStorage.GetItems(Protocol.INV_TYPE.IT_EQUIP).Count == 0);
        Run("click UIViews/MainHUDMakingMenuView/Book/Categories/Category_0");
        Run("click UIViews/MainHUDItemMenuScrollView/Table/ScrollView/Grid/Cell_1");
        // The help panel shows a count of 1 for the worn hairband, so wearing it neither drops it
        // from the book nor counts it twice.
        Assert.Equal(("Hairband", "1"), (Text("UIViews/MainHUDMakingMenuView/Help/Label_Name"), Text("UIViews/MainHUDMakingMenuView/Help/Label_Count")));
    }
}
