/*
 * Holds the reactive state behind an item info popup: which item is shown, which table its index
 * refers to, which sections to draw, and the commands each button raises. The reward-type
 * ShowItemInfo overload resets the fields, picks a table type and a section list, and then calls
 * the index overload. The index overload clears the per-show subscriptions, sets visibility,
 * stores the index and sections, and fires ShowInfo so subscribers can rebuild the view.
 * HideItemInfo clears the same subscriptions, resets most fields, hides the view and then raises
 * WhenHideItemInfo. Set ItemRefTable before calling the index overload, because that overload
 * never touches it.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.Assertions;
using Zenject;

// 함수 이름 및 Observable 이름 규칙
// Hoge ~ 가 OK 시 이벤트가 필요할 때
//   Button 부터 이벤트처리 필요시
// -> OnClickButtonHoge = Inspector 용
// -> ButtonHoge = Code 용
//
//   그 이하부터 이벤트처리 필요시
// -> OnClickHoge = Inspector 용
// -> Hoge = Code 용
public class ItemInfoViewModel : ViewModel
{
    /// <summary>
    /// Exposed through BoardTargetTransform and never written here; ResetData leaves it alone.
    /// </summary>
    private readonly ReactiveProperty<Transform> _boardTargetTransform = new ReactiveProperty<Transform>();
    /// <summary>
    /// Zero means no item. The index overload hides the view instead of storing a zero.
    /// </summary>
    private readonly ReactiveProperty<int> _itemIndex = new ReactiveProperty<int>();
    /// <summary>
    /// ResetData does not clear this. The controller reads it to open the board for the compared
    /// item.
    /// </summary>
    private readonly ReactiveProperty<int> _compareItemIndex = new ReactiveProperty<int>();
    /// <summary>
    /// Fired as the last step of the index overload, after ItemIndex and ShowTypes are set.
    /// </summary>
    private readonly ReactiveCommand _showInfo = new ReactiveCommand();
    private readonly ReactiveCommand _onChangeHeight = new ReactiveCommand();
    private readonly ReactiveCommand _onClickButtonClose = new ReactiveCommand();
    private readonly ReactiveCommand _onClickButtonBoard = new ReactiveCommand();
    private readonly ReactiveCommand _onClickButtonBoardCompare = new ReactiveCommand();
    /// <summary>
    /// Raised at the end of HideItemInfo, once the data is reset and the view is hidden.
    /// </summary>
    private readonly ReactiveCommand _whenHideItemInfo = new ReactiveCommand();

    // 정보보기 연속 사용시 초기화 시킬 클래스, 인스턴스가 바뀔때  Dispose 처리해서 초기화 해줘여한다
    private readonly CompositeDisposable _disposable = new CompositeDisposable();

    public ReactiveProperty<Transform> BoardTargetTransform
    {
        get { return _boardTargetTransform; }
    }

    public ItemInfoViewModel()
    {
    }

    /// <summary>
    /// Stores the clicked widget and then shows the item. The index overload does not reset data,
    /// so the widget stays set until ResetData runs.
    /// </summary>
    public void ShowItemInfo(UIWidget clickObject, int itemIndex, params ItemInfoView.Type[] types)
    {
        WidgetClickObject = clickObject;
        ShowItemInfo(itemIndex, types);
    }
  
    /// <summary>
    /// Shows an item by index using whatever ItemRefTable currently holds. An index of 0 hides the
    /// view and returns before ItemIndex or ShowTypes change, so those keep their previous values.
    /// </summary>
    public void ShowItemInfo(int itemIndex, params ItemInfoView.Type[] types)
    {
        // CompositeDisposable.Clear disposes the handlers added for the previous show but keeps
        // the container usable, so repeated shows do not stack subscriptions.
        _disposable.Clear();

        if (itemIndex == 0)
        {
            SetVisible(false);
            return;
        }

        SetVisible(true);

        _itemIndex.Value = itemIndex;
        ShowTypes = types;

        // Executed after the new index and sections are stored, so handlers read current values.
        ShowInfo.Execute();
    }

    /// <summary>
    /// Resets all display data first, then maps the reward type to a table. Currency-like types use
    /// the reward type's own numeric value as the index into DefItemCurrencyExplain and ignore
    /// rewardId. The other known types use rewardId. For example, ITEM with rewardId 5 sets DefItem
    /// and calls ShowItemInfo(5, portrait, main property, explain).
    /// </summary>
    public void ShowItemInfo(Protocol.REWARD_TYPE rewardType, int rewardId)
    {
        ResetData();
        
        // These are the default sections. Only ITEM and RIDE replace them with a list that adds
        // CommonMainProperty.
        var viewType = new[] { ItemInfoView.Type.ItemPortrait, ItemInfoView.Type.Explain };

        switch (rewardType)
        {
            case Protocol.REWARD_TYPE.GOLD:
            case Protocol.REWARD_TYPE.DIA_CASH:
            case Protocol.REWARD_TYPE.DIA_EVENT:
            case Protocol.REWARD_TYPE.SOUL_POINT:
            case Protocol.REWARD_TYPE.ORBITER_POINT:
            case Protocol.REWARD_TYPE.PET_POINT:
            case Protocol.REWARD_TYPE.STAR_POINT:
            case Protocol.REWARD_TYPE.PVP_POINT:
            case Protocol.REWARD_TYPE.CARD_POINT:
            case Protocol.REWARD_TYPE.SANCTUM_POINT:
            case Protocol.REWARD_TYPE.GUILD_POINT:
            case Protocol.REWARD_TYPE.EVENT_POINT:
            case Protocol.REWARD_TYPE.HONOR_POINT:
            case Protocol.REWARD_TYPE.EXP:
            case Protocol.REWARD_TYPE.EXP_RATE:
                ItemRefTable.Value = typeof(DefItemCurrencyExplain);
                // The enum value cast to int is the row index, so rewardId plays no part for these
                // types.
                ShowItemInfo((int)rewardType, viewType);
                return;

            case Protocol.REWARD_TYPE.RUNE:
                ItemRefTable.Value = typeof(DefRuneTable);
                break;

            case Protocol.REWARD_TYPE.ORBITER:
                ItemRefTable.Value = typeof(DefContents);
                break;

            case Protocol.REWARD_TYPE.RUNE_DISK:
                ItemRefTable.Value = typeof(DefSkillTable);
                break;

            case Protocol.REWARD_TYPE.SOUL_WEAPON_INDEX:
                ItemRefTable.Value = typeof(DefItem.SoulWeapon);
                break;

            case Protocol.REWARD_TYPE.ITEM:
            case Protocol.REWARD_TYPE.RIDE:
                ItemRefTable.Value = typeof(DefItem);
                viewType = new[] { ItemInfoView.Type.ItemPortrait, ItemInfoView.Type.CommonMainProperty, ItemInfoView.Type.Explain };
                break;

            // An unknown reward type returns after ResetData. No ShowInfo fires and visibility
            // stays as it was.
            default:
                return;
        }

        // A rewardId of 0 hides the view through the index overload.
        ShowItemInfo(rewardId, viewType);
    }

    /// <summary>
    /// The order matters: subscriptions are dropped, data is reset and the view is hidden before
    /// WhenHideItemInfo fires, so its subscribers see the cleared state.
    /// </summary>
    public void HideItemInfo()
    {
        _disposable.Clear();
        ResetData();
        SetVisible(false);

        WhenHideItemInfo.Execute();
    }


    protected override void OnFrameLoaded()
    {
    }

    protected override void OnFrameUnloaded()
    {
    }

    /// <summary>
    /// Restores defaults: index 0, table DefItem, count 1, empty strings and empty label maps.
    /// CompareItemIndex, ItemCount, BoardTargetTransform, ShowTypes and the per-show subscriptions
    /// are left alone. A UniRx ReactiveProperty skips notification when the value is unchanged, so
    /// subscribers only hear about fields that actually differed.
    /// </summary>
    public void ResetData()
    {
        ItemIndex.Value = 0;
        RefUnit = null;
        ItemRefTable.Value = typeof(DefItem);

        ItemInvenSlotIndex.Value = 0;
        ItemInvenType.Value = Protocol.INV_TYPE.CLASS_0;
        ItemWearPos.Value = Protocol.WEAR_POS.WEAPON;

        ExteriorType = Protocol.EXTERIOR_TYPE.NONE;

        CountControlValue.Value = 1;

        TextInfoTitle.Value = string.Empty;
        TextInfoValue.Value = string.Empty;

        ButtonBuyValue.Value = string.Empty;
        ButtonBuyMoneyType.Value = Protocol.MONEY_TYPE.DIA;
        ButtonBuyMoneyItem.Value = 0;

        ButtonDonateValue.Value = string.Empty;

        TextInfoNoTitleValue.Value = string.Empty;

        SelectCustumeColorEquipItemIndex.Value = 0;
        SelectCustumeColorEquipItemColor.Value = 0;
        SelectCustumeColorSelectIndex.Value = 0;

        // Clearing a ReactiveDictionary raises a reset notification to its observers.
        PairLabelInfos.Clear();
        PairLabelInfos2.Clear();

        // Because this is nulled here, the reward-type overload never keeps a clicked widget.
        WidgetClickObject = null;
    }

    public ReactiveProperty<int> ItemIndex { get { return _itemIndex; } }
    public ReactiveProperty<int> CompareItemIndex { get { return _compareItemIndex; } }

    public ReactiveCommand ShowInfo { get { return _showInfo; } }
    /// <summary>
    /// Written only by the index overload. It is the params array as passed, which can be empty.
    /// </summary>
    public ItemInfoView.Type[] ShowTypes { get; private set; }

    /// <summary>
    /// Set from outside; ResetData nulls it.
    /// </summary>
    public IUnit RefUnit { get; set; }
    public ReactiveCommand OnChangeHeight { get { return _onChangeHeight; } }

    public ReactiveCommand OnClickButtonClose { get { return _onClickButtonClose; } }
    public ReactiveCommand OnClickButtonBoard { get { return _onClickButtonBoard; } }
    public ReactiveCommand OnClickButtonBoardCompare { get { return _onClickButtonBoardCompare; } }


    /// <summary>
    /// Views add per-show subscriptions here so the next show or hide drops them.
    /// </summary>
    public CompositeDisposable Disposable { get { return _disposable; } }


    // 아이템 카운트
    private readonly ReactiveProperty<Type> _itemRefTable = new ReactiveProperty<Type>();

    /// <summary>
    /// Reset to 0 by ResetData.
    /// </summary>
    private readonly ReactiveProperty<int> _itemInvenSlotIndex = new ReactiveProperty<int>();
    /// <summary>
    /// Unlike CountControlValue, ResetData never resets this.
    /// </summary>
    private readonly ReactiveProperty<int> _itemCount = new ReactiveProperty<int>();
    private readonly ReactiveProperty<Protocol.INV_TYPE> _itemInvenType = new ReactiveProperty<Protocol.INV_TYPE>();
    private readonly ReactiveProperty<Protocol.WEAR_POS> _itemWearPos = new ReactiveProperty<Protocol.WEAR_POS>();

    /// <summary>
    /// Holds the Type of the table that ItemIndex refers to. It is null until the first ResetData
    /// or reward-type show, and ResetData sets it back to DefItem.
    /// </summary>
    public ReactiveProperty<System.Type> ItemRefTable { get { return _itemRefTable; } }
    public ReactiveProperty<int> ItemInvenSlotIndex { get { return _itemInvenSlotIndex; } }
    public ReactiveProperty<int> ItemCount { get { return _itemCount; } }
    public ReactiveProperty<Protocol.INV_TYPE> ItemInvenType { get { return _itemInvenType; } }
    public ReactiveProperty<Protocol.WEAR_POS> ItemWearPos { get { return _itemWearPos; } }
    /// <summary>
    /// A plain property, so it sends no notifications when it changes. ResetData sets it to NONE.
    /// </summary>
    public Protocol.EXTERIOR_TYPE ExteriorType { get; set; }


    // 수집
    private readonly ReactiveCommand _buttonCollection = new ReactiveCommand();

    public ReactiveCommand ButtonCollection { get { return _buttonCollection; } }


    // 아이템 카운트 조절기
    private readonly ReactiveCommand<ItemInfoView.CountControlComponent.CountControlParams> _countControlAction = new ReactiveCommand<ItemInfoView.CountControlComponent.CountControlParams>();
    /// <summary>
    /// Reset to 1, not 0, by ResetData.
    /// </summary>
    private readonly ReactiveProperty<int> _countControlValue = new ReactiveProperty<int>();
    private readonly ReactiveCommand _countControlDisposePress = new ReactiveCommand();

    /// <summary>
    /// Carries CountControlParams from the count control to its subscribers.
    /// </summary>
    public ReactiveCommand<ItemInfoView.CountControlComponent.CountControlParams> CountControlAction { get { return _countControlAction; } }
    public ReactiveProperty<int> CountControlValue { get { return _countControlValue; } }
    public ReactiveCommand CountControlDisposePress { get { return _countControlDisposePress; } }


    // 타이틀 - 내용
    private readonly ReactiveProperty<string> _textInfoTitle = new ReactiveProperty<string>();
    private readonly ReactiveProperty<string> _textInfoValue = new ReactiveProperty<string>();

    public ReactiveProperty<string> TextInfoTitle { get { return _textInfoTitle; } }
    public ReactiveProperty<string> TextInfoValue { get { return _textInfoValue; } }


    // 구입 버튼
    private readonly ReactiveProperty<string> _buttonBuyValue = new ReactiveProperty<string>();
    private readonly ReactiveProperty<Protocol.MONEY_TYPE> _buttonBuyMoneyType = new ReactiveProperty<Protocol.MONEY_TYPE>();
    private readonly ReactiveProperty<int> _buttonBuyMoneyItem = new ReactiveProperty<int>();
    private readonly ReactiveCommand _buttonBuy = new ReactiveCommand();

    public ReactiveProperty<string> ButtonBuyValue { get { return _buttonBuyValue; } }
    public ReactiveProperty<Protocol.MONEY_TYPE> ButtonBuyMoneyType { get { return _buttonBuyMoneyType; } }
    public ReactiveProperty<int> ButtonBuyMoneyItem { get { return _buttonBuyMoneyItem; } }
    public ReactiveCommand ButtonBuy { get { return _buttonBuy; } }


    // 기부하기
    private readonly ReactiveCommand _buttonDonate = new ReactiveCommand();
    private readonly ReactiveProperty<string> _buttonDonateValue = new ReactiveProperty<string>();

    public ReactiveCommand ButtonDonate { get { return _buttonDonate; } }
    public ReactiveProperty<string> ButtonDonateValue { get { return _buttonDonateValue; } }


    // 승급
    private readonly ReactiveCommand _buttonEnchant = new ReactiveCommand();

    public ReactiveCommand ButtonEnchant { get { return _buttonEnchant; } }


    // 제침하기
    private readonly ReactiveCommand _buttonMaking = new ReactiveCommand();

    public ReactiveCommand ButtonMaking { get { return _buttonMaking; } }


    // 장착하기
    private readonly ReactiveCommand _buttonEquip = new ReactiveCommand();

    public ReactiveCommand ButtonEquip { get { return _buttonEquip; } }


    // 착용해제
    private readonly ReactiveCommand _buttonUnequip = new ReactiveCommand();

    public ReactiveCommand ButtonUnequip { get { return _buttonUnequip; } }


    // 내용
    private readonly ReactiveProperty<string> _textInfoNoTitleValue = new ReactiveProperty<string>();

    public ReactiveProperty<string> TextInfoNoTitleValue { get { return _textInfoNoTitleValue; } }


    // 특정색 장착
    private readonly ReactiveProperty<int> _selectCustumeColorEquipItemIndex = new ReactiveProperty<int>();
    private readonly ReactiveProperty<int> _selectCustumeColorEquipItemColor = new ReactiveProperty<int>();
    private readonly ReactiveProperty<int> _selectCustumeColorSelectIndex = new ReactiveProperty<int>();

    /// <summary>
    /// All three colour selections are reset to 0 by ResetData.
    /// </summary>
    public ReactiveProperty<int> SelectCustumeColorEquipItemIndex { get {return _selectCustumeColorEquipItemIndex; } }
    public ReactiveProperty<int> SelectCustumeColorEquipItemColor { get {return _selectCustumeColorEquipItemColor; } }
    public ReactiveProperty<int> SelectCustumeColorSelectIndex { get { return _selectCustumeColorSelectIndex; } }


    // 라벨그룹 리턴 이름
    private readonly ReactiveDictionary<string, string> _pairLabelInfos = new ReactiveDictionary<string, string>();

    /// <summary>
    /// Both label maps are emptied by ResetData.
    /// </summary>
    public ReactiveDictionary<string, string> PairLabelInfos { get { return _pairLabelInfos; } }


    // 라벨그룹 리턴 이름2
    private readonly ReactiveDictionary<string, string> _pairLabelInfos2 = new ReactiveDictionary<string, string>();

    public ReactiveDictionary<string, string> PairLabelInfos2 { get { return _pairLabelInfos2; } }


    private readonly ReactiveCommand _buttonHandwork = new ReactiveCommand();
    private readonly ReactiveCommand _buttonElixir = new ReactiveCommand();
    private readonly ReactiveCommand _buttonCancel = new ReactiveCommand();
    private readonly ReactiveCommand _buttonDisassemble = new ReactiveCommand();
    private readonly ReactiveCommand _buttonCardExchange = new ReactiveCommand();
    private readonly ReactiveCommand _buttonUse = new ReactiveCommand();
    private readonly ReactiveCommand _buttonUseAll = new ReactiveCommand();
    private readonly ReactiveCommand _buttonAbsorption = new ReactiveCommand();
    private readonly ReactiveCommand _buttonGotoCraftAcc = new ReactiveCommand();

    public ReactiveCommand ButtonHandwork { get { return _buttonHandwork; } }
    /// <summary>
    /// Backed by _buttonElixir despite the different property name.
    /// </summary>
    public ReactiveCommand ButtonUseElixir { get { return _buttonElixir; } }
    public ReactiveCommand ButtonCancel { get { return _buttonCancel; } }
    public ReactiveCommand ButtonDisassemble { get { return _buttonDisassemble; } }
    // 기존코드가 이기때문에 일단 카드 전용으로만 분리함
    public ReactiveCommand ButtonCardExchange { get { return _buttonCardExchange; } }
    public ReactiveCommand ButtonUse { get { return _buttonUse; } }
    public ReactiveCommand ButtonUseAll { get { return _buttonUseAll; } }
    public ReactiveCommand ButtonAbsorption { get { return _buttonAbsorption; } }
    public ReactiveCommand ButtonGotoCraftAcc { get { return _buttonGotoCraftAcc; } }

    /// <summary>
    /// Set by the widget overload and cleared by ResetData.
    /// </summary>
    public UIWidget WidgetClickObject { get; set; }

    /// <summary>
    /// Fires only from HideItemInfo, never from the controller's close path.
    /// </summary>
    public ReactiveCommand WhenHideItemInfo { get { return _whenHideItemInfo; } }
}
