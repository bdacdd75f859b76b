/*
 * Holds the diamond purchase popup's displayed data, its free flag, and its buy and cancel clicks.
 * The two one-argument Show overloads only push requests to a listening controller, which answers
 * with Show(info, available). That call resets the click commands, marks the Info free when
 * available, publishes it and makes the popup visible.
 */
using System;
using Protocol;
using Model;
using UniRx;

public class DiaBuyPopupBoxViewModel : ViewModel, IDisposable
{
	public class Info
	{
		public string Title { get; private set; }
		public string GoodsAtlasPath { get; private set; }
		public string GoodsSpriteName { get; private set; }
		public MONEY_TYPE MoneyType { get; private set; }
		public long MoneyTypeCount { get; private set; }

		public string CostType { get; private set; }
		public int CostCount { get; private set; }

		public int Index { get; private set; }

		public Info(DefShop.BaseData data, DefPortrait defPortrait)
		{
			Index = data.Index;
			Title = Localization.Get(data.NameID);

			DefPortrait.Data g;
			// With no portrait entry, the atlas path and sprite name stay null.
			if (defPortrait.TryGetValue(data.Portrait, out g))
			{
				GoodsAtlasPath = g.Atals;
				GoodsSpriteName = g.Sprite;
			}

			MoneyType = data.ExchangeMoneyType;
			MoneyTypeCount = data.ExchangeMoneyValue;

            CostType = "USD";
            // A zero actual price falls back to the original price: ActualPrice 0 with
            // OriginalPrice 5 gives 5.
            CostCount = data.ActualPrice == 0 ? data.OriginalPrice : data.ActualPrice;
        }

		public Info(MainHUDShopNormalViewModel.CShopItemInfos info)
		{
			Index = info.ShopElementIndex;
			Title = info.Name;
			GoodsAtlasPath = info.Atlas;
			GoodsSpriteName = info.Sprite;
			MoneyType = info.ExchangeMoneyType;
			MoneyTypeCount = info.Count;

			//일단 USD로 고정
			CostType = "USD";
			CostCount = info.MoneyAmount;
		}

		public void SetFree()
		{
			CostCount = 0;
		}
	}

	readonly ReactiveCommand<Tuple<MONEY_TYPE, int>> _needMoney = new ReactiveCommand<Tuple<MONEY_TYPE, int>>();
	readonly ReactiveCommand<MainHUDShopNormalViewModel.CShopItemInfos> _cShopItemInfo = new ReactiveCommand<MainHUDShopNormalViewModel.CShopItemInfos>();


	readonly ReactiveProperty<Info> _shopPopupBoxInfo = new ReactiveProperty<Info>();
	public IReactiveProperty<Info> ShopPopupBoxInfoRx { get { return _shopPopupBoxInfo; } }

	readonly ReactiveProperty<bool> _available = new ReactiveProperty<bool>();
	public IReactiveProperty<bool> Available { get { return _available; } }

	ReactiveCommand _onClickBuy = new ReactiveCommand();
	ReactiveCommand _onClickCancel = new ReactiveCommand();

	public DiaBuyPopupBoxViewModel() { }

	public IObservable<Tuple<MONEY_TYPE, int>> OnShowNeedMoney() { return _needMoney; }
	public IObservable<MainHUDShopNormalViewModel.CShopItemInfos> OnShowCShopItemInfo() { return _cShopItemInfo; }


	/// <summary>
	/// Each call builds a stream on the command in place at that moment, and it emits the shown
	/// Info's Index for the first click only, so call it after Show has replaced the command.
	/// </summary>
	public IObservable<int> WhenBuy() { return _onClickBuy.Select((_) => _shopPopupBoxInfo.Value.Index).Take(1).Publish().RefCount(); }
	public IObservable<Unit> WhenCancel() { return _onClickCancel.Take(1).Publish().RefCount(); }

	public void OnClickBuy() { _onClickBuy.Execute(); }
	public void OnClickCancel() { _onClickCancel.Execute(); }

	public void Show(Info info, bool available)
	{
		_available.Value = available;

		// Replacing both commands here means streams taken before this show no longer see clicks,
		// which is why the controller subscribes only once visibility turns on.
		_onClickBuy.Dispose();
		_onClickBuy = null;
		_onClickBuy = new ReactiveCommand();

		_onClickCancel.Dispose();
		_onClickCancel = null;
		_onClickCancel = new ReactiveCommand();

        //무료 버전으로 띄운다
        if (available)
        {
            // Mutates the passed Info, so a free popup shows a cost of 0.
            info.SetFree();
        }


		_shopPopupBoxInfo.Value = info;
		SetVisible(true);
	}

	public void Show(Protocol.MONEY_TYPE moneyType, int moneyCount)
	{
		_needMoney.Execute(Tuple.Create(moneyType, moneyCount));
	}

	public void Show(MainHUDShopNormalViewModel.CShopItemInfos info)
	{
		_cShopItemInfo.Execute(info);
	}

	protected override void OnFrameLoaded() { }
	protected override void OnFrameUnloaded() { }

	public void Dispose() { }
}
