/*
 * Binds the summon shop frame to its view model. On frame load it finds the popup, item list and
 * result panels and wires their buttons and each pack row's buttons to the model's commands. It
 * also subscribes to the model's notices, which redraw a panel or switch it on or off, with every
 * subscription tied to Frame. The popup and item list start hidden, while the result panel follows
 * VisibleResult. Rows are looked up by a name built from their index, so the frame needs a
 * Categories/Category_N child for each entry of CategoryInfos.
 */
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// The summon shop: a row per summon pack with its 1 and 10 pull prices and buttons, the confirm
/// popup, the pack's item list and the summon result.
/// </summary>
public class SummonShopMenuView : UxView<MainHUDShopGachaViewModel>
{
    DefItem _defItem;
    Transform _popup;
    Transform _itemList;
    Transform _result;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        // Resolves the item table that ShowItemList uses to name the pack's items.
        Resolve(ref _defItem);
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        _popup = FrameTransform.Find("Popup");
        _itemList = FrameTransform.Find("ItemList");
        _result = FrameTransform.Find("Result");
        _popup.LinkClick("Button_Buy", () => Model.OnClickButtonPopupBuy.Execute());
        _popup.LinkClick("Button_Cancel", () => Model.OnClickButtonPopupCancel.Execute());
        _popup.LinkClick("Button_DontShowToday", () => Model.OnClickButtonDontShowToday.Execute());
        _itemList.LinkClick("Button_Close", () => Model.OnClickButtonCloseGachaItemInfos.Execute());
        _result.LinkClick("Button_Back", () => Model.OnClickButtonResultBack.Execute());
        _result.LinkClick("Button_Summon", () => Model.OnClickButtonResultSummon.Execute());

        Model.WhenRefreshCategoryInfos.Subscribe(_ => ShowCategories()).AddTo(Frame);
        // The notice carries the pack index; the one-pull and ten-pull popups differ only in which
        // cost they show.
        Model.WhenShowPopup.Subscribe(i => ShowPopup(i, Model.CategoryInfos[i].Cost1)).AddTo(Frame);
        Model.WhenShowPopup10.Subscribe(i => ShowPopup(i, Model.CategoryInfos[i].Cost10)).AddTo(Frame);
        Model.WhenClosePopup.Subscribe(_ => _popup.gameObject.SetActive(false)).AddTo(Frame);
        // The check mark text follows DontShowToday, including its current value at subscription:
        // "[x]" when set, "[ ]" when not.
        Model.DontShowToday.Subscribe(e => _popup.SetLabel("Button_DontShowToday/Label", e ? "[x]" : "[ ]")).AddTo(Frame);
        Model.WhenRefreshGachaItemInfos.Subscribe(_ => ShowItemList()).AddTo(Frame);
        Model.WhenCloseGachaItemInfos.Subscribe(_ => _itemList.gameObject.SetActive(false)).AddTo(Frame);
        Model.WhenShowResult.Subscribe(_ => ShowResult()).AddTo(Frame);
        Model.VisibleResult.Subscribe(e => _result.gameObject.SetActive(e)).AddTo(Frame);

        // The packs are fixed when the controller is made: a row of buttons each.
        for (var i = 0; i < Model.CategoryInfos.Count; i++)
        {
            var row = FrameTransform.Find("Categories/Category_" + i);
            // Copied on each pass so each click sends its own row's index rather than the loop
            // variable's final value.
            var index = i;
            row.LinkClick("Button_1", () => Model.OnClickButton1.Execute(index));
            row.LinkClick("Button_10", () => Model.OnClickButton10.Execute(index));
            row.LinkClick("Button_List", () => Model.OnClickButtonSummonList.Execute(index));
        }
        _popup.gameObject.SetActive(false);
        _itemList.gameObject.SetActive(false);
        ShowCategories();
    }

    void ShowCategories()
    {
        for (var i = 0; i < Model.CategoryInfos.Count; i++)
        {
            var info = Model.CategoryInfos[i];
            var row = FrameTransform.Find("Categories/Category_" + i);
            row.SetLabel("Label_Name", Localization.Get(info.NameKey));
            // The label reads the cost, a space, then MoneyType; a cost of 300 gives "300 "
            // followed by the money type.
            row.SetLabel("Button_1/Label", info.Cost1 + " " + info.MoneyType);
            row.SetLabel("Button_10/Label", info.Cost10 + " " + info.MoneyType);
        }
    }

    void ShowPopup(int index, int cost)
    {
        var info = Model.CategoryInfos[index];
        _popup.gameObject.SetActive(true);
        _popup.SetLabel("Label_Title", Localization.Get(info.NameKey));
        _popup.SetLabel("Label_Cost", cost + " " + info.MoneyType);
    }

    void ShowItemList()
    {
        // Rows are named Item_0, Item_1 and so on in list order; any other child of Items is
        // hidden.
        _itemList.Find("Items").ShowRows(Model.GachaItemInfos.Select((e, i) => Row(i, _defItem.GetName(e.ItemNo))));
        _itemList.gameObject.SetActive(true);
    }

    // The result list is read while the notice is shown: the controller clears it right after.
    void ShowResult()
    {
        _result.Find("Items").ShowRows(Model.ResultItemInfos.Select((e, i) => Row(i, e.Name + " x" + e.Count)));
    }

    static KeyValuePair<string, string> Row(int index, string text) => new KeyValuePair<string, string>("Item_" + index, text);
}
