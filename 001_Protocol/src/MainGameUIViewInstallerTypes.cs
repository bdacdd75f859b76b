// The full game's views, view models, controllers, factories and helpers that this source does not hold,
// named by MainGameUIViewInstaller: each has only the base type, interfaces and constructor its binding needs.
using System;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// A view over AchievementAlarmViewModel. Like most UxView&lt;...&gt; classes below, it declares
/// nothing of its own, so its behaviour and its tie to the view model come from the base class.
/// </summary>
public class AchievementAlarmView : UxView<AchievementAlarmViewModel> { }
/// <summary>
/// Declares no constructor, so it has only C#'s implicit public parameterless one, and the
/// container can build it without any other binding in place.
/// </summary>
public class AchievementAlarmViewController { }
/// <summary>
/// Each view model derives from ViewModel and adds no members, so when bound it is told apart from
/// the others only by its type.
/// </summary>
public class AchievementAlarmViewModel : ViewModel { }
public class AchievementViewModel : ViewModel { }
public class AchievementViewModelController { }
/// <summary>
/// Derives from the non-generic UxView, so unlike the views beside it, it names no view model type.
/// </summary>
public class AutoItemUseView : UxView { }
public class BattlePowerAlarmView : UxView<BattlePowerAlarmViewModel> { }
public class BattlePowerAlarmViewModel : ViewModel { }
public class BattlePowerDistributionView : UxView<BattlePowerDistributionViewModel> { }
public class BattlePowerDistributionViewModelController { }
/// <summary>
/// A plain model with no base type or constructor parameters; resolving it needs nothing else
/// bound.
/// </summary>
public class BattlePowerUtilityModel { }
public class BoardButtonController { }
public class BoardItemButtonViewModel : ViewModel { }
public class BoardView : UxView<BoardViewModel> { }
public class BossCutInViewModel : ViewModel { }
/// <summary>
/// Typed by the setter interface rather than by BossPortraitViewModel, so it sees the model only
/// through IBossPortraitViewModelSetter.
/// </summary>
public class BossPortraitView : UxView<IBossPortraitViewModelSetter> { }
/// <summary>
/// Implements both the reading and the setting interface. One instance can therefore be bound under
/// either, and shared by the portrait view and by code that asks for IBossPortraitViewModel.
/// </summary>
public class BossPortraitViewModel : ViewModel, IBossPortraitViewModel, IBossPortraitViewModelSetter { }
/// <summary>
/// Hands its constructor argument to the ViewController base. The container fills that argument
/// from whatever is bound to IBossPortraitViewModelSetter, so resolving the controller fails if
/// nothing is.
/// </summary>
public class BossPortraitViewModelController : ViewController<IBossPortraitViewModelSetter> { public BossPortraitViewModelController(IBossPortraitViewModelSetter model) : base(model) { } }
public class BoundsInOutCheckerViewModel : ViewModel { }
public class CardUtilityModel { }
/// <summary>
/// A nested Zenject factory. The last type argument is the product and the earlier ones are
/// Create's parameters in order, so Create(GameObject, GameObject, Recipe) returns a
/// CategoryViewInItemMenu.
/// </summary>
public class CategoryViewInItemMenu { public class Factory : Factory<GameObject, GameObject, Recipe, CategoryViewInItemMenu> { } }
public class CharacterBagViewModel : ViewModel { }
public class CharacterBagViewModelController { }
public class CharacterChronicleInfoDetailViewModel : ViewModel { }
public class CharacterChronicleInfoDetailViewModelController { }
public class CharacterInfoViewModel : ViewModel { }
public class CharacterInfoViewModelController { }
/// <summary>
/// A view over CharacterLevelUpViewModel, the same type its controller below takes.
/// </summary>
public class CharacterLevelUpView : UxView<CharacterLevelUpViewModel> { }
public class CharacterLevelUpViewModel : ViewModel { }
/// <summary>
/// Unlike the boss portrait controller, this one is typed by the concrete view model.
/// CharacterLevelUpViewModel itself must be resolvable for the container to call this constructor.
/// </summary>
public class CharacterLevelUpViewModelController : ViewController<CharacterLevelUpViewModel> { public CharacterLevelUpViewModelController(CharacterLevelUpViewModel model) : base(model) { } }
public class CharacterMenuViewModel : ViewModel { }
public class CharacterMenuViewModelController { }
/// <summary>
/// Typed by the chat setter interface, so this view is given its model only through that interface.
/// </summary>
public class ChatHUDExtensionView : UxView<IChatViewModelSetter> { }
public class ChronicleMenuView : UxView<ChronicleMenuViewModel> { }
public class ChronicleMenuViewModel : ViewModel { }
public class ChronicleMenuViewModelController { }
public class CinematicDirectionViewModel : ViewModel { }
public class CollectionsMenuView : UxView<CollectionsMenuViewModel> { }
public class CollectionsMenuViewModel : ViewModel { }
public class CollectionsMenuViewModelController { }
public class ColloseumRecordViewModelController { }
public class ColloseumResultViewModel : ViewModel { }
public class ColloseumResultViewModelController { }
public class ColloseumShopMenuViewModel : ViewModel { }
public class ColloseumShopMenuViewModelController { }
public class ColloseumShopViewModel : ViewModel { }
public class ColloseumShopViewModelController { }
public class ColloseumViewModel : ViewModel { }
public class ColloseumViewModelController { }
public class CommonAbilityListViewModel : ViewModel { }
public class CommonAbilityListViewModelController { }
/// <summary>
/// Views like this one have no constructor or fields of their own; anything they need arrives
/// through the base class.
/// </summary>
public class CommonItemListView : UxView<CommonItemListViewModel> { }
public class CommonItemListViewModel : ViewModel { }
public class CommonItemListViewModelController { }
public class DailyDungeonDetailViewModel : ViewModel { }
public class DailyDungeonSlotModel { }
public class DailyDungeonViewController { }
public class DailyDungeonViewModel : ViewModel { }
/// <summary>
/// A view over DeathNoticeViewModel, the same model type its controller takes.
/// </summary>
public class DeathNoticeView : UxView<DeathNoticeViewModel> { }
public class DeathNoticeViewModel : ViewModel { }
/// <summary>
/// Same constructor shape as the other ViewController subclasses. The only dependency is the model,
/// passed straight to the base.
/// </summary>
public class DeathNoticeViewModelController : ViewController<DeathNoticeViewModel> { public DeathNoticeViewModelController(DeathNoticeViewModel model) : base(model) { } }
public class DungeonDifficultViewModelFactory { }
public class DungeonMenuView : UxView<DungeonMenuViewModel> { }
public class DungeonMenuViewModel : ViewModel { }
public class DungeonMenuViewModelController { }
/// <summary>
/// Another view on the non-generic UxView base, without a view model type argument.
/// </summary>
public class DungeonStageInfoView : UxView { }
public class EntrustMenuView : UxView<EntrustMenuViewModel> { }
public class EntrustMenuViewModel : ViewModel { }
public class EntrustMenuViewModelController { }

/// <summary>
/// Besides being a view over EquipEnchantViewModel, it holds the nested item view type and that
/// type's factory.
/// </summary>
public class EquipEnchantView : UxView<EquipEnchantViewModel>
{
    /// <summary>
    /// Not a MonoBehaviour, so instances are ordinary objects made through the constructor below
    /// rather than components added to a GameObject.
    /// </summary>
    public class EquipItemView
    {
        /// <summary>
        /// Takes the same three parameters, in the same order, as the Factory below. For example,
        /// Create(slotParent, item, 2) arrives here with parent slotParent and index 2.
        /// </summary>
        public EquipItemView(Transform parent, IEquipItem item, int index) { }
        /// <summary>
        /// Supplies Create(Transform, IEquipItem, int) from Zenject's Factory base. The class needs
        /// no body: binding it with BindFactory is what makes Create build an EquipItemView.
        /// </summary>
        public class Factory : Factory<Transform, IEquipItem, int, EquipItemView> { }
    }
}

public class EquipEnchantViewController { }
public class EquipEnchantViewModel : ViewModel { }
public class EventActivityViewModel : ViewModel { }
public class EventActivityViewModelController { }
public class EventDailyAccessDiceViewModel : ViewModel { }
public class EventDailyAccessDiceViewModelController { }
public class EventDailyAccessViewModel : ViewModel { }
public class EventDailyAccessViewModelController { }
public class EventHolidayMenuView : UxView<EventHolidayMenuViewModel> { }
public class EventHolidayMenuViewModel : ViewModel { }
public class EventHolidayViewModel : ViewModel { }
public class EventHolidayViewModelController { }
public class EventLevelViewModel : ViewModel { }
public class EventLevelViewModelController { }
public class EventMenuView : UxView<EventMenuViewModel> { }
public class EventMenuViewModel : ViewModel { }
public class EventMenuViewModelController { }
public class EventTodayViewModel : ViewModel { }
public class EventTodayViewModelController { }
public class ExchangeMenuView : UxView<ExchangeMenuViewModel> { }
public class ExchangeMenuViewModel : ViewModel { }
public class ExchangeMenuViewModelController { }
public class FairyTowerViewModel : ViewModel { }
public class FairyTowerViewModelController { }
public class FamilyMenuView : UxView<FamilyMenuViewModel> { }
public class FamilyMenuViewModel : ViewModel { }
public class FamilyMenuViewModelController { }
public class FriendMenuView : UxView<FriendMenuViewModel> { }
public class FriendMenuViewModel : ViewModel { }
public class FriendMenuViewModelController { }
public class GetItemAlarmView : UxView<GetItemAlarmViewModel> { }
public class GetItemAlarmViewModel : ViewModel { }
/// <summary>
/// Takes GetItemAlarmViewModel directly, matching the type argument of GetItemAlarmView, so view
/// and controller can be handed the same model instance.
/// </summary>
public class GetItemAlarmViewModelController : ViewController<GetItemAlarmViewModel> { public GetItemAlarmViewModelController(GetItemAlarmViewModel model) : base(model) { } }
public class GmMessageView : UxView<GmMessageViewModel> { }
public class GmMessageViewModel : ViewModel { }
/// <summary>
/// The same pairing for the GM message view: controller and view are both typed by
/// GmMessageViewModel.
/// </summary>
public class GmMessageViewModelController : ViewController<GmMessageViewModel> { public GmMessageViewModelController(GmMessageViewModel model) : base(model) { } }
public class GrowthShopMenuView : UxView<GrowthShopMenuViewModel> { }
public class GrowthShopMenuViewModel : ViewModel { }
public class GrowthShopMenuViewModelController { }
/// <summary>
/// A plain model class; it can be resolved with nothing else bound.
/// </summary>
public class HUDIconModel { }
/// <summary>
/// The interfaces from here to IMainHudPartyMemberViewModel declare no members. Binding or
/// injecting a type under one of them exposes nothing beyond the interface's identity.
/// </summary>
public interface IBossPortraitViewModel { }
public interface IBossPortraitViewModelSetter { }
public interface IEquipItem { }
public interface IItemMainAbility { }
public interface IJoyStickViewModel { }
public interface IJoyStickViewModelSetter { }
public interface IMainHudPartyMemberViewModel { }
public class ItemAutoInheritController { }
public class ItemHelpContainerView : UxView<ItemHelpContainerViewModel> { }
public class ItemHelpContainerViewModel : ViewModel { }
public class ItemInfoSimpleViewModel : ViewModel { }
public class ItemInfoSimpleViewModelController { }
public class ItemLevelLayoutUtilityModel { }
/// <summary>
/// Create takes an IItemData and returns the interface type. Callers of the factory see only
/// IItemMainAbility, though this class is the one that implements it.
/// </summary>
public class ItemMainAbility : IItemMainAbility { public class Factory : Factory<IItemData, IItemMainAbility> { } }
public class ItemPolishViewModel : ViewModel { }
public class ItemPolishViewModelController { }
public class ItemShiftViewModel : ViewModel { }
public class ItemShiftViewModelController { }
/// <summary>
/// Typed by the setter interface, like the boss portrait view.
/// </summary>
public class JoyStickView : UxView<IJoyStickViewModelSetter> { }
/// <summary>
/// Its model comes through IJoyStickViewModelSetter, so whatever is bound to that interface is what
/// this controller drives.
/// </summary>
public class JoyStickViewController : ViewController<IJoyStickViewModelSetter> { public JoyStickViewController(IJoyStickViewModelSetter model) : base(model) { } }
/// <summary>
/// Implements both joystick interfaces. A single instance bound under both can be written through
/// the setter and read through IJoyStickViewModel.
/// </summary>
public class JoyStickViewModel : ViewModel, IJoyStickViewModel, IJoyStickViewModelSetter { }
public class LowPowerModeController { }
public class LowPowerModeView : UxView<LowPowerModeViewModel> { }
public class LowPowerModeViewModel : ViewModel { }
public class MailSystemView : UxView { }
public class MailSystemViewController { }
public class MainGameNoticeView : UxView<MainGameNoticeViewModel> { }
public class MainGameNoticeViewModel : ViewModel { }
public class MainHUDCharacterChronicleViewModel : ViewModel { }
public class MainHUDCharacterChronicleViewModelController { }
public class MainHUDCharacterElixirViewModel : ViewModel { }
public class MainHUDCharacterElixirViewModelController { }
public class MainHUDCharacterFriendshipViewModel : ViewModel { }
public class MainHUDCharacterFriendshipViewModelController { }
public class MainHUDChronicleCardShopViewModel : ViewModel { }
public class MainHUDChronicleCardShopViewModelController { }
public class MainHUDFameMenuView : UxView<MainHUDFameMenuViewModel> { }
public class MainHUDFameMenuViewModel : ViewModel { }
public class MainHUDFameMenuViewModelController { }
public class MainHUDHonorNameTagViewModel : ViewModel { }
public class MainHUDHonorNameTagViewModelController { }
public class MainHUDItemMenuBookHelpController { }
/// <summary>
/// Typed by the concrete help view model. That model must be resolvable for this constructor to be
/// satisfied.
/// </summary>
public class MainHUDItemMenuHelpController : ViewController<MainHUDItemMenuHelpViewModel> { public MainHUDItemMenuHelpController(MainHUDItemMenuHelpViewModel model) : base(model) { } }
public class MainHUDItemMenuViewModel : ViewModel { }
public class MainHUDLegendMenuView : UxView<MainHUDLegendMenuViewModel> { }
public class MainHUDLegendMenuViewModelController { }
public class MainHUDLegendWeaponDecoViewModel : ViewModel { }
public class MainHUDLegendWeaponDecoViewModelController { }
public class MainHUDLegendWeaponViewModel : ViewModel { }
public class MainHUDLegendWeaponViewModelController { }
public class MainHUDMagicCharMenuViewModel : ViewModel { }
public class MainHUDMagicCharMenuViewModelController { }
public class MainHUDMasteryMakingViewModel : ViewModel { }
public class MainHUDMasteryMakingViewModelController { }
public class MainHUDMasteryMenuViewModel : ViewModel { }
public class MainHUDMasteryMenuViewModelController { }
public class MainHUDMasterySkillViewModel : ViewModel { }
public class MainHUDMasterySkillViewModelController { }
public class MainHUDMasterySpecialSkillViewModel : ViewModel { }
public class MainHUDMasterySpecialSkillViewModelController { }
public class MainHUDMissionMenuView : UxView<MainHUDMissionMenuViewModel> { }
public class MainHUDMissionMenuViewModel : ViewModel { }
public class MainHUDMissionMenuViewModelController { }
public class MainHUDNormalEqiupArmorViewModel : ViewModel { }
public class MainHUDNormalEqiupArmorViewModelController { }
public class MainHUDNormalEqiupRuneStoneViewModel : ViewModel { }
public class MainHUDNormalEqiupRuneStoneViewModelController { }
public class MainHUDPvPMenuView : UxView<MainHUDPvPMenuViewModel> { }
public class MainHUDPvPMenuViewModel : ViewModel { }
public class MainHUDPvPMenuViewModelController { }
public class MainHUDResourceMenuView : UxView<MainHUDResourceMenuViewModel> { }
public class MainHUDResourceMenuViewModel : ViewModel { }
public class MainHUDResourceMenuViewModelController { }
public class MainHUDResourceRecoveryViewModel : ViewModel { }
public class MainHUDResourceRecoveryViewModelController { }
public class MainHUDSHopGoldExchangeViewModel : ViewModel { }
/// <summary>
/// Follows the ViewController pattern: the view model is the only constructor argument and is
/// passed to the base unchanged.
/// </summary>
public class MainHUDSHopGoldExchangeViewModelController : ViewController<MainHUDSHopGoldExchangeViewModel> { public MainHUDSHopGoldExchangeViewModelController(MainHUDSHopGoldExchangeViewModel model) : base(model) { } }
public class MainHUDSettingAccountController { }
public class MainHUDSettingAccountViewModel : ViewModel { }
public class MainHUDSettingBattleController { }
public class MainHUDSettingBattleViewModel : ViewModel { }
public class MainHUDSettingPerformanceController { }
public class MainHUDSettingPerformanceViewModel : ViewModel { }
public class MainHUDSettingSoundView : UxView<MainHUDSettingSoundViewModel> { }
public class MainHUDSettingSoundViewModel : ViewModel { }
public class MainHUDSettingSoundViewModelController { }
public class MainHUDSettingSystemController { }
public class MainHUDSettingSystemViewModel : ViewModel { }
public class MainHUDShopHonorViewModel : ViewModel { }
/// <summary>
/// Same pattern for the honor shop: the container supplies MainHUDShopHonorViewModel as the
/// constructor argument.
/// </summary>
public class MainHUDShopHonorViewModelController : ViewController<MainHUDShopHonorViewModel> { public MainHUDShopHonorViewModelController(MainHUDShopHonorViewModel model) : base(model) { } }
public class MainHUDShopNormalMenuView : UxView<MainHUDShopNormalMenuViewModel> { }
public class MainHUDShopNormalMenuViewModel : ViewModel { }
/// <summary>
/// The menu controller takes the menu's own view model, the same type MainHUDShopNormalMenuView is
/// built over.
/// </summary>
public class MainHUDShopNormalMenuViewModelController : ViewController<MainHUDShopNormalMenuViewModel> { public MainHUDShopNormalMenuViewModelController(MainHUDShopNormalMenuViewModel model) : base(model) { } }
/// <summary>
/// Takes MainHUDShopNormalViewModel, a different type from the menu view model the controller above
/// takes.
/// </summary>
public class MainHUDShopNormalViewModelController : ViewController<MainHUDShopNormalViewModel> { public MainHUDShopNormalViewModelController(MainHUDShopNormalViewModel model) : base(model) { } }
public class MainHUDShopPointViewModel : ViewModel { }
/// <summary>
/// Another ViewController over its point shop view model; construction needs only that model to be
/// resolvable.
/// </summary>
public class MainHUDShopPointViewModelContorller : ViewController<MainHUDShopPointViewModel> { public MainHUDShopPointViewModelContorller(MainHUDShopPointViewModel model) : base(model) { } }
public class MainHudEventViewModel : ViewModel { }
public class MainHudEventViewModelController { }
public class MarketMenuView : UxView<MarketMenuViewModel> { }
public class MarketMenuViewModel : ViewModel { }
public class MarketMenuViewModelController { }
/// <summary>
/// Create takes a parent Transform, then three streams: IObservable&lt;Unit&gt;,
/// IObservable&lt;Recipe&gt;, IObservable&lt;Unit&gt;. Two of them share a type, so only their
/// position tells them apart.
/// </summary>
public class MatterAndCraftItemView { public class Factory : Factory<Transform, IObservable<Unit>, IObservable<Recipe>, IObservable<Unit>, MatterAndCraftItemView> { } }
public class MissionCampaignViewModel : ViewModel { }
public class MissionCampaignViewModelController { }
public class MissionDailyViewModel : ViewModel { }
public class MissionDailyViewModelController { }
/// <summary>
/// Typed by the mission setter interface, like the other setter-typed views here.
/// </summary>
public class MissionInfoView : UxView<IMissionViewModelSetter> { }
/// <summary>
/// A MonoBehaviour, so instances exist only as components on GameObjects. They must be added to or
/// found on one, never constructed with new.
/// </summary>
public class MissionTabMono : MonoBehaviour { }
/// <summary>
/// Also a MonoBehaviour, with the same rule: it is created by attaching it to a GameObject.
/// </summary>
public class MissionViewMono : MonoBehaviour { }
/// <summary>
/// A popup view over its own view model; it declares no members beyond the base class.
/// </summary>
public class MoneyCheckPopupMessageBoxView : UxView<MoneyCheckPopupMessageBoxViewModel> { }
public class MoneyCheckPopupMessageBoxViewModel : ViewModel { }
public class MoneyCheckPopupMessageBoxViewModelController { }
public class MoneyListViewModelController { }
public class NewClothesView : UxView<NewClothesViewModel> { }
public class NewClothesViewModel : ViewModel { }
public class NewbiePackageViewModel : ViewModel { }
public class NewbiePackageViewModelController { }
public class NewsSystemInfoView : UxView<NewsSystemInfoViewModel> { }
public class NewsSystemInfoViewController { }
public class NewsSystemView : UxView<NewsSystemViewModel> { }
public class NewsSystemViewController { }
public class NewsSystemViewModel : ViewModel { }
public class OpenBoxItemView : UxView<OpenBoxItemViewModel> { }
public class OpenBoxItemViewModel : ViewModel { }
public class OpenBoxItemViewModelController { }
public class OperatorViewController { }
public class OperatorViewModel : ViewModel { }
public class OrbiterDecorationViewModel : ViewModel { }
public class OrbiterDecorationViewModelController { }
public class OrbiterTransformViewModel : ViewModel { }
public class OrbiterTransformViewModelController { }

public class PetMenuView : UxView<PetMenuViewModel> { }
public class PetMenuViewModel : ViewModel { }
public class PetMenuViewModelController { }
public class PlaceNameViewModel : ViewModel { }
public class PortraitViewController { }
public class PvPEffectViewModel : ViewModel { }
public class PvPEffectViewModelController { }
public class QuestChapterInfoView : UxView<QuestChapterInfoViewModel> { }
public class QuestChapterInfoViewModelController { }
public class QuestCinematicController { }
public class QuestDialogViewController { }
public class QuestSupportTalkModel { }
public class QuestUseViewController { }
public class RankingMenuView : UxView<RankingMenuViewModel> { }
public class RankingMenuViewModel : ViewModel { }
public class RankingView : UxView<RankingViewModel> { }
public class RankingViewModel : ViewModel { }
public class RankingViewModelController { }
/// <summary>
/// Create takes an NGUI UIWidget and an int, and returns a RectAngleFocusFx.
/// </summary>
public class RectAngleFocusFx { public class Factory : Factory<UIWidget, int, RectAngleFocusFx> { } }
public class ReplayMenuView : UxView<ReplayMenuViewModel> { }
public class ReplayMenuViewModel : ViewModel { }
public class ReplayMenuViewModelController { }
public class RestRewardView : UxView<RestRewardViewModel> { }
public class RestRewardViewModel : ViewModel { }

/// <summary>
/// Derives from no Zenject Factory, unlike the nested Factory classes in this file, so it has no
/// Create method of its own.
/// </summary>
public class ReuseScrollViewFacroty { }
public class RewardActivityMenuView : UxView<RewardActivityMenuViewModel> { }
public class RewardActivityMenuViewModel : ViewModel { }
public class RewardActivityMenuViewModelController { }
public class RewardDailyAccessDiceMenuView : UxView<RewardDailyAccessDiceMenuViewModel> { }
public class RewardDailyAccessDiceMenuViewModel : ViewModel { }
public class RewardDailyAccessPaidMenuView : UxView<RewardDailyAccessPaidMenuViewModel> { }
public class RewardDailyAccessPaidMenuViewModel : ViewModel { }
public class RewardDailyAccessPaidMenuViewModelController { }
public class RideGuideViewController { }
public class RideGuideViewModel : ViewModel { }
public class RideMenuView : UxView<RideMenuViewModel> { }
public class RideMenuViewModel : ViewModel { }
public class RideMenuViewModelController { }
public class RideViewModel : ViewModel { }
public class RideViewModelController { }
public class SanctumBuildingViewModel : ViewModel { }
public class SanctumBuildingViewModelController { }
public class SanctumFarmViewModel : ViewModel { }
public class SanctumFarmViewModelController { }
public class SanctumLabViewModel : ViewModel { }
public class SanctumLabViewModelController { }
public class SanctumShopViewModel : ViewModel { }
public class SanctumShopViewModelController { }
public class SanctumViewModel : ViewModel { }
public class SanctumViewModelController { }
public class ShopQuestPackView : UxView<ShopQuestPackViewModel> { }
public class ShopQuestPackViewController { }
public class ShopQuestPackViewModel : ViewModel { }
/// <summary>
/// Generic over T. Each closed form, such as SideMenuItem&lt;int&gt;, is a separate type to the
/// container and is resolved only under that exact form.
/// </summary>
public class SideMenuItem<T> { }
public class SitDownEmojiViewModelController { }
public class SoulBattleViewModel : ViewModel { }
public class SoulBattleViewModelController { }
public class SoulCardInfoViewModel : ViewModel { }
public class SoulCardInfoViewModelController { }
public class SummonShopMenuViewModel : ViewModel { }
public class SystemSettingMenuController { }
public class SystemSettingMenuViewModel : ViewModel { }
public class TopBarView : UxView<TopBarViewModel> { }
public class TopBarViewModel : ViewModel { }
public class TopBarViewModelController { }
public class TransformActionView : UxView<TransformActionViewModel> { }
public class UnlockContentsViewController { }
/// <summary>
/// Create takes a GameObject, an NGUI UIScrollBar and another GameObject in that order. The two
/// GameObject arguments are told apart only by position.
/// </summary>
public class UxScrollViewAlarm { public class Factory : Factory<GameObject, UIScrollBar, GameObject, UxScrollViewAlarm> { } }
/// <summary>
/// A helper class with no base type or dependencies; the container can create it directly.
/// </summary>
public class UxViewUtility { }
public class ZodiacViewModel : ViewModel { }
/// <summary>
/// The last of the parameterless controllers. Like the others, it can be built by the container
/// with no other binding present.
/// </summary>
public class ZodiacViewModelController { }
