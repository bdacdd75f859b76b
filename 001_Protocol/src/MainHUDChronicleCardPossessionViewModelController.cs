/*
 * Keeps the card list in step with the menu, the show-own toggle, the panel being shown and any
 * add, replace or remove in the card inventory. Each of these rebuilds the whole list through
 * RefreshDatas, which then fires WhenRefreshDatas for the view. All subscriptions are added to
 * GetDisposable.
 */
using System.Linq;
using UniRx;
using Zenject;

/// <summary>
/// Fills the chronicle card list from the card table and the main unit's card inventory: the
/// chosen category's cards, or only the owned ones when the view asks, each with its owned count.
/// </summary>
public class MainHUDChronicleCardPossessionViewModelController : ContentsViewModelController<MainHUDChronicleCardPossessionViewModel>
{
    // The view's category tabs, as the cards' table category.
    static readonly Protocol.CARD_CATEGORY[] MenuCategories =
    {
        Protocol.CARD_CATEGORY.NONE,
        Protocol.CARD_CATEGORY.LEGEND,
        Protocol.CARD_CATEGORY.MYTH,
        Protocol.CARD_CATEGORY.HISTORY,
        Protocol.CARD_CATEGORY.BIOGRAPHY,
    };

    readonly IUnit _unit;
    readonly DefItem.Card _defCard;
    readonly DefPortrait _defPortrait;

    public MainHUDChronicleCardPossessionViewModelController(MainHUDChronicleCardPossessionViewModel model, ContentsSelectModel contentsSelectModel,
        [Inject(Id = "MAIN")] IUnit unit, DefItem.Card defCard, DefPortrait defPortrait) : base(model, contentsSelectModel)
    {
        _unit = unit;
        _defCard = defCard;
        _defPortrait = defPortrait;

        // The menu value indexes MenuCategories, so 0 maps to NONE, which RefreshDatas takes as
        // every category, and a value past 4 throws. This subscription is made before the merged
        // refresh below, so the category is already set when the menu notifies in subscription
        // order.
        model.ObserveCardCategoryMenu().Subscribe(menu => model.CardCategoryType = MenuCategories[(int)menu]).AddTo(GetDisposable());
        // A selected card's name, count and explanation are shown from its cell.
        model.SelectCardIndex.Subscribe(_ => model.WhenRefreshSelectInfo.Execute(Unit.Default)).AddTo(GetDisposable());
        // Only a show, not a hide, triggers a refresh.
        Observable.Merge(model.ObserveCardCategoryMenu().AsUnitObservable(), model.WhenChangeValueShowOwn, model.Visible.Where(e => e.Visible).AsUnitObservable(),
                unit.InventoryStorage.ObserveAddFromInven(Protocol.INV_TYPE.IT_CARD).AsUnitObservable(),
                unit.InventoryStorage.ObserveReplaceFromInven(Protocol.INV_TYPE.IT_CARD).AsUnitObservable(),
                unit.InventoryStorage.ObserveRemoveFromInven(Protocol.INV_TYPE.IT_CARD).AsUnitObservable())
            .Subscribe(_ => RefreshDatas())
            .AddTo(GetDisposable());
    }

    void RefreshDatas()
    {
        var owned = _unit.InventoryStorage.GetItems(Protocol.INV_TYPE.IT_CARD).Values;
        Model.Datas.Clear();
        foreach (var card in _defCard.Values.OrderBy(e => e.Index))
        {
            // Stacks of the same card are summed: two stacks of 3 and 2 give 5, and an unowned
            // card gives 0.
            var count = owned.Where(e => e.ItemNo == card.Index).Sum(e => e.ItemCount);
            // A card is skipped when a category is chosen and the card's differs, or when only
            // owned cards are wanted and it has none; with NONE and the toggle off, every card is
            // listed.
            if ((Model.CardCategoryType != Protocol.CARD_CATEGORY.NONE && card.Category != (int)Model.CardCategoryType) || (Model.IsShowOnlyOwn.Value && count == 0))
                continue;
            DefPortrait.Data portrait;
            // A missing portrait leaves it null, which gives empty atlas and sprite names below
            // rather than an error.
            _defPortrait.TryGetValue(card.Portrait, out portrait);
            Model.Datas.Add(new MainHUDChronicleCardPossessionViewModel.CDatas
            {
                Index = card.Index,
                Name = Localization.Get(card.NameId),
                Explain = card.ExplainId,
                Category = Localization.Get(((Protocol.CARD_CATEGORY)card.Category).ToString()),
                AtlasPath = portrait == null ? string.Empty : portrait.Atals,
                SpriteName = portrait == null ? string.Empty : portrait.Sprite,
                GradeSpriteName = "Grade_" + card.Grade,
                Count = count,
                IsSelected = card.Index == Model.SelectCardIndex.Value,
            });
        }
        Model.WhenRefreshDatas.Execute(Unit.Default);
    }
}
