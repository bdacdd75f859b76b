/*
 * Holds the matter purchase popup's Info and its buy and cancel clicks. Show(buyInfo) works out
 * how many items a recipe is missing and builds an Info priced from the shop entry. It then resets
 * the click commands, publishes the Info and makes the popup visible.
 */
using System;
using UniRx;


public class MatterBuyPopupMessageBoxViewModel : ViewModel, IDisposable
{
    public class Info
    {
        public int Index { get; private set; }
        public string Title { get; private set; }
        public string Context { get; private set; }
        public Protocol.MONEY_TYPE MoneyType { get; private set; }
        public int MoneyCount { get; private set; }
        public int Price { get; private set; }
        public int BuyCount { get; private set; }

        public Info(int idx, string title, string context, Protocol.MONEY_TYPE moneyType, int price, int buyCount)
        {
            Index = idx;
            Title = title;
            Context = context;
            MoneyType = moneyType;
            Price = price;
            BuyCount = buyCount;

            // Total cost of the purchase: a price of 30 for 4 items gives 120.
            MoneyCount = price * buyCount;
        }
    }

    private readonly ReactiveProperty<Info> _info = new ReactiveProperty<Info>();
    public ReactiveProperty<Info> InfoRx { get { return _info; } }

    private ReactiveCommand _onClickBuy = new ReactiveCommand();
    private ReactiveCommand _onClickCancel = new ReactiveCommand();

    public MatterBuyPopupMessageBoxViewModel() { }

    public void OnClickBuy()
    {
        _onClickBuy.Execute();
    }

    public void OnClickCancel()
    {
        _onClickCancel.Execute();
    }

    public IObservable<MatterBuyPopupMessageBoxViewModel.Info> WhenBuy()
    {
        // Emits the Info current at click time, for the first click only; the stream is bound to
        // the command in place when this is called, so call it after Show.
        return _onClickBuy.Select(_ => _info.Value)
                          .Take(1)
                          .Publish()
                          .RefCount();
    }

    public IObservable<Unit> WhenCancel()
    {
        return _onClickCancel.Take(1)
                             .Publish()
                             .RefCount();
    }

    private void Show(Info info)
    {
        // Fresh commands for each show keep streams taken for an earlier popup from seeing this
        // one's clicks.
        _onClickBuy.Dispose();
        _onClickBuy = null;
        _onClickBuy = new ReactiveCommand();

        _onClickCancel.Dispose();
        _onClickCancel = null;
        _onClickCancel = new ReactiveCommand();

        _info.Value = info;
        SetVisible(true);
    }

    public void Show(Recipe.BuyInfo buyInfo)
    {
        Show(GetInfo(buyInfo.RecipeItem, buyInfo.ShopData));
    }

    private Info GetInfo(RecipeItem recipeItem, DefShop.BaseData normalShopData)
    {
        // Buys only the shortfall: needing 5 and holding 2 gives 3.
        var buyCount = recipeItem.ReqCount - recipeItem.ItemCount;
        return new Info(
            normalShopData.Index,
            Localization.Get("NOTICE_TITLE", true),
            string.Format(Localization.Get("Popup_BuyContext"), Localization.Get(recipeItem.NameId)),
            normalShopData.PayMoneyType,
            normalShopData.GetFinalPrice(),
            buyCount);
    }

	protected override void OnFrameLoaded() { }
	protected override void OnFrameUnloaded() { }

    public void Dispose() { }
}
