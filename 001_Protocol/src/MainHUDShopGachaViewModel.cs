/*
 * Holds the summon shop's state as plain lists, reactive properties and commands, with no logic of
 * its own. The three lists are ordinary List instances that raise no change events, so the paired
 * WhenRefresh, WhenShow and WhenClose commands are what a view listens to. The OnClick commands
 * carry clicks the other way, several of them with an int argument.
 */
using System.Collections.Generic;
using Protocol;
using UniRx;
using UnityEngine;

// The summon shop: one category per summon pack, the confirm popup, the pack's item list and the summon result.
public class MainHUDShopGachaViewModel : ViewModel, IContentsViewModel
{
    /// <summary>
    /// One entry per summon category; each pair of fields ending in 1 and 10 holds the item index,
    /// cost and explanation key for the 1 and the 10 option.
    /// </summary>
    public class CCategoryInfos
    {
        public SHOP_CATEGORY ShopCategory { get; set; }
        public string NameKey { get; set; }
        public string IconAtlas { get; set; }
        public string IconSprite { get; set; }
        public Color BgColor { get; set; }
        public MONEY_TYPE MoneyType { get; set; }
        public int ItemIndex1 { get; set; }
        public int ItemIndex10 { get; set; }
        public int Cost1 { get; set; }
        public int Cost10 { get; set; }
        public string Explain1Key { get; set; }
        public string Explain10Key { get; set; }
        /// <summary>
        /// Each category has its own red dot, apart from the shop-wide RedDot below.
        /// </summary>
        public ReactiveProperty<bool> RedDot { get; } = new ReactiveProperty<bool>(false);
    }

    /// <summary>
    /// A pack's item as the item list shows it; CResultItemInfos below adds the name and count of a
    /// summoned item.
    /// </summary>
    public class CGachaItemInfos
    {
        public int ItemNo { get; set; }
        public string Atals { get; set; }
        public string SpriteName { get; set; }
        public byte Grade { get; set; }
    }

    public class CResultItemInfos
    {
        public int ItemNo { get; set; }
        public string Atals { get; set; }
        public string SpriteName { get; set; }
        public string Name { get; set; }
        public byte Grade { get; set; }
        public int Count { get; set; }
    }

    readonly CONTENTS_TYPE[] _contentsTypes = { CONTENTS_TYPE.SHOP_GACHA };

    public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }

    public List<CCategoryInfos> CategoryInfos { get; } = new List<CCategoryInfos>();
    public List<CGachaItemInfos> GachaItemInfos { get; } = new List<CGachaItemInfos>();
    public List<CResultItemInfos> ResultItemInfos { get; } = new List<CResultItemInfos>();
    public ReactiveProperty<bool> RedDot { get; } = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> DontShowToday { get; } = new ReactiveProperty<bool>(false);
    public ReactiveProperty<bool> VisibleResult { get; } = new ReactiveProperty<bool>(false);
    /// <summary>
    /// Plain ints with no change notification, unlike the reactive properties above.
    /// </summary>
    public int PopupItemIndex { get; set; }
    public int LastItemIndex { get; set; }

    /// <summary>
    /// Each carries an int, the value the view passes with the click.
    /// </summary>
    public ReactiveCommand<int> OnClickButton1 { get; } = new ReactiveCommand<int>();
    public ReactiveCommand<int> OnClickButton10 { get; } = new ReactiveCommand<int>();
    public ReactiveCommand<int> OnClickButtonSummonList { get; } = new ReactiveCommand<int>();
    public ReactiveCommand OnClickButtonPopupClose { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonDontShowToday { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonPopupCancel { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonPopupBuy { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonCloseGachaItemInfos { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonResultBack { get; } = new ReactiveCommand();
    public ReactiveCommand OnClickButtonResultSummon { get; } = new ReactiveCommand();

    public ReactiveCommand WhenRefreshCategoryInfos { get; } = new ReactiveCommand();
    /// <summary>
    /// The popup has separate commands for the 1 and the 10 option, each carrying an int.
    /// </summary>
    public ReactiveCommand<int> WhenShowPopup { get; } = new ReactiveCommand<int>();
    public ReactiveCommand<int> WhenShowPopup10 { get; } = new ReactiveCommand<int>();
    public ReactiveCommand WhenClosePopup { get; } = new ReactiveCommand();
    public ReactiveCommand WhenRefreshGachaItemInfos { get; } = new ReactiveCommand();
    public ReactiveCommand WhenCloseGachaItemInfos { get; } = new ReactiveCommand();
    public ReactiveCommand WhenShowResult { get; } = new ReactiveCommand();
    public ReactiveCommand WhenCloseResult { get; } = new ReactiveCommand();
}
