/*
 * Sets up the main-game UI for Zenject. The constructor fills the inherited ViewPrefabPathDic with
 * one ViewInfo prefab path per view type. InstallBindings first runs the base bindings, then
 * registers the view models, controllers, helper models and factories those views use. The table
 * is always complete before InstallBindings runs, because Zenject can only call that method on an
 * installer that is already constructed. Most features are a pair: a view model bound AsSingle, so
 * every injectee shares one instance, and a controller bound through its interfaces. Objects are
 * built on first resolution, except NonLazy ones, which are built while the container initializes.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// Uses itself as the base class's type argument and adds no fields of its own. All it configures
/// lives in the inherited ViewPrefabPathDic and Container. Views in the table and the bindings
/// below pair up by name, for example OpenBoxItemView with OpenBoxItemViewModel and
/// OpenBoxItemViewModelController.
/// </summary>
public class MainGameUIViewInstaller : UIViewInstaller<MainGameUIViewInstaller>
{
    /// <summary>
    /// base() runs first, so the inherited dictionary exists before any Add call. Each entry maps a
    /// view's Type to a ViewInfo that holds the view's prefab path. The 62 entries use 62 distinct
    /// view types, so a lookup by type gives one path.
    /// </summary>
    public MainGameUIViewInstaller() : base()
    {
        // Every path but one is the prefix UI/View/MainGame/ followed by the view's own type name,
        // so TopBarView maps to UI/View/MainGame/TopBarView.
        ViewPrefabPathDic.Add(typeof(TopBarView), new ViewInfo("UI/View/MainGame/TopBarView"));
        ViewPrefabPathDic.Add(typeof(DungeonMenuView), new ViewInfo("UI/View/MainGame/DungeonMenuView"));
        ViewPrefabPathDic.Add(typeof(BoardView), new ViewInfo("UI/View/MainGame/BoardView"));
        ViewPrefabPathDic.Add(typeof(MainGameNoticeView), new ViewInfo("UI/View/MainGame/MainGameNoticeView"));
        ViewPrefabPathDic.Add(typeof(GmMessageView), new ViewInfo("UI/View/MainGame/GmMessageView"));
        ViewPrefabPathDic.Add(typeof(BattlePowerAlarmView), new ViewInfo("UI/View/MainGame/BattlePowerAlarmView"));
        ViewPrefabPathDic.Add(typeof(GetItemAlarmView), new ViewInfo("UI/View/MainGame/GetItemAlarmView"));
        ViewPrefabPathDic.Add(typeof(BattlePowerDistributionView), new ViewInfo("UI/View/MainGame/BattlePowerDistributionView"));
        ViewPrefabPathDic.Add(typeof(MainHudMenuView), new ViewInfo("UI/View/MainGame/MainHudMenuView"));
        ViewPrefabPathDic.Add(typeof(MainHUDResourceMenuView), new ViewInfo("UI/View/MainGame/MainHUDResourceMenuView"));
        ViewPrefabPathDic.Add(typeof(MainHUDSettingSoundView), new ViewInfo("UI/View/MainGame/MainHUDSettingSoundView"));
        ViewPrefabPathDic.Add(typeof(MainHUDShopNormalMenuView), new ViewInfo("UI/View/MainGame/MainHUDShopNormalMenuView"));
        // DungeonStageInfoView sits among the HUD menus, but nothing in InstallBindings binds a
        // model or controller named after it. The table and the container bindings are independent
        // lists.
        ViewPrefabPathDic.Add(typeof(DungeonStageInfoView), new ViewInfo("UI/View/MainGame/DungeonStageInfoView"));
        ViewPrefabPathDic.Add(typeof(CharacterMenuView), new ViewInfo("UI/View/MainGame/CharacterMenuView"));
        ViewPrefabPathDic.Add(typeof(MainHUDLegendMenuView), new ViewInfo("UI/View/MainGame/MainHUDLegendMenuView"));
        ViewPrefabPathDic.Add(typeof(CollectionsMenuView), new ViewInfo("UI/View/MainGame/CollectionsMenuView"));
        ViewPrefabPathDic.Add(typeof(RideMenuView), new ViewInfo("UI/View/MainGame/RideMenuView"));
        ViewPrefabPathDic.Add(typeof(PetMenuView), new ViewInfo("UI/View/MainGame/PetMenuView"));
        ViewPrefabPathDic.Add(typeof(MainHUDMakingMenuView), new ViewInfo("UI/View/MainGame/MainHUDMakingMenuView"));
        ViewPrefabPathDic.Add(typeof(ChronicleMenuView), new ViewInfo("UI/View/MainGame/ChronicleMenuView"));
        ViewPrefabPathDic.Add(typeof(MainHUDFameMenuView), new ViewInfo("UI/View/MainGame/MainHUDFameMenuView"));
        ViewPrefabPathDic.Add(typeof(MainHUDMissionMenuView), new ViewInfo("UI/View/MainGame/MainHUDMissionMenuView"));
        ViewPrefabPathDic.Add(typeof(EntrustMenuView), new ViewInfo("UI/View/MainGame/EntrustMenuView"));
        ViewPrefabPathDic.Add(typeof(MainHUDPvPMenuView), new ViewInfo("UI/View/MainGame/MainHUDPvPMenuView"));
        ViewPrefabPathDic.Add(typeof(RankingMenuView), new ViewInfo("UI/View/MainGame/RankingMenuView"));
        ViewPrefabPathDic.Add(typeof(FamilyMenuView), new ViewInfo("UI/View/MainGame/FamilyMenuView"));
        ViewPrefabPathDic.Add(typeof(FriendMenuView), new ViewInfo("UI/View/MainGame/FriendMenuView"));
        ViewPrefabPathDic.Add(typeof(EventMenuView), new ViewInfo("UI/View/MainGame/EventMenuView"));
        ViewPrefabPathDic.Add(typeof(RewardDailyAccessPaidMenuView), new ViewInfo("UI/View/MainGame/RewardDailyAccessPaidMenuView"));
        ViewPrefabPathDic.Add(typeof(RewardDailyAccessDiceMenuView), new ViewInfo("UI/View/MainGame/RewardDailyAccessDiceMenuView"));
        ViewPrefabPathDic.Add(typeof(RewardActivityMenuView), new ViewInfo("UI/View/MainGame/RewardActivityMenuView"));
        ViewPrefabPathDic.Add(typeof(EventHolidayMenuView), new ViewInfo("UI/View/MainGame/EventHolidayMenuView"));
        ViewPrefabPathDic.Add(typeof(GrowthShopMenuView), new ViewInfo("UI/View/MainGame/GrowthShopMenuView"));
        ViewPrefabPathDic.Add(typeof(SummonShopMenuView), new ViewInfo("UI/View/MainGame/SummonShopMenuView"));
        ViewPrefabPathDic.Add(typeof(ReplayMenuView), new ViewInfo("UI/View/MainGame/ReplayMenuView"));
        ViewPrefabPathDic.Add(typeof(ExchangeMenuView), new ViewInfo("UI/View/MainGame/ExchangeMenuView"));
        ViewPrefabPathDic.Add(typeof(MarketMenuView), new ViewInfo("UI/View/MainGame/MarketMenuView"));
        // CameraVRView is listed here, and a CameraVRViewModel is bound near the camera option
        // controller further down, with no controller of its own.
        ViewPrefabPathDic.Add(typeof(CameraVRView), new ViewInfo("UI/View/MainGame/CameraVRView"));
        ViewPrefabPathDic.Add(typeof(DeathNoticeView), new ViewInfo("UI/View/MainGame/DeathNoticeView"));
        ViewPrefabPathDic.Add(typeof(CharacterLevelUpView), new ViewInfo("UI/View/MainGame/CharacterLevelUpView"));
        ViewPrefabPathDic.Add(typeof(TransformActionView), new ViewInfo("UI/View/MainGame/TransformActionView"));
        ViewPrefabPathDic.Add(typeof(NavigationGuideView), new ViewInfo("UI/View/MainGame/NavigationGuideView"));
        ViewPrefabPathDic.Add(typeof(RestRewardView), new ViewInfo("UI/View/MainGame/RestRewardView"));
        ViewPrefabPathDic.Add(typeof(CharacterPreviewView), new ViewInfo("UI/View/MainGame/CharacterPreviewView"));
        ViewPrefabPathDic.Add(typeof(ChatView), new ViewInfo("UI/View/MainGame/ChatView"));
        ViewPrefabPathDic.Add(typeof(AutoItemUseView), new ViewInfo("UI/View/MainGame/AutoItemUseView"));
        // This is the one exception to the name pattern: the CommonItemListView type maps to the
        // CommonView prefab. The path cannot be derived from the type name, so renaming either
        // side means editing this string.
        ViewPrefabPathDic.Add(typeof(CommonItemListView), new ViewInfo("UI/View/MainGame/CommonView"));
        ViewPrefabPathDic.Add(typeof(NewClothesView), new ViewInfo("UI/View/MainGame/NewClothesView"));
        ViewPrefabPathDic.Add(typeof(LowPowerModeView), new ViewInfo("UI/View/MainGame/LowPowerModeView"));
        ViewPrefabPathDic.Add(typeof(MailSystemView), new ViewInfo("UI/View/MainGame/MailSystemView"));
        ViewPrefabPathDic.Add(typeof(QuizView), new ViewInfo("UI/View/MainGame/QuizView"));
        ViewPrefabPathDic.Add(typeof(ShopQuestPackView), new ViewInfo("UI/View/MainGame/ShopQuestPackView"));
        ViewPrefabPathDic.Add(typeof(AchievementAlarmView), new ViewInfo("UI/View/MainGame/AchievementAlarmView"));
        // The MoneyCheck, MatterBuy and DiaBuy popup views listed here get their view models and
        // controllers near the end of InstallBindings.
        ViewPrefabPathDic.Add(typeof(MoneyCheckPopupMessageBoxView), new ViewInfo("UI/View/MainGame/MoneyCheckPopupMessageBoxView"));
        ViewPrefabPathDic.Add(typeof(MatterBuyPopupMessageBoxView), new ViewInfo("UI/View/MainGame/MatterBuyPopupMessageBoxView"));
        ViewPrefabPathDic.Add(typeof(DiaBuyPopupBoxView), new ViewInfo("UI/View/MainGame/DiaBuyPopupBoxView"));
        ViewPrefabPathDic.Add(typeof(QuestChapterInfoView), new ViewInfo("UI/View/MainGame/QuestChapterInfoView"));
        ViewPrefabPathDic.Add(typeof(MainHudPartyMemberView), new ViewInfo("UI/View/MainGame/MainHudPartyMemberView"));
        ViewPrefabPathDic.Add(typeof(BossPortraitView), new ViewInfo("UI/View/MainGame/BossPortraitView"));
        ViewPrefabPathDic.Add(typeof(NewsSystemView), new ViewInfo("UI/View/MainGame/NewsSystemView"));
        ViewPrefabPathDic.Add(typeof(NewsSystemInfoView), new ViewInfo("UI/View/MainGame/NewsSystemInfoView"));
        // OpenBoxItemView is the final entry, and its view model and controller are also the final
        // bindings in InstallBindings.
        ViewPrefabPathDic.Add(typeof(OpenBoxItemView), new ViewInfo("UI/View/MainGame/OpenBoxItemView"));
    }

    /// <summary>
    /// Zenject calls this during container setup, after the constructor. It only records bindings.
    /// Nothing is constructed until it is resolved, except NonLazy bindings and types that
    /// Zenject's kernel resolves at start-up, such as an IInitializable registered through
    /// BindInterfacesTo or BindInterfacesAndSelfTo. Resolution waits until every binding is in, so
    /// a model may be bound after the controller that injects it, as happens several times below.
    /// </summary>
    public override void InstallBindings()
    {
        // The base bindings go first, and every binding after this call is added to the same
        // Container on top of them.
        base.InstallBindings();

        // AsTransient gives every class that injects WebConnector, by its class or by any
        // interface it implements, a separate new instance. State held in one WebConnector is
        // never seen through another.
        Container.BindInterfacesAndSelfTo<WebConnector>()
        .AsTransient();

        // Passes the container, two interfaces and the concrete JoyStickViewModel, followed by a
        // list of types. The same call shape appears again for the mission, dungeon party, chat,
        // party member and boss portrait data. Each of those lists includes a controller that this
        // installer also binds AsSingle and NonLazy.
        DiContainerExtention.BindData<IJoyStickViewModel, IJoyStickViewModelSetter, JoyStickViewModel>(Container,
                                                                                                       (typeof(JoyStickView)),
                                                                                                       (typeof(JoyStickViewController)));
        // BindInterfacesTo registers only the interfaces JoyStickViewController implements, so no
        // class can inject it by its class name. NonLazy makes the container build the single
        // instance during initialization even if no class asks for it.
        Container.BindInterfacesTo<JoyStickViewController>()
        .AsSingle()
        .NonLazy();

        // 제작
        Container.BindInterfacesAndSelfTo<RecipeModel>()
        .AsSingle();

        // Consumers depend on IBookLabelHelper, and every one of them receives the same
        // BookLabelHelper. Swapping the implementation means changing only the To clause.
        Container.Bind<IBookLabelHelper>()
            .To<BookLabelHelper>()
            .AsSingle();


        // Zenject factory binding: a call to DetailView.Factory.Create with a FrameSpawner is
        // handed to DetailViewFactory, which decides how each DetailView is produced.
        Container.BindFactory<FrameSpawner, DetailView, DetailView.Factory>()
            .FromFactory<DetailViewFactory>();

        // 임무
        DiContainerExtention.BindData<IMissionViewModel, IMissionViewModelSetter, MissionViewModel>(Container,
                                                                                                       (typeof(MissionView)),
                                                                                                       (typeof(MissionInfoView)),
                                                                                                       (typeof(MissionTabMono)),
                                                                                                       (typeof(MissionTutorialGuideView)),
                                                                                                       (typeof(MissionViewMono)),
                                                                                                       (typeof(MissionViewModelController)));

        // Wired the same way as the joystick controller: registered by interfaces only, with one
        // instance that is built at start-up whether or not it is requested.
        Container.BindInterfacesTo<MissionViewModelController>()
        .AsSingle()
        .NonLazy();

        // No From clause follows, so Zenject builds each MissionInfoViewModel itself. It passes
        // the IQuestInfo given to Create and injects the other dependencies. Each Create call
        // gives a new object, unlike the AsSingle bindings around it.
        Container.BindFactory<IQuestInfo, MissionInfoViewModel, MissionInfoViewModel.Factory>();

        //원정 유틸리티 모델
        Container.Bind<AttendanceUtilityModel>()
                 .AsSingle();

        //카드 유틸리티 모델
        Container.Bind<CardUtilityModel>()
                 .AsSingle();

        //전투력 유틸리티 모델
        Container.Bind<BattlePowerUtilityModel>()
                 .AsSingle();

        // 메인 헤드 메뉴
        Container.BindInterfacesAndSelfTo<MainHudMenuViewModel>()
           .AsSingle();

        //로비에 아이템 출력 관련 유틸리티 모델
        Container.Bind<ItemLevelLayoutUtilityModel>()
                   .AsSingle();

        //X뷰 공통 함수 모임
        Container.Bind<UxViewUtility>()

                   .AsSingle();

        // 메인 헤드 메뉴 컨트롤러
        Container.BindInterfacesAndSelfTo<MainHudMenuViewModelController>()
            .AsSingle();

        // Bound by its class only, so MainHudEventViewModel is reachable as itself and not through
        // its interfaces. The event controller bound next can inject it that way.
        Container.Bind<MainHudEventViewModel>().AsSingle();

        // 메인 헤드 메뉴 - 이벤트 컨트롤러
        Container.BindInterfacesAndSelfTo<MainHudEventViewModelController>()
            .AsSingle();

        // 전투력 배분 메뉴
        Container.Bind<BattlePowerDistributionViewModel>()
            .AsSingle();

        // 전투력 배분 컨트롤러
        Container.BindInterfacesAndSelfTo<BattlePowerDistributionViewModelController>()
            .AsSingle();

        // 캐릭터 메뉴 - 인포
        Container.BindInterfacesAndSelfTo<MainHUDCharacterInfoViewModelController>()
            .AsSingle();

        // This model is bound after its controller. The order is harmless, because Zenject
        // resolves dependencies only after all bindings are installed.
        Container.Bind<MainHUDCharacterInfoViewModel>()
            .AsSingle();

        // 캐릭터 메뉴 - 캐릭터 기본 정보
        Container.Bind<CharacterInfoViewModel>()
            .AsSingle();

        // BindInterfacesAndSelfTo lets the controller be injected by its class and also registers
        // its interfaces. That is how Zenject reaches lifecycle interfaces such as IInitializable
        // or IDisposable if the class implements them.
        Container.BindInterfacesAndSelfTo<CharacterInfoViewModelController>()
            .AsSingle();

        // 캐릭터 메뉴 - 우호도
        Container.BindInterfacesAndSelfTo<MainHUDCharacterFriendshipViewModelController>()
          .AsSingle();

        // One instance is shared by every injectee. State left in this view model by one screen is
        // still there the next time another class resolves it, for as long as the container lives.
        Container.Bind<MainHUDCharacterFriendshipViewModel>()
          .AsSingle();

        // 로비 - 캐릭터 - 유희 메뉴
        Container.BindInterfacesAndSelfTo<MainHUDCharacterChronicleViewModelController>()
          .AsSingle()
          .NonLazy();

        // The controller just above is NonLazy. If its constructor injects this model, building
        // the controller at start-up also builds the model then.
        Container.Bind<MainHUDCharacterChronicleViewModel>()
          .AsSingle();

        // 메인 헤드 메뉴 - 캐릭터 - 연대기 보유 카드 컨트롤러
        Container.Bind<MainHUDChronicleCardPossessionViewModel>()
            .AsSingle();

        // Card possession and card shop each get their own model and controller pair, and neither
        // pair is NonLazy. Each controller is built when first resolved.
        Container.BindInterfacesAndSelfTo<MainHUDChronicleCardPossessionViewModelController>()
            .AsSingle();

        Container.Bind<MainHUDChronicleCardShopViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDChronicleCardShopViewModelController>()
            .AsSingle();

        // 캐릭터 메뉴 - 전서 바우처
        Container.BindInterfacesAndSelfTo<MainHUDCharacterElixirViewModelController>()
            .AsSingle();

        Container.Bind<MainHUDCharacterElixirViewModel>()
            .AsSingle();

        //  캐릭터 메뉴 - 가방 컨트롤러
        Container.Bind<CharacterBagViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<CharacterBagViewModelController>()
                .AsSingle();

        // 캐릭터 메뉴 - 세트 컨트롤러
        Container.Bind<SetItemEffectViewModel>()
           .AsSingle();

        // The set-effect controller and its model are separate singletons from the bag pair above,
        // even though both serve the character menu.
        Container.BindInterfacesAndSelfTo<SetItemEffectViewModelController>()
          .AsSingle();

        // 캐릭터 메뉴 - 연대기 디테일뷰
        Container.Bind<CharacterChronicleInfoDetailViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<CharacterChronicleInfoDetailViewModelController>()
                .AsSingle();



        // 장비 장착 - 방어구
        Container.BindInterfacesAndSelfTo<MainHUDNormalEqiupArmorViewModelController>()
                .AsSingle();

        Container.Bind<MainHUDNormalEqiupArmorViewModel>()
                .AsSingle();

        // Create takes a Transform, an IEquipItem and an int. With no From clause, Zenject builds
        // each EquipItemView itself and matches the three arguments to parameters by type. That
        // works because the three types all differ.
        Container.BindFactory<Transform, IEquipItem, int, EquipEnchantView.EquipItemView, EquipEnchantView.EquipItemView.Factory>();

        Container.Bind<EquipEnchantViewModel>()
        .AsSingle();

        // NonLazy means the enchant controller exists from container start, before any view
        // resolves EquipEnchantViewModel.
        Container.BindInterfacesAndSelfTo<EquipEnchantViewController>()
        .AsSingle()
        .NonLazy();

        // 장비 장착 - 룬스톤
        Container.BindInterfacesAndSelfTo<MainHUDNormalEqiupRuneStoneViewModelController>()
                .AsSingle();

        Container.Bind<MainHUDNormalEqiupRuneStoneViewModel>()
                .AsSingle();

        // Polish and shift follow the plain pattern: the model is bound by its class, the
        // controller by itself and its interfaces, and both are single.
        Container.Bind<ItemPolishViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<ItemPolishViewModelController>()
                .AsSingle();

        Container.Bind<ItemShiftViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<ItemShiftViewModelController>()
                .AsSingle();

        // 컬렉션 메뉴
        Container.Bind<CollectionsMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<CollectionsMenuViewModelController>()
                .AsSingle();

        // 로비 전서 정보 컨트롤러
        Container.Bind<RideMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<RideMenuViewModelController>()
                .AsSingle();

        // 로비 펫 컨트롤러
        Container.Bind<PetMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<PetMenuViewModelController>()
                .AsSingle();

        // 로비 연대기  컨트롤러
        Container.Bind<ChronicleMenuViewModel>()
              .AsSingle();

        Container.BindInterfacesAndSelfTo<ChronicleMenuViewModelController>()
                .AsSingle();

        // 의뢰 메뉴
        Container.Bind<EntrustMenuViewModel>()
          .AsSingle();

        Container.BindInterfacesAndSelfTo<EntrustMenuViewModelController>()
                .AsSingle();

        // PVP 메뉴
        Container.Bind<MainHUDPvPMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDPvPMenuViewModelController>()
                .AsSingle();

        // 아레나 상점.
        Container.Bind<ColloseumShopMenuViewModel>()
                .AsSingle();

        // The arena shop has two model and controller pairs: ColloseumShopMenuViewModel here and
        // ColloseumShopViewModel further down. They are different types, so each gets its own
        // single instance.
        Container.BindInterfacesAndSelfTo<ColloseumShopMenuViewModelController>()
                .AsSingle();

        // 랭킹 메뉴
        Container.Bind<RankingMenuViewModel>()
             .AsSingle();

        // 길드 메뉴
        Container.Bind<FamilyMenuViewModel>()
             .AsSingle();

        Container.BindInterfacesAndSelfTo<FamilyMenuViewModelController>()
            .AsSingle();

        // 친구 메뉴
        Container.Bind<FriendMenuViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<FriendMenuViewModelController>()
            .AsSingle();

        // 이벤트 메뉴
        Container.Bind<EventMenuViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<EventMenuViewModelController>()
            .AsSingle();

        // 보상 - 출석표
        Container.Bind<RewardDailyAccessPaidMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<RewardDailyAccessPaidMenuViewModelController>()
                .AsSingle();

        // 보상 - 다이스
        Container.Bind<RewardDailyAccessDiceMenuViewModel>()
                .AsSingle();

        // 보상 - 기대에 보답하기
        Container.Bind<RewardActivityMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<RewardActivityMenuViewModelController>()
                .AsSingle();

        // 특별 활동
        Container.Bind<EventActivityViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<EventActivityViewModelController>()
                .AsSingle();

        // 명절 이벤트
        Container.Bind<EventHolidayMenuViewModel>()
                .AsSingle();

        // 비상식량
        Container.Bind<GrowthShopMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<GrowthShopMenuViewModelController>()
                .AsSingle();

        // 다시한번의 기회(소환)
        Container.Bind<SummonShopMenuViewModel>()
                .AsSingle();

        // 영혼 도서관
        Container.Bind<ReplayMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<ReplayMenuViewModelController>()
                .AsSingle();

        // 재료 교환소
        Container.Bind<ExchangeMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<ExchangeMenuViewModelController>()
                .AsSingle();

        // 거래 게시판
        Container.Bind<MarketMenuViewModel>()
               .AsSingle();

        // Market, exchange and replay controllers are bound without NonLazy. Each is created only
        // when something resolves it, or at start-up if Zenject's kernel needs one of its
        // lifecycle interfaces.
        Container.BindInterfacesAndSelfTo<MarketMenuViewModelController>()
               .AsSingle();
        // 랭킹
        Container.BindInterfacesTo<RankingViewModel>()
                  .AsSingle();

        // A second, conditional binding of the concrete class. Only RankingView,
        // RankingViewModelController and SideMenuItem<RankingViewModel> can inject
        // RankingViewModel by its class name. Any other class must ask for one of the interfaces
        // bound just above.
        Container.Bind<RankingViewModel>()
                 .AsSingle()
                 .WhenInjectedInto(typeof(RankingView),
                                  typeof(RankingViewModelController),
                                  typeof(SideMenuItem<RankingViewModel>));

        // The ranking controller appears in the conditional list above, so it may inject
        // RankingViewModel by its class as well as through its interfaces.
        Container.BindInterfacesAndSelfTo<RankingViewModelController>()
                 .AsSingle();

        //길드 메인
        Container.Bind<SanctumViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<SanctumViewModelController>()
                .AsSingle();

        //길드 연구실
        Container.Bind<SanctumLabViewModel>()
               .AsSingle();

        Container.BindInterfacesAndSelfTo<SanctumLabViewModelController>()
               .AsSingle();

        //길드 상점
        Container.Bind<SanctumShopViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<SanctumShopViewModelController>()
              .AsSingle();

        //길드 농장
        Container.Bind<SanctumFarmViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<SanctumFarmViewModelController>()
              .AsSingle();

        //길드 건물관리
        Container.Bind<SanctumBuildingViewModel>()
                .AsSingle();

        // The five Sanctum pairs above are independent singletons. Nothing in this installer links
        // them, so any sharing between them goes through each class's own injected dependencies.
        Container.BindInterfacesAndSelfTo<SanctumBuildingViewModelController>()
              .AsSingle();


        //아레나 메인
        Container.Bind<ColloseumViewModel>()
              .AsSingle();

        Container.BindInterfacesAndSelfTo<ColloseumViewModelController>()
             .AsSingle();

        //아레나 상점 
        Container.Bind<ColloseumShopViewModel>()
             .AsSingle();

        Container.BindInterfacesAndSelfTo<ColloseumShopViewModelController>()
             .AsSingle();

        //아레나 기록
        Container.BindInterfacesAndSelfTo<ColloseumRecordViewModelController>()
             .AsSingle();

        //아레나 결과
        Container.Bind<ColloseumResultViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<ColloseumResultViewModelController>()
           .AsSingle();

        //로비 전서 컨트롤러 
        Container.Bind<RideViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<RideViewModelController>()
                .AsSingle();

        // 명절 이벤트 - 붉은 보름달
        Container.Bind<EventHolidayViewModel>()
          .AsSingle();

        Container.BindInterfacesAndSelfTo<EventHolidayViewModelController>()
          .AsSingle();

        // 신규 탐험가 이벤트
        Container.Bind<EventNewComerViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<EventNewComerViewModelController>()
            .AsSingle();

        // 신규 탐험가 이벤트
        Container.Bind<EventNewComerFinalRewardViewModel>()
            .AsSingle();

        // The newcomer event and its final reward are separate model and controller pairs, each
        // with its own single instance.
        Container.BindInterfacesAndSelfTo<EventNewComerFinalRewardViewModelController>()
            .AsSingle();

        // 신규 탐험가 이벤트 - 플레이팩
        Container.Bind<NewbiePackageViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<NewbiePackageViewModelController>()
                .AsSingle();

        // 레벨업 이벤트
        Container.Bind<EventLevelViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<EventLevelViewModelController>()
                .AsSingle();

        // 오늘 단 하루만! 특별 할인 패키지
        Container.Bind<EventTodayViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<EventTodayViewModelController>()
                .AsSingle();

        // 출석부
        Container.Bind<EventDailyAccessViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<EventDailyAccessViewModelController>()
                .AsSingle();

        // 다이스 출석 이벤트
        Container.Bind<EventDailyAccessDiceViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<EventDailyAccessDiceViewModelController>()
                .AsSingle();

        // 캐릭터 메뉴
        Container.Bind<CharacterMenuViewModel>()
                .AsSingle();

        // The character menu pair is bound here, well after several of its sub-menu pairs. Binding
        // order has no effect on resolution.
        Container.BindInterfacesAndSelfTo<CharacterMenuViewModelController>()
                .AsSingle();

        // 캐릭터 메뉴 - 특기 포인트
        Container.Bind<MainHUDMasteryMenuViewModel>()
        .AsSingle();

        // 캐릭터 메뉴 - 특기 포인트 - 황도 12궁도
        Container.Bind<ZodiacViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<ZodiacViewModelController>()
                    .AsSingle();

        // 캐릭터 메뉴 - 특기 포인트 - 제작 스킬
        Container.BindInterfacesAndSelfTo<MainHUDMasteryMenuViewModelController>()
        .AsSingle();

        // Unlike most models here, this mastery skill view model is bound with its interfaces as
        // well, so a class can inject it through an interface. MainHUDMasteryMakingViewModel
        // further down is bound the same way.
        Container.BindInterfacesAndSelfTo<MainHUDMasterySkillViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDMasterySkillViewModelController>()
        .AsSingle();

        // 캐릭터 메뉴 - 특기 포인트 - 특기 스킬
        Container.Bind<MainHUDMasterySpecialSkillViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDMasterySpecialSkillViewModelController>()
        .AsSingle();

        // 캐릭터 메뉴 - 업적 컨트롤러
        Container.Bind<AchievementViewModel>()
              .AsSingle();

        Container.BindInterfacesAndSelfTo<AchievementViewModelController>()
              .AsSingle();

        Container.Bind<PvPEffectViewModel>()
                .AsSingle();

        // The PvP effect pair is an ordinary lazy pair: neither object is built until something
        // resolves it.
        Container.BindInterfacesAndSelfTo<PvPEffectViewModelController>()
                .AsSingle();

        // 메인 헤드 메뉴 - 아이템
        Container.Bind<MainHUDItemMenuViewModel>()
             .AsSingle();

        Container.Bind<MainHUDItemMenuHelpViewModel>()
             .AsSingle();

        // Registered by interfaces only and marked NonLazy, so it is built at start-up and
        // reachable only through its interfaces.
        Container.BindInterfacesTo<MainHUDItemMenuHelpController>()
            .AsSingle()
            .NonLazy();

        //  메인 헤드 메뉴 - 임무 
        Container.Bind<MainHUDMissionMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDMissionMenuViewModelController>()
                .AsSingle();


        // 리소스 컨트롤러 
        Container.Bind<MainHUDResourceRecoveryViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDResourceRecoveryViewModelController>()
                .AsSingle();


        // 레전드 메뉴
        Container.Bind<MainHUDLegendMenuViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDLegendMenuViewModelController>()
                 .AsSingle();

        // 레전드 표창 컨트롤러
        Container.Bind<MainHUDLegendWeaponViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDLegendWeaponViewModelController>()
                 .AsSingle();

        // 레전드 표창 치장 컨트롤러
        Container.Bind<MainHUDLegendWeaponDecoViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDLegendWeaponDecoViewModelController>()
                 .AsSingle();

        // 명칭 컨트롤러
        Container.Bind<MainHUDHonorNameTagViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDHonorNameTagViewModelController>()
                 .AsSingle();

        // 룬스톤 컨트롤러
        Container.Bind<MainHUDLegendRuneDiskViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDLegendRuneDiskViewModelController>()
                 .AsSingle();

        // 명성 메뉴
        Container.Bind<MainHUDFameMenuViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDFameMenuViewModelController>()
                 .AsSingle();

        // 명성 마법인형 컨트롤러
        Container.Bind<MainHUDMagicCharMenuViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDMagicCharMenuViewModelController>()
                .AsSingle();

        // 메인 헤드 메뉴 - 제작 메뉴
        Container.Bind<MainHUDMakingMenuViewModel>()
                       .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDMakingMenuViewModelController>()
                       .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDMasteryMakingViewModel>()
                       .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDMasteryMakingViewModelController>()
                       .AsSingle();

        // 로비 룬디스크 스킬 컨트롤러
        Container.Bind<MainHudRuneDiskSkillViewModel>()
                 .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHudRuneDiskSkillViewModelController>()
                 .AsSingle();

        // 메인 로비 장식 오브젝트 컨트롤러
        Container.Bind<OrbiterDecorationViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<OrbiterDecorationViewModelController>()
                .AsSingle();

        // 메인 로비 변신 오브젝트 컨트롤러
        Container.Bind<OrbiterTransformViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<OrbiterTransformViewModelController>()
                 .AsSingle();

        // 메인 로비 미션 컨트롤러
        Container.Bind<MissionCampaignViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MissionCampaignViewModelController>()
            .AsSingle();

        Container.Bind<MissionDailyViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MissionDailyViewModelController>()
            .AsSingle();

        // 메인 헤드 메뉴 - 리소스
        Container.Bind<MainHUDResourceMenuViewModel>()
             .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDResourceMenuViewModelController>()
             .AsSingle();

        // QuestSupportTalkModel has no controller bound beside it. One instance serves every class
        // that injects it.
        Container.Bind<QuestSupportTalkModel>().AsSingle();

        // 돈
        Container.Bind<MoneyListViewModel>()
            .AsSingle();

        // NonLazy, so the money list controller is constructed during container initialization,
        // before any later resolution of MoneyListViewModel by a view.
        Container.BindInterfacesAndSelfTo<MoneyListViewModelController>()
            .AsSingle()
            .NonLazy();

        // 아이템 정보보기
        Container.Bind<ItemInfoViewModel>()
                     .AsSingle();

        Container.BindInterfacesAndSelfTo<ItemInfoViewModelController>()
            .AsSingle();

        // 아이템 정보보기 심플
        Container.Bind<ItemInfoSimpleViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<ItemInfoSimpleViewModelController>()
            .AsSingle();

        // 스크롤 뷰 아이템
        Container.Bind<ScrollViewItemFactory>()
            .AsSingle();

        // 아이템 - 출력
        Container.Bind<MainHUDItemMenuScrollViewModel>()
             .AsSingle();

        // The scroll controller is NonLazy and is also registered under its own class, unlike the
        // item help controller, which is bound by interfaces only.
        Container.BindInterfacesAndSelfTo<MainHUDItemMenuScrollViewController>()
            .AsSingle()
            .NonLazy();

        // 메인 헤드 메뉴 - 상점
        Container.Bind<MainHUDShopNormalMenuViewModel>()
            .AsSingle();

        // The shop controllers below use BindInterfacesTo without NonLazy. Each is created only
        // when one of its interfaces is resolved. For a lifecycle interface such as
        // IInitializable, if the class implements one, that happens at start-up.
        Container.BindInterfacesTo<MainHUDShopNormalMenuViewModelController>()
            .AsSingle();

        // 길드 상점 메뉴
        Container.Bind<MainHUDShopNormalViewModel>()
            .AsSingle();

        Container.BindInterfacesTo<MainHUDShopNormalViewModelController>()
            .AsSingle();

        // 명예 상점 메뉴
        Container.Bind<MainHUDShopHonorViewModel>()
            .AsSingle();

        Container.BindInterfacesTo<MainHUDShopHonorViewModelController>()
            .AsSingle();

        // 포인트 상점 메뉴
        Container.Bind<MainHUDShopPointViewModel>()
            .AsSingle();

        Container.BindInterfacesTo<MainHUDShopPointViewModelContorller>()
            .AsSingle();

        // 영혼 상점 메뉴
        Container.Bind<MainHUDShopGachaViewModel>()
            .AsSingle();

        Container.BindInterfacesTo<MainHUDShopGachaViewModelController>()
            .AsSingle();

        // 황금 상점 메뉴
        Container.Bind<MainHUDSHopGoldExchangeViewModel>()
            .AsSingle();

        Container.BindInterfacesTo<MainHUDSHopGoldExchangeViewModelController>()
            .AsSingle();

      
        // GM 메시지 
        Container.Bind<GmMessageViewModel>()
         .AsSingle();

        // The GM message controller is reachable only through its interfaces. The view model bound
        // just above it can be injected by its class.
        Container.BindInterfacesTo<GmMessageViewModelController>()
         .AsSingle();

        // 전투력 알림창
        Container.Bind<BattlePowerAlarmViewModel>()
            .AsSingle();

        // 아이템 획득 알림창
        Container.Bind<GetItemAlarmViewModel>()
            .AsSingle();

        Container.BindInterfacesTo<GetItemAlarmViewModelController>()
            .AsSingle();

        // 사망 알림
        Container.Bind<DeathNoticeViewModel>()
            .AsSingle();

        Container.BindInterfacesTo<DeathNoticeViewModelController>()
            .AsSingle();

        // 레벨업
        Container.Bind<CharacterLevelUpViewModel>()
           .AsSingle();

        Container.BindInterfacesTo<CharacterLevelUpViewModelController>()
           .AsSingle();

        // 캐릭터 메뉴 - 가방, 장비, 계승 - 아이템
        Container.BindFactory<IItemData, IItemMainAbility, ItemMainAbility.Factory>()
                .FromFactory<ItemMainAbilityFactory>();

        // RecipeItemFactory is an ordinary class bound as one shared instance, not a Zenject
        // factory binding. The ItemMainAbility binding just above is different: its product is an
        // IItemMainAbility, an interface Zenject cannot construct directly, so
        // ItemMainAbilityFactory produces it.
        Container.Bind<RecipeItemFactory>()
                .AsSingle();

        // 장비 장착 - 무기 컨트롤러
        Container.Bind<MainHUDItemMenuCraftViewModel>()
         .AsSingle();

        Container.BindInterfacesTo<MainHUDItemMenuCraftController>()
         .AsSingle()
         .NonLazy();

        // Create(Transform) on ReuseEquipSlotCell.Factory is handed to ReuseEquipSlotCellFactory,
        // the same FromFactory routing used for DetailView.
        Container.BindFactory<Transform, ReuseEquipSlotCell, ReuseEquipSlotCell.Factory>().FromFactory<ReuseEquipSlotCellFactory>();

        // 제작 메뉴
        Container.BindFactory<Transform, IObservable<Unit>, IObservable<Recipe>, IObservable<Unit>, MatterAndCraftItemView, MatterAndCraftItemView.Factory>().
            FromFactory<MatterAndCraftItemViewFactory>();

        // Custom factories matter here. This Create takes two GameObject arguments. The
        // neighbouring MatterAndCraftItemView and UxScrollViewAlarm factories also take two
        // arguments of one type, which by-type matching could not tell apart. A FromFactory class
        // receives them by position instead.
        Container.BindFactory<GameObject, GameObject, Recipe, CategoryViewInItemMenu, CategoryViewInItemMenu.Factory>().
            FromFactory<CategoryViewInItemMenuFactory>();

        // Ux 스크롤
        Container.BindFactory<GameObject, UIScrollBar, GameObject, UxScrollViewAlarm, UxScrollViewAlarm.Factory>().
            FromFactory<UxScrollViewAlarmFactory>();

        // Fx
        Container.BindFactory<UIWidget, int, RectAngleFocusFx, RectAngleFocusFx.Factory>().FromFactory<RectAngleFocusFxFactory>();

        // ScrollView Face
        Container.Bind<ReuseScrollViewFacroty>()
            .AsSingle()
            .NonLazy();

        // 가방 뷰
        Container.Bind<MainHUDItemMenuBookViewModel>()
            .AsSingle();

        // The book controller and its help controller both register their own class as well as
        // their interfaces, and both are built at start-up.
        Container.BindInterfacesAndSelfTo<MainHUDItemMenuBookController>()
            .AsSingle()
            .NonLazy();

        Container.Bind<MainHUDItemMenuBookHelpViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDItemMenuBookHelpController>()
            .AsSingle()
            .NonLazy();

        // HUDIconModel has no controller bound beside it and is one shared instance.
        Container.Bind<HUDIconModel>()
            .AsSingle();

        // 퀘스트 말풍선
        Container.BindInterfacesAndSelfTo<QuestDialogViewController>()
            .AsSingle();

        Container.Bind<QuestDialogViewModel>()
            .AsSingle();

        // 퀘스트 상호작용
        Container.BindInterfacesAndSelfTo<QuestUseViewController>()
            .AsSingle()
            .NonLazy();

        // QuestUseModel is bound with its interfaces, so consumers can depend on those instead of
        // the class. QuestUseViewController, bound just above, is NonLazy and is the eager half of
        // this pair.
        Container.BindInterfacesAndSelfTo<QuestUseModel>()
            .AsSingle();

        // 퀘스트 연출
        Container.BindInterfacesAndSelfTo<QuestCinematicController>()
            .AsSingle();

        // 초상화 코루틴
        Container.BindInterfacesAndSelfTo<PortraitViewController>()
            .AsSingle()
            .NonLazy();

        Container.Bind<PortraitViewModel>()
            .AsSingle();

        // 미니맵 컨트롤러
        Container.Bind<MiniMapViewModel>()
            .AsSingle();

        // The minimap controller is built at start-up. MiniMapViewModel is bound single just
        // above, so any class that injects it gets the same instance.
        Container.BindInterfacesAndSelfTo<MiniMapViewController>()
            .AsSingle()
            .NonLazy();

        // 카메라 패드 버튼
        Container.Bind<CameraOptionViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<CameraOptionViewController>()
            .AsSingle()
            .NonLazy();

        // VR 카메라
        Container.Bind<CameraVRViewModel>()
            .AsSingle();


        // 컨텐츠 해금 컨트롤러 
        Container.BindInterfacesAndSelfTo<UnlockContentsViewModel>()
            .AsSingle();

        // UnlockContentsViewModel is bound with its interfaces, and its controller is NonLazy, so
        // the unlock logic exists from container start.
        Container.BindInterfacesAndSelfTo<UnlockContentsViewController>()
            .AsSingle()
            .NonLazy();

        // 외부 로그인,  버전 찾기.

        Container.BindInterfacesAndSelfTo<SystemSettingLoginViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<SystemSettingLoginViewController>()
        .AsSingle()
        .NonLazy();

        // 로그인 설정 SystemSetting 

        Container.BindInterfacesAndSelfTo<LoginSettingSystemViewModel>()
            .AsSingle();

        // Each settings section from here down binds its model with BindInterfacesAndSelfTo and
        // its controller as NonLazy. Every settings controller therefore exists as soon as the
        // container initializes.
        Container.BindInterfacesAndSelfTo<LoginSettingSystemController>()
            .AsSingle()
            .NonLazy();

        // 로그인 설정 Sound 
        Container.BindInterfacesAndSelfTo<LoginSettingSoundViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<LoginSettingSoundViewModelController>()
            .AsSingle()
            .NonLazy();

		// 로그인 설정 Account 
		Container.BindInterfacesAndSelfTo<LoginSettingAccountViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<LoginSettingAccountController>()
            .AsSingle()
            .NonLazy();

        // System sound and system auto settings bind both model and controller with their
        // interfaces. Only the controllers are NonLazy.
        Container.BindInterfacesAndSelfTo<SystemSettingSoundModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<SystemSettingSoundController>()
            .AsSingle()
            .NonLazy();


        Container.BindInterfacesAndSelfTo<SystemSettingAutoModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<SystemSettingAutoController>()
            .AsSingle()
            .NonLazy();

        // SystemSettingMenuViewModel is bound by its class only, unlike the settings models around
        // it, which also register their interfaces.
        Container.Bind<SystemSettingMenuViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<SystemSettingMenuController>()
            .AsSingle()
            .NonLazy();

        // 메인 로비 - 시스템
        Container.BindInterfacesAndSelfTo<MainHUDSettingSystemViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDSettingSystemController>()
            .AsSingle()
            .NonLazy();

        // 메인 로비 -  그래픽(저사양모드)
        Container.BindInterfacesAndSelfTo<MainHUDSettingPerformanceViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDSettingPerformanceController>()
            .AsSingle()
            .NonLazy();

        // 메인 로비 - 사운드
        Container.BindInterfacesAndSelfTo<MainHUDSettingSoundViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDSettingSoundViewModelController>()
            .AsSingle()
            .NonLazy();

        // 메인 로비 - 전투
        Container.BindInterfacesAndSelfTo<MainHUDSettingBattleViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDSettingBattleController>()
            .AsSingle()
            .NonLazy();

        // 메인 로비 - AccountSetting 
        Container.BindInterfacesAndSelfTo<MainHUDSettingAccountViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<MainHUDSettingAccountController>()
            .AsSingle()
            .NonLazy();


        // 저전력 모드 컨트롤러
        Container.Bind<LowPowerModeViewModel>()
                .AsSingle();

        // The low-power mode controller is NonLazy. It is built at start-up alongside the settings
        // controllers, not when LowPowerModeView first needs its model.
        Container.BindInterfacesAndSelfTo<LowPowerModeController>()
                 .AsSingle()
                 .NonLazy();

        // 캠프파이어
        Container.Bind<CampFireModel>()
            .AsSingle();

        // 지명 알림
        Container.Bind<PlaceNameViewModel>()
            .AsSingle();

        // 연출
        Container.Bind<CinematicDirectionViewModel>()
            .AsSingle();

        // 보스 컷인
        Container.Bind<BossCutInViewModel>()
            .AsSingle();

        // 네비게이션 길 안내 컨트롤러
        Container.Bind<NavigationGuideViewModel>()
                .AsSingle();

        // 던전 메뉴 컨트롤러
        Container.Bind<DungeonMenuViewModel>()
                .AsSingle();

        // The dungeon menu controller is lazy, but the scenario dungeon controllers below are
        // NonLazy.
        Container.BindInterfacesAndSelfTo<DungeonMenuViewModelController>()
                .AsSingle();

        // 시나리오 던전 메뉴 
        Container.Bind<ScenarioDungeonViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<ScenarioDungeonViewContorller>()
                .AsSingle()
                .NonLazy();

        // 시나리오 던전 메뉴 - 디테일 정보.
        Container.Bind<ScenarioDungeonDetailViewModel>()
                .AsSingle();

        // The scenario dungeon detail controller is NonLazy, like the scenario dungeon controller
        // above it, so both exist from container start.
        Container.BindInterfacesAndSelfTo<ScenarioDungeonDetailViewController>()
                .AsSingle()
                .NonLazy();

        // 일일 던전 메뉴 
        Container.BindInterfacesAndSelfTo<DailyDungeonViewModel>()
                .AsSingle();

        // Only the concrete type is registered. NonLazy builds the instance at start-up, and it
        // can be injected only as DailyDungeonViewController.
        Container.Bind<DailyDungeonViewController>()
                .AsSingle()
                .NonLazy();

        Container.BindInterfacesAndSelfTo<DailyDungeonDetailViewModel>()
        .AsSingle();

        // 아이템 헬프 컨테이너
        Container.Bind<ItemHelpContainerView>()
             .AsSingle();

        // ItemHelpContainerView and ItemHelpContainerViewModel are both plain single bindings
        // resolved from the container.
        Container.Bind<ItemHelpContainerViewModel>()
                 .AsSingle();

        // 요정의 탑
        Container.Bind<FairyTowerViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<FairyTowerViewModelController>()
                .AsSingle();

        // 영혼의 전당
        Container.Bind<SoulBattleViewModel>()
                .AsSingle();

        Container.BindInterfacesAndSelfTo<SoulBattleViewModelController>()
                .AsSingle();

        // 영혼의 전당 - 영혼 카드 자세히 보기
        Container.Bind<SoulCardInfoViewModel>()
                .AsSingle();


        Container.BindInterfacesAndSelfTo<SoulCardInfoViewModelController>()
                .AsSingle();

        // 동료의 던전 메뉴 
        Container.Bind<PartyDungeonViewModel>()
        .AsSingle();

        // PartyDungeonView is bound as a single container object, as are PartyDungeonDetailView
        // and DungeonPartyView below. None of the three is in the constructor's prefab table.
        Container.Bind<PartyDungeonView>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<PartyDungeonViewController>()
                .AsSingle()
                .NonLazy();

        // 동료의 던전 메뉴 - 디테일 정보
        Container.Bind<PartyDungeonDetailView>()
               .AsSingle();

        Container.BindInterfacesAndSelfTo<PartyDungeonDetailViewModel>()
        .AsSingle();

        Container.BindInterfacesAndSelfTo<PartyDungeonDetailViewController>()
                .AsSingle()
                .NonLazy();

        // 던전 레벨 정보
        Container.Bind<DungeonDifficultViewModelFactory>()
                .AsSingle()
                .WhenInjectedInto(typeof(ScenarioDungeonSlotModel),
                                  typeof(DailyDungeonSlotModel),
                                  typeof(PartyDungeonSlotModel));

        // Every class in this container that asks for IConditionString receives the one
        // LevelConditionString.
        Container.Bind<IConditionString>().To<LevelConditionString>().AsSingle();

        // 던전 파티창 정보.
        Container.Bind<DungeonPartyView>()
            .AsSingle();

        // DungeonPartyController is bound before the BindData call that lists it. The order is
        // harmless, because nothing is resolved until installation ends.
        Container.BindInterfacesAndSelfTo<DungeonPartyController>()
                 .AsSingle()
                 .NonLazy();

        // MainGamePacketHandler appears in this type list and in the party member list further
        // down. It is the only type named in two of the BindData calls.
        DiContainerExtention.BindData<IDungeonPartyViewModel, IDungeonPartyViewModelSetter, DungeonPartyViewModel>(Container,
                                                                                                       (typeof(DungeonPartyView)),
                                                                                                       (typeof(DungeonPartyController)),
                                                                                                       (typeof(MainGamePacketHandler)));

        // 보드게임
        Container.Bind<BoardButtonViewModel>()
            .AsSingle();

        Container.Bind<BoardItemButtonViewModel>()
            .AsSingle();

        Container.Bind<BoardViewModel>()
            .AsSingle();

        // The three board view models above are separate singletons. The board button controller
        // is NonLazy and is registered under its class and its interfaces.
        Container.BindInterfacesAndSelfTo<BoardButtonController>()
         .AsSingle()
         .NonLazy();

        // 게임 공지
        Container.BindInterfacesAndSelfTo<MainGameNoticeViewModel>()
                 .AsSingle();

        // TopBar
        Container.Bind<TopBarViewModel>()
        .AsSingle();

        // The TopBar controller is lazy, so it is built only when first resolved.
        Container.BindInterfacesAndSelfTo<TopBarViewModelController>()
            .AsSingle();

        // 라이딩 알리미
        Container.Bind<RideGuideViewController>()
            .AsSingle()
            .NonLazy();

        Container.Bind<RideGuideViewModel>()
            .AsSingle();

        // 조작법
        Container.BindInterfacesAndSelfTo<OperatorViewController>()
            .AsSingle()
            .NonLazy();

        // OperatorViewModel is bound after its NonLazy controller. The controller is built at
        // initialization, after every binding is installed, so the order is harmless.
        Container.Bind<OperatorViewModel>()
            .AsSingle();

        // 맵 체커
        Container.Bind<BoundsInOutCheckerViewModel>()
            .AsSingle();

        // 변신 프리뷰
        Container.Bind<TransformActionViewModel>()
            .AsSingle();

        // 캐릭터 미리보기
        Container.Bind<CharacterPreviewViewModel>()
            .AsSingle();

        // The character preview pair matches CharacterPreviewView in the prefab table by name.
        Container.BindInterfacesAndSelfTo<CharacterPreviewViewModelController>()
            .AsSingle();

        // 휴식 보상
        Container.Bind<RestRewardViewModel>()
            .AsSingle();

        // 채팅창

        Container.BindFactory<IObservable<bool>, UIWidget, UIScrollView, UIGrid, ChatExtensionEmojiView,
            ChatExtensionEmojiView.Factory>();

        // The emoji and gesture factories take four arguments, and the macro and history factories
        // take two. Each list uses distinct types, so default construction with by-type argument
        // matching applies without a custom factory.
        Container.BindFactory<IObservable<bool>, UIGrid, ChatExtensionMacroView, ChatExtensionMacroView.Factory>();

        Container.BindFactory<IObservable<bool>, UIGrid, ChatExtensionHistoryView, ChatExtensionHistoryView.Factory>();

        Container.BindFactory<IObservable<bool>, UIWidget, UIScrollView, UIGrid, ChatExtensionGestureView,
            ChatExtensionGestureView.Factory>();

        // 채팅창
        DiContainerExtention.BindData<IChatViewModel, IChatViewModelSetter, ChatViewModel>(Container,
                                                                                                       (typeof(ChatView)),
                                                                                                       (typeof(ChatViewController)),
                                                                                                       (typeof(ChatExtensionView)),
                                                                                                       (typeof(ChatExtensionMacroView)),
                                                                                                       (typeof(ChatExtensionHistoryView)),
                                                                                                       (typeof(ChatExtensionGestureView)),
                                                                                                       (typeof(ChatHUDExtensionView)),
                                                                                                       (typeof(SitDownEmojiViewModelController)));
        // The chat controller is one of the types listed in the BindData call above, and here it
        // is bound by interfaces only and built at start-up.
        Container.BindInterfacesTo<ChatViewController>()
                 .AsSingle()
                 .NonLazy();

        // 보관소 - 아이템
        Container.Bind<CommonItemListViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<CommonItemListViewModelController>()
            .AsSingle();

        // 보관소 - 어빌리티
        Container.Bind<CommonAbilityListViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<CommonAbilityListViewModelController>()
            .AsSingle();

        // 자동 계승하기 컨트롤러
        Container.BindInterfacesAndSelfTo<ItemAutoInheritController>()
            .AsSingle();

        // AsTransient, like WebConnector: each injectee receives its own CharacterCircleBaseModel,
        // so no two consumers share state through this binding.
        Container.BindInterfacesAndSelfTo<CharacterCircleBaseModel>()
            .AsTransient();


        // 새로운 의상 보유 가능
        Container.BindInterfacesAndSelfTo<NewClothesViewModel>()
            .AsSingle()
            ;

        // 말풍선 컨트롤러
        Container.BindInterfacesAndSelfTo<TalkActorController>()
            .AsSingle();

        // 돈 체크 팝업 메시지 박스
        Container.Bind<MoneyCheckPopupMessageBoxViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<MoneyCheckPopupMessageBoxViewModelController>()
            .AsSingle();

        Container.Bind<MatterBuyPopupMessageBoxViewModel>()
            .AsSingle();

        // The MatterBuy popup controller is NonLazy, while the MoneyCheck popup controller just
        // above is lazy.
        Container.BindInterfacesAndSelfTo<MatterBuyPopupMessageBoxController>()
            .AsSingle()
            .NonLazy();

        // 다이아 체크 팝업 메시지 박스
        Container.Bind<DiaBuyPopupBoxViewModel>()
          .AsSingle();

        Container.BindInterfacesAndSelfTo<DiaBuyPopupBoxController>()
          .AsSingle()
          .NonLazy();

        // MailSystemViewController is bound on its own here. It is built at start-up and can be
        // injected by its class or its interfaces.
        Container.BindInterfacesAndSelfTo<MailSystemViewController>()
            .AsSingle()
            .NonLazy();

        Container.Bind<DailyQuizViewModel>()
         .AsSingle();


        // The daily quiz controller is NonLazy. DailyQuizViewModel is bound single just above, so
        // the controller and every view share one quiz model.
        Container.BindInterfacesAndSelfTo<DailyQuizViewModelController>()
            .AsSingle()
            .NonLazy();

        // 퀘스트 패키지
        Container.Bind<ShopQuestPackViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<ShopQuestPackViewController>()
            .AsSingle()
            .NonLazy();

        // 전설 알림창
        Container.Bind<AchievementAlarmViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<AchievementAlarmViewController>()
            .AsSingle()
            .NonLazy();

        // 장이 정보 (튜토리얼 퀘스트)
        Container.Bind<QuestChapterInfoViewModel>()
            .AsSingle();

        // The quest chapter info controller is NonLazy and pairs by name with QuestChapterInfoView
        // in the prefab table.
        Container.BindInterfacesAndSelfTo<QuestChapterInfoViewModelController>()
            .AsSingle()
            .NonLazy();

        // 파티 멤버.
        DiContainerExtention.BindData<IMainHudPartyMemberViewModel, IMainHudPartyMemberViewModelSetter, MainHudPartyMemberViewModel>(Container,
                                                                                                                                        (typeof(MainHudPartyMemberView)),
                                                                                                                                        (typeof(MainHudPartyMemberController)),
                                                                                                                                        (typeof(MainGamePacketHandler)));

        // Bound after the party member BindData call that lists it. Like the other controllers
        // named in those lists, it is registered by interfaces and built at start-up.
        Container.BindInterfacesTo<MainHudPartyMemberController>()
                 .AsSingle()
                 .NonLazy();

        // Create takes a Protocol.PartySlotCondition and returns a PartyMemberHudInfo, which
        // PartyMemberHudInfoFactory produces.
        Container.BindFactory<
            Protocol.PartySlotCondition,
            PartyMemberHudInfo,
            PartyMemberHudInfo.Factory>()
            .FromFactory<PartyMemberHudInfoFactory>();

        // 보스 초상화.
        DiContainerExtention.BindData<IBossPortraitViewModel, IBossPortraitViewModelSetter, BossPortraitViewModel>(Container,
                                                                                                       (typeof(BossPortraitView)),
                                                                                                       (typeof(BossPortraitViewModelController)));

        // The boss portrait controller follows the same shape as the joystick, mission, chat and
        // party member controllers: interfaces only, single and NonLazy.
        Container.BindInterfacesTo<BossPortraitViewModelController>()
                 .AsSingle()
                 .NonLazy();

        // 지명 알림
        Container.Bind<AreaViewModel>()
            .AsSingle();
        // 소식
        Container.Bind<NewsSystemViewModel>()
            .AsSingle();

        // The news system controller and the news info controller below are lazy pairs, matching
        // NewsSystemView and NewsSystemInfoView in the prefab table.
        Container.BindInterfacesAndSelfTo<NewsSystemViewController>()
            .AsSingle();

        // 제작 정보 공유
        Container.Bind<NewsSystemInfoViewModel>()
            .AsSingle();

        Container.BindInterfacesAndSelfTo<NewsSystemInfoViewController>()
            .AsSingle();

        // 보물상자 획득
        Container.Bind<OpenBoxItemViewModel>()
            .AsSingle();

        // This is the last binding. OpenBoxItemView in the prefab table pairs with this model and
        // controller by name.
        Container.BindInterfacesAndSelfTo<OpenBoxItemViewModelController>()
            .AsSingle();
    }
}
