/*
 * Runs a gacha shop screen. It builds one entry per shop category that has both a single-pull and
 * a ten-pull item, works out their costs and red dots from enter counts, and answers button clicks
 * by showing a confirm popup or sending a buy request. The constructor finds the
 * MainGamePacketHandler, wires UI commands and starts watching for SHOP_BUY transactions. When a
 * SHOP_BUY transaction starts, short-lived subscriptions collect changed items into
 * Model.ResultItemInfos until the finished notification shows the result view.
 * Model.PopupItemIndex carries the item from the button to the popup's buy action, and
 * Model.LastItemIndex carries it to the result screen's summon-again button.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UniRx;
using UnityEngine;
using Zenject;

public class MainHUDShopGachaViewModelController : ContentsViewModelController<MainHUDShopGachaViewModel>
{
    private readonly DefShop.Gacha _defShopGacha;
    private readonly DefEnterCount _defEnterCount;
    private readonly DefItem.Consume _defItemConsume;
    private readonly DefItem.ItemBagElement _defItemItemBagElement;
    private readonly DefItem _defItem;
    private readonly DefPortrait _defPortrait;

    private readonly Model.EnterCountModel _enterCountModel;
    private readonly IUnitPlayerPrefsController _unitPlayerPrefsController;
    private readonly MainGamePacketHandler _mainGamePacketHandler;
    private readonly IUnit _unit;
    private readonly IMessageDispatcher _messageDispatcher;

    /// <summary>
    /// Holds only the subscriptions for the current SHOP_BUY transaction. They are kept apart from
    /// GetDisposable() so the finish handler can clear them without dropping the screen's
    /// long-lived subscriptions.
    /// </summary>
    private readonly CompositeDisposable _disposableShopBuy = new CompositeDisposable();

    public MainHUDShopGachaViewModelController(
        MainHUDShopGachaViewModel model,
        ContentsSelectModel contentsSelectModel,
        DefShop.Gacha defShopGacha,
        DefEnterCount defEnterCount,
        DefItem.Consume defItemConsume,
        DefItem.ItemBagElement defItemItemBagElement,
        DefItem defItem,
        DefPortrait defPortrait,
        Model.EnterCountModel enterCountModel,
        RedDotModel redDotModel,
        IUnitPlayerPrefsController unitPlayerPrefsController,
        [InjectOptional] List<IPacketHandler> handlers,
        [Inject(Id = "MAIN")]
        IUnit mainUnit,
        IMessageDispatcher messageDispatcher) : base(model, contentsSelectModel)
    {
        _defShopGacha = defShopGacha;
        _defEnterCount = defEnterCount;
        _defItemConsume = defItemConsume;
        _defItemItemBagElement = defItemItemBagElement;
        _defItem = defItem;
        _defPortrait = defPortrait;
        _enterCountModel = enterCountModel;
        _unitPlayerPrefsController = unitPlayerPrefsController;
        _unit = mainUnit;
        _messageDispatcher = messageDispatcher;
        // Takes the first handler in the list that is a MainGamePacketHandler. The field is
        // reassigned on each pass, so it ends null when none match, and the purchase-result wiring
        // below is then skipped.
        foreach (var handler in handlers)
        {
            _mainGamePacketHandler = handler as MainGamePacketHandler;
            if (_mainGamePacketHandler != null)
            {
                break;
            }
        }

        if (_mainGamePacketHandler != null)
        {
            // Result collection starts only for SHOP_BUY transactions that begin while the screen
            // is visible.
            _mainGamePacketHandler.WhenNotifyStart
                .Where(e=>e == UNIT_TRAN_TYPE.SHOP_BUY && Model.IsVisible)
                .Subscribe(_ => MainGamePacketHandlerWhenNotifyStart_ShopBuy())
                .AddTo(GetDisposable());
        }

        // Categories must exist before the red dot wiring below, because CombineLatest takes a
        // snapshot of their RedDot observables at this point.
        InitializeCategoryInfos();

        var redDotObservables = new List<IObservable<bool>>();
        Model.CategoryInfos.Each(e => { redDotObservables.Add(e.RedDot); });

        // The screen's red dot is true when any category's red dot is true. CombineLatest emits
        // only after every category observable has produced a value.
        Observable.CombineLatest(redDotObservables)
            .Subscribe(e => { Model.RedDot.Value = e.Any(k => k); })
            .AddTo(GetDisposable());

        // StartWith makes the red dot check run once right away with the current value, then again
        // on every later change.
        Model.RedDot.StartWith(Model.RedDot.Value)
            .Subscribe(_ =>
            {
                redDotModel.RequestCheck(Model.ContentsTypes[0]);
            })
            .AddTo(GetDisposable());

        // Costs are recomputed each time the screen becomes visible, since enter counts can change
        // while it is hidden.
        Model.Visible
            .Where(e=>e.Visible)
            .Subscribe(_ =>
            {
                RefreshCategoryInfos();
            })
            .AddTo(GetDisposable());

        // These three handlers receive a category index into Model.CategoryInfos.
        Model.OnClickButton1.Subscribe(OnClickButton1).AddTo(GetDisposable());
        Model.OnClickButton10.Subscribe(OnClickButton10).AddTo(GetDisposable());
        Model.OnClickButtonSummonList.Subscribe(OnClickButtonSummonList).AddTo(GetDisposable());

        // Close and Cancel both only close the popup; neither sends a buy request.
        Model.OnClickButtonPopupClose.Subscribe(_ => WhenClosePopup()).AddTo(GetDisposable());
        Model.OnClickButtonDontShowToday.Subscribe(_ => OnClickButtonDontShowToday()).AddTo(GetDisposable());
        Model.OnClickButtonPopupCancel.Subscribe(_ => WhenClosePopup()).AddTo(GetDisposable());
        Model.OnClickButtonPopupBuy.Subscribe(_ => OnClickButtonPopupBuy()).AddTo(GetDisposable());

        Model.OnClickButtonCloseGachaItemInfos.Subscribe(_ => OnClickButtonItemListClose()).AddTo(GetDisposable());

        Model.OnClickButtonResultBack.Subscribe(_ => OnClickButtonResultBack()).AddTo(GetDisposable());
        Model.OnClickButtonResultSummon.Subscribe(_ => OnClickButtonResultSummon()).AddTo(GetDisposable());
    }

    /// <summary>
    /// Also disposes transaction subscriptions that are still live if no finished notification has
    /// arrived.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        _disposableShopBuy.Dispose();
    }

    private void InitializeCategoryInfos()
    {
        // Categories are tried in a fixed order: cloth, rune disk, card. One is added only when
        // TryGetCategoryInfos finds both pull sizes, so a list index does not always map to the
        // same category. Each colour is an RGB byte value divided by 255, with alpha 0.3.
        if (TryGetCategoryInfos(
            SHOP_CATEGORY.PACKAGE_RANDOM_CLOTH,
            new Color(199 / 255.0f, 149 / 255.0f, 67 / 255.0f, 0.3f),
            "summon_pack_1",
            out var info))
        {
            Model.CategoryInfos.Add(info);
        }

        if (TryGetCategoryInfos(
            SHOP_CATEGORY.PACKAGE_RANDOM_RUNE_DISK,
            new Color(76 / 255.0f, 109 / 255.0f, 190 / 255.0f, 0.3f),
            "summon_pack_2",
            out info))
        {
            Model.CategoryInfos.Add(info);
        }

        if (TryGetCategoryInfos(
            SHOP_CATEGORY.PACKAGE_RANDOM_CARD,
            new Color(126 / 255.0f, 76 / 255.0f, 190 / 255.0f, 0.3f),
            "summon_pack_3",
            out info))
        {
            Model.CategoryInfos.Add(info);
        }

        Model.WhenRefreshCategoryInfos.Execute();
    }

    /// <summary>
    /// Looks for the first shop entries of the category with GoodsItemCount 1 and 10 and returns
    /// false if either is missing. Otherwise it fills display data, costs and a red dot fed by live
    /// enter counts.
    /// </summary>
    private bool TryGetCategoryInfos(SHOP_CATEGORY category, Color bgColor, string iconSprite,
        out MainHUDShopGachaViewModel.CCategoryInfos info)
    {
        info = new MainHUDShopGachaViewModel.CCategoryInfos();
        var data1 = _defShopGacha.Values
            .FirstOrDefault(data => data.Category == category && data.GoodsItemCount == 1);
        if (data1 == null)
        {
            return false;
        }

        var data10 = _defShopGacha.Values
            .FirstOrDefault(data => data.Category == category && data.GoodsItemCount == 10);
        if (data10 == null)
        {
            return false;
        }

        info.ShopCategory = category;
        info.NameKey = data1.NameID;
        info.IconAtlas = "UI/Atlas/common/ImmortalUIAtlas";
        info.IconSprite = iconSprite;
        info.BgColor = bgColor;
        info.MoneyType = data1.PayMoneyType;
        info.ItemIndex1 = data1.Index;
        info.ItemIndex10 = data10.Index;

        // A zero ActualPrice falls back to OriginalPrice. For example, ActualPrice 0 and
        // OriginalPrice 300 give a price of 300.
        var actualPrice = data1.ActualPrice == 0 ? data1.OriginalPrice : data1.ActualPrice;
        int max1EnterCount = 0;
        // With an enter-count entry, the pull is free while uses remain. For example, EnterCount 3
        // with 1 used leaves 2, so Cost1 is 0; with 3 used, 0 remain, so the full price applies.
        // With no entry, the price always applies and max1EnterCount stays 0.
        if (_defEnterCount.TryGetValue(data1.Index, out var enterData))
        {
            max1EnterCount = enterData.EnterCount;
            var restEnterCount = enterData.EnterCount - _enterCountModel.GetEnterCount(data1.Index);
            info.Cost1 = restEnterCount > 0 ? 0 : actualPrice;
        }
        else
        {
            info.Cost1 = actualPrice;
        }

        // Starts from the current count, then follows changes to this item's entry. It yields true
        // while free uses remain; with max 0 it stays false for any count of zero or more.
        var preDataRed = _enterCountModel.EnterCountDic.Merge3Observe(
                e => e == data1.Index)
            .Select(e => e.Value)
            .StartWith(_enterCountModel.GetEnterCount(data1.Index))
            .Select(e => max1EnterCount - e > 0);

        info.Explain1Key = data1.ExplainID;

        actualPrice = data10.ActualPrice == 0 ? data10.OriginalPrice : data10.ActualPrice;
        int max10EnterCount = 0;
        if (_defEnterCount.TryGetValue(data10.Index, out enterData))
        {
            max10EnterCount = enterData.EnterCount;
            var restEnterCount = enterData.EnterCount - _enterCountModel.GetEnterCount(data10.Index);
            info.Cost10 = restEnterCount > 0 ? 0 : actualPrice;
        }
        else
        {
            info.Cost10 = actualPrice;
        }

        var preData10Red = _enterCountModel.EnterCountDic.Merge3Observe(
                e => e == data10.Index)
            .Select(e => e.Value)
            .StartWith(_enterCountModel.GetEnterCount(data10.Index))
            .Select(e => max10EnterCount - e > 0);

        info.Explain10Key = data10.ExplainID;

        // The property is captured once so the subscription below keeps writing to this category's
        // red dot.
        var redDotObservable = info.RedDot;
        // The category shows a red dot when either its single or its ten pull still has free uses.
        Observable.CombineLatest(preDataRed, preData10Red)
            .Select(e => e.Any(k => k))
            .Subscribe(e =>
            {
                redDotObservable.Value = e;
            })
            .AddTo(GetDisposable());

        return true;
    }

    /// <summary>
    /// Recomputes Cost1 and Cost10 for every category using the stored item indices, with the same
    /// price and free-use rules as TryGetCategoryInfos. Red dots are left alone because their
    /// streams already follow enter-count changes. Categories whose items are no longer found are
    /// skipped unchanged.
    /// </summary>
    private void RefreshCategoryInfos()
    {
        foreach (var info in Model.CategoryInfos)
        {
            var index1 = info.ItemIndex1;
            var index10 = info.ItemIndex10;

            var data1 = _defShopGacha.Values.FirstOrDefault(e => e.Index == index1);
            if (data1 == null)
            {
                continue;
            }

            var data10 = _defShopGacha.Values.FirstOrDefault(e => e.Index == index10);
            if (data10 == null)
            {
                continue;
            }

            var actualPrice = data1.ActualPrice == 0 ? data1.OriginalPrice : data1.ActualPrice;
            if (_defEnterCount.TryGetValue(data1.Index, out var enterData))
            {
                var restEnterCount = enterData.EnterCount - _enterCountModel.GetEnterCount(data1.Index);
                info.Cost1 = restEnterCount > 0 ? 0 : actualPrice;
            }
            else
            {
                info.Cost1 = actualPrice;
            }

            info.Explain1Key = data1.ExplainID;

            actualPrice = data10.ActualPrice == 0 ? data10.OriginalPrice : data10.ActualPrice;
            if (_defEnterCount.TryGetValue(data10.Index, out enterData))
            {
                var restEnterCount = enterData.EnterCount - _enterCountModel.GetEnterCount(data10.Index);
                info.Cost10 = restEnterCount > 0 ? 0 : actualPrice;
            }
            else
            {
                info.Cost10 = actualPrice;
            }
        }

        Model.WhenRefreshCategoryInfos.Execute();
    }

    /// <summary>
    /// Ignores out-of-range indices. If the saved date is today, it buys at once and skips the
    /// popup. Otherwise it stores the single-pull item for OnClickButtonPopupBuy and shows the
    /// popup.
    /// </summary>
    private void OnClickButton1(int index)
    {
        if (index < 0 || index >= Model.CategoryInfos.Count)
        {
            return;
        }

        var categoryInfos = Model.CategoryInfos[index];

        var encrypted = _unitPlayerPrefsController.GetEncryptedString(
            UnitPlayerPrefsController.UnitPlayerPrefsType.IsHideConfirmBuyGachaShopItem, string.Empty);
        // A stored value that does not parse as a date falls through to the popup.
        if (DateTime.TryParse(encrypted, out var dateTime))
        {
            // Both dates are formatted to day precision, so only the calendar day is compared and
            // the time of day is ignored.
            var strNow = DateTime.Now.ToString("MM/dd/yyyy");
            var strDate = dateTime.ToString("MM/dd/yyyy");

            if (strNow == strDate)
            {
                SendMessage(categoryInfos.ItemIndex1);
                return;
            }
        }

        Model.PopupItemIndex = categoryInfos.ItemIndex1;
        Model.WhenShowPopup.Execute(index);
    }

    /// <summary>
    /// Same flow as OnClickButton1, but for the ten-pull item and the ten-pull popup command.
    /// </summary>
    private void OnClickButton10(int index)
    {
        if (index < 0 || index >= Model.CategoryInfos.Count)
        {
            return;
        }

        var categoryInfos = Model.CategoryInfos[index];

        var encrypted = _unitPlayerPrefsController.GetEncryptedString(UnitPlayerPrefsController.UnitPlayerPrefsType.IsHideConfirmBuyGachaShopItem, string.Empty);
        if (DateTime.TryParse(encrypted, out var dateTime))
        {
            var strNow = DateTime.Now.ToString("MM/dd/yyyy");
            var strDate = dateTime.ToString("MM/dd/yyyy");

            if (strNow == strDate)
            {
                SendMessage(categoryInfos.ItemIndex10);
                return;
            }
        }

        Model.PopupItemIndex = categoryInfos.ItemIndex10;
        Model.WhenShowPopup10.Execute(index);
    }

    private void OnClickButtonPopupBuy()
    {
        // PopupItemIndex was set by whichever button opened the popup, so the same item is bought.
        SendMessage(Model.PopupItemIndex);
        WhenClosePopup();
    }

    /// <summary>
    /// Records the item as LastItemIndex for the summon-again button, then sends a BUY shop-process
    /// request for one unit of it. The dictionary maps item index to quantity. Both arguments are
    /// passed by ref, which is why they are locals.
    /// </summary>
    private void SendMessage(int itemIndex)
    {
        Model.LastItemIndex = itemIndex;
        var dic = new Dictionary<int, int> { { itemIndex, 1 } };
        var shopProcessType = SHOP_PROCESS_TYPE.BUY;
        _messageDispatcher.SendMessage(_unit.Quid, STREAM_TYPE.REQ_SHOP_PROCESS, ref shopProcessType, ref dic, false);
    }

    private void WhenClosePopup()
    {
        Model.WhenClosePopup.Execute();
    }

    /// <summary>
    /// Builds the preview list for a category. It takes the category's first shop entry of either
    /// pull size, looks up its goods item's consume data, and expands the package into an item bag
    /// for the unit's class. Any lookup failure leaves the previous list untouched. Items without
    /// item or portrait data are left out, and the view is told to refresh at the end.
    /// </summary>
    private void OnClickButtonSummonList(int index)
    {
        if (index < 0 || index >= Model.CategoryInfos.Count)
        {
            return;
        }

        var resultInfos = Model.CategoryInfos[index];
        var data = _defShopGacha.Values.FirstOrDefault(e => e.Category == resultInfos.ShopCategory);
        if (data == null)
        {
            return;
        }

        if (!_defItemConsume.TryGetValue(data.GoodsItemNo, out var dataConsume))
        {
            return;
        }

        if (!_defItemItemBagElement.TryMakeItemBag(_unit.ClassNo, dataConsume.Package_Item_Id, _defItem,
                out var itemBag))
        {
            return;
        }

        // The list is cleared only after every lookup above succeeds.
        Model.GachaItemInfos.Clear();
        foreach (var item in itemBag)
        {
            var customData = item.Value;
            if (!_defItem.TryGetValue(customData.Id, out var itemData))
            {
                continue;
            }

            if (!_defPortrait.TryGetValue(itemData.Portrait, out var portraitData))
            {
                continue;
            }

            var gachaItemInfos = new MainHUDShopGachaViewModel.CGachaItemInfos();
            gachaItemInfos.ItemNo = customData.Id;
            gachaItemInfos.Atals = portraitData.Atals;
            gachaItemInfos.SpriteName = portraitData.Sprite;
            gachaItemInfos.Grade = itemData.Grade;

            Model.GachaItemInfos.Add(gachaItemInfos);
        }

        Model.WhenRefreshGachaItemInfos.Execute();
    }

    /// <summary>
    /// Toggles the option and stores today's date when it is on, or an empty string when it is off.
    /// The buy buttons read this value to decide whether to skip the confirm popup.
    /// </summary>
    private void OnClickButtonDontShowToday()
    {
        Model.DontShowToday.Value = !Model.DontShowToday.Value;

        var strDate = string.Empty;
        if (Model.DontShowToday.Value)
        {
            strDate = DateTime.Now.ToString("MM/dd/yyyy");
        }

        _unitPlayerPrefsController.SetEncryptedString(UnitPlayerPrefsController.UnitPlayerPrefsType.IsHideConfirmBuyGachaShopItem, strDate);
    }

    private void OnClickButtonItemListClose()
    {
        Model.WhenCloseGachaItemInfos.Execute();
    }

    /// <summary>
    /// Each SHOP_BUY start adds a fresh pair of subscriptions, which
    /// MainGamePacketHandlerWhenNotifyFinished removes again when the transaction ends.
    /// </summary>
    private void MainGamePacketHandlerWhenNotifyStart_ShopBuy()
    {
        _mainGamePacketHandler.WhenNotifyItemEtc
            .Subscribe(MainGamePacketHandlerWhenNotifyShopBuy)
            .AddTo(_disposableShopBuy);
        _mainGamePacketHandler.WhenNotifyFinished
            .Where(e=>e == UNIT_TRAN_TYPE.SHOP_BUY)
            .Subscribe(_ => MainGamePacketHandlerWhenNotifyFinished())
            .AddTo(_disposableShopBuy);
    }

    /// <summary>
    /// Turns each item change in the transaction into one result entry. Changes are ignored while
    /// the screen is hidden or when item or portrait data is missing.
    /// </summary>
    private void MainGamePacketHandlerWhenNotifyShopBuy(Changed_ItemInfo_ETC_ info)
    {
        if (!Model.IsVisible)
        {
            return;
        }

        if (!_defItem.TryGetValue(info._kItemNo, out var itemData))
        {
            return;
        }

        if (!_defPortrait.TryGetValue(itemData.Portrait, out var portraitData))
        {
            return;
        }

        MainHUDShopGachaViewModel.CResultItemInfos resultItemInfos = new MainHUDShopGachaViewModel.CResultItemInfos();
        resultItemInfos.ItemNo = info._kItemNo;
        resultItemInfos.Atals = portraitData.Atals;
        resultItemInfos.SpriteName = portraitData.Sprite;
        resultItemInfos.Name = _defItem.GetName(info._kItemNo);
        resultItemInfos.Grade = itemData.Grade;
        // The amount gained is the new count minus the previous count. For example, 5 before and 7
        // after gives 2.
        resultItemInfos.Count = info._kItemCount_New - info._kItemCount_Prev;

        Model.ResultItemInfos.Add(resultItemInfos);
    }

    private void MainGamePacketHandlerWhenNotifyFinished()
    {
        // Stops collecting first, so item notifications that arrive after this are not added to
        // the result.
        _disposableShopBuy.Clear();
        // Results from a transaction that ends while the screen is hidden are discarded rather
        // than shown later.
        if (!Model.IsVisible)
        {
            Model.ResultItemInfos.Clear();
            return;
        }

        if (Model.ResultItemInfos.Count == 0)
        {
            return;
        }

        // Costs are refreshed before the result is shown, because the purchase may have used up a
        // free pull.
        RefreshCategoryInfos();
        Model.WhenShowResult.Execute();
        Model.VisibleResult.Value = true;
        // The list is cleared right after the show command, so anything reading ResultItemInfos
        // must do so in response to that command.
        Model.ResultItemInfos.Clear();
    }

    private void OnClickButtonResultBack()
    {
        Model.WhenCloseResult.Execute();
        Model.VisibleResult.Value = false;
    }

    /// <summary>
    /// Repeats the last purchase by finding the category that owns LastItemIndex and running the
    /// matching button handler. The don't-show-today check and the popup therefore apply again.
    /// </summary>
    private void OnClickButtonResultSummon()
    {
        var info = Model.CategoryInfos
            .FirstOrDefault(e=>e.ItemIndex1 == Model.LastItemIndex || e.ItemIndex10 == Model.LastItemIndex);
        if (info == null)
        {
            return;
        }

        var index = Model.CategoryInfos.IndexOf(info);

        if (info.ItemIndex1 == Model.LastItemIndex)
        {
            OnClickButton1(index);
        }
        else if (info.ItemIndex10 == Model.LastItemIndex)
        {
            OnClickButton10(index);
        }
    }
}
