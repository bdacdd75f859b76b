/*
 * Turns show requests from the diamond purchase popup's view model into a filled-in popup, and
 * sends a shop buy request through the message dispatcher when the player confirms. A money
 * shortfall or a directly picked shop item each yields an Info plus a free-purchase flag for
 * Model.Show. Each time the popup becomes visible, one buy or cancel click is listened for, and
 * hiding clears those listeners.
 */
using System.Collections.Generic;
using System.Linq;
using Model;
using Protocol;
using UniRx;
using Zenject;

public class DiaBuyPopupBoxController : ViewController<DiaBuyPopupBoxViewModel>
{
	/// <summary>
	/// Lives for the controller's whole life, while _disposable below holds only the per-show click
	/// listeners and is cleared on each hide.
	/// </summary>
	readonly CompositeDisposable _ctorDisposable = new CompositeDisposable();
	readonly CompositeDisposable _disposable = new CompositeDisposable();
	readonly IUnit _mainUnit;
	readonly IMessageDispatcher _messageDispatcher;

	public DiaBuyPopupBoxController(DiaBuyPopupBoxViewModel model, [Inject(Id = "MAIN")] IUnit mainUnit, IMessageDispatcher messageDispatcher,
		DefShop.Exchange exchangeShop, DefEnterCount defEnterCount, EnterCountModel enterCountModel, DefPortrait defPortrait) : base(model)
	{
		_mainUnit = mainUnit;
		_messageDispatcher = messageDispatcher;

		Model.Visible.Subscribe(v =>
		{
			if (v.Visible)
				OnShow();
			else
				OnHide();
		}).AddTo(_ctorDisposable);

		// 다이아 구매창이 필요로해서 나타날 때
		Model.OnShowNeedMoney().Where(t=>t.Item1!=MONEY_TYPE.NONE)
			.Select(t =>
			{
				// Picks the cheapest diamond-cash exchange entry that still covers the shortfall:
				// needing 150 with entries of 100, 200 and 500 gives 200.
				return exchangeShop.Values
					.Where(shop => shop.ExchangeMoneyType == MONEY_TYPE.DIA_CASH)
					.Where(shop => shop.ExchangeMoneyValue >= t.Item2)
					.MinBy(shop => shop.ExchangeMoneyValue);
			})
			.Where(shopData => shopData != null)
			.Select(shopData =>
			{
				return new
				{
					Info = new DiaBuyPopupBoxViewModel.Info(shopData, defPortrait),
					FreeBuy = IsFreeBuy(defEnterCount, enterCountModel, shopData.Index),
				};
			})
			.Subscribe(e=>Model.Show(e.Info, e.FreeBuy))
			.AddTo(_ctorDisposable);

		Model.OnShowCShopItemInfo()
		.Select(info => new
		{
			Info = new DiaBuyPopupBoxViewModel.Info(info),
			FreeBuy = IsFreeBuy(defEnterCount, enterCountModel, info.ShopElementIndex),
		})
		.Subscribe(e=>Model.Show(e.Info, e.FreeBuy))
		.AddTo(_ctorDisposable);
	}

	private bool IsFreeBuy(DefEnterCount defEnterCount, EnterCountModel enterCountModel, int idx)
	{			
		DefEnterCount.Data data;
		if(defEnterCount.TryGetValue(idx, out data))
		{
			// Free while the defined count exceeds the used count: a limit of 3 with 2 used leaves
			// 1, so it is free. Indexes with no definition are never free.
			return data.EnterCount - enterCountModel.GetEnterCount(idx) > 0;
		}

		return false;
	}

	private void OnShow()
	{
		Model.WhenBuy().Subscribe(idx =>
		{
			ClickDiaBuy(idx);
			Model.SetVisible(false);
		})
			.AddTo(_disposable);

		Model.WhenCancel()
			.Subscribe(_ =>
			{
				Model.SetVisible(false);
			})
			.AddTo(_disposable);
	}

	private void ClickDiaBuy(int idx)
	{
		var param = new Dictionary<int, int>()
		{
			{idx, 1},
		};

		var msg = SHOP_PROCESS_TYPE.BUY;
		_messageDispatcher.SendMessage(_mainUnit.Quid, STREAM_TYPE.REQ_SHOP_PROCESS, ref msg, ref param);
	}

	private void OnHide()
	{
		_disposable.Clear();
	}

	protected override void OnFrameLoaded() { }
	protected override void OnFrameUnloaded() { }

	public override void Dispose()
	{
		base.Dispose();
		_disposable.Dispose();
		_ctorDisposable.Dispose();
	}
}
