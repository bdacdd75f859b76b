using System.Collections.Generic;
using System.Reflection;
using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// A map scene: the main game's screens, the server's notices to them, and the quest selected
/// before the scene was loaded (AccountController binds it for this installer).
/// </summary>
public class MainGameSceneInstaller : Installer<MainGameSceneInstaller>
{
    [InjectOptional] private int _selectQuestId;

    public override void InstallBindings()
    {
        MainGameUIViewInstaller.Install(Container);
        // The game's own screens that the view installer's prefab table leaves out, bound as it binds its views.
        foreach (var view in new[] { typeof(MainHUDItemMenuScrollView), typeof(MainHUDChronicleCardPossessionView), typeof(ItemInfoView),
            typeof(EventNewComerView), typeof(EventNewComerFinalRewardView), typeof(ScenarioDungeonView), typeof(ScenarioDungeonDetailView), typeof(MainHudRuneDiskSkillView),
            typeof(MissionView), typeof(MissionTutorialGuideView), typeof(ActionView), typeof(AreaView), typeof(MainHUDLegendRuneDiskView),
            typeof(SystemMessageLoginView) })
        {
            Container.Bind(view).AsSingle().NonLazy();
            Container.Bind<System.IDisposable>().FromMethod(c => (System.IDisposable)c.Container.Resolve(view)).AsCached();
        }
        // The material purchase popup's and the item detail's prefabs carry their components.
        Resources.Load<MatterBuyPopupMessageBoxMono>("UI/View/MainGame/MatterBuyPopupMessageBoxView");
        Resources.Load<DetailView>("UI/View/MainGame/DetailView");
        Container.Bind<ICamera>().FromMethod(c =>
        {
            var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            // As the scene places it: above the map's origin, looking down on the ground at 45 degrees.
            camera.transform.position = new Vector3(0, 20, -20);
            camera.transform.rotation = Quaternion.Euler(45, 0, 0);
            c.Container.InstantiateComponent<PostProcessController>(camera);
            return c.Container.InstantiateComponent<CameraController>(camera);
        }).AsSingle();
        Container.Bind<QuestModel>().WithId("MAIN").FromMethod(c =>
        {
            var model = c.Container.Instantiate<QuestModel>();
            model.SelectQuestId.Value = _selectQuestId;
            var questInfoFactory = c.Container.Resolve<QuestInfo.Factory>();
            foreach (var quest in ((UnitBase) c.Container.ResolveId<IUnit>("MAIN")).QuestProgress.Values)
                model.AddQuest(new KeyValuePair<int, IQuestInfo>(quest._iQuestId, questInfoFactory.Create(quest._iQuestId, quest._kProgressValue, false, false)));
            return model;
        }).AsSingle();
        Container.BindInterfacesAndSelfTo<ContentsSelectModel>().AsSingle();
        Container.Bind<AutoAttackModel>().AsSingle();
        Container.BindInterfacesAndSelfTo<ActorResources>().AsSingle();
        Container.Bind<ModelPanelEntryLocator>().AsSingle();
        Container.Bind<MainActor>().FromMethod(c => c.Container.Resolve<ActorResources>().SpawnMainActor()).AsSingle();
        Container.BindInterfacesAndSelfTo<MainGamePacketHandler>().AsSingle();
        Container.BindInterfacesAndSelfTo<UnitPacketHandler>().AsSingle();
        Container.BindInterfacesAndSelfTo<ChatModel>().AsSingle();
        Container.BindInterfacesAndSelfTo<MessageDispatcher>().AsSingle();
        Container.BindInterfacesAndSelfTo<AccountController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<TransitModel>().AsSingle();
        Container.BindFactory<int, Protocol.QeustInstance_, bool, bool, QuestInfo, QuestInfo.Factory>();
        Container.BindInterfacesAndSelfTo<TransitController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<QuestController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<SelectedQuestController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<QuestMapMoveController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<AchievementController>().AsSingle();
        Container.BindInterfacesAndSelfTo<TutorialGuideController>().AsSingle().NonLazy();

        // Taps on the world (NGUI's fall-through object takes what no widget takes) and the gamepad move the main actor.
        Container.BindInterfacesAndSelfTo<BehaviourTreeModel>().AsSingle();
        Container.Bind<TargetingModel>().WithId("MAIN").FromMethod(c => c.Container.Resolve<MainActor>().Container.Resolve<TargetingModel>());
        Container.BindInterfacesAndSelfTo<TouchSelectController>().AsSingle();
        Container.BindInterfacesTo<JoystickController>().AsSingle();
        UIEventListener.Get(UICamera.fallThrough = new GameObject("World")).onClick = _ => Container.Resolve<TouchSelectController>().Touched(UICamera.currentTouch.pos);
        // The scene's objects: Unity's map scene holds them with their fields wired, here they are made from blank prefabs.
        Container.Bind<MiniMapIconModel>().AsSingle();
        // As the scene sets the minimap camera: turned to look straight down, orthographic, 20 units each way from the unit.
        var miniMap = Resources.Load<MiniMapCamera>(nameof(MiniMapCamera));
        miniMap.transform.rotation = Quaternion.Euler(90, 0, 0);
        // Its lens is the camera on its own object, which follows the unit: its position is the minimap's centre.
        var lens = miniMap.gameObject.AddComponent<Camera>();
        typeof(MiniMapCamera).GetField("_camera", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(miniMap, lens);
        lens.orthographic = true;
        lens.orthographicSize = 20;
        Container.Bind<MiniMapCamera>().FromMethod(c => SceneObject<MiniMapCamera>(c.Container)).AsSingle().NonLazy();
        Container.Bind<NamePanelUiRootComponent>().FromMethod(c => SceneObject<NamePanelUiRootComponent>(c.Container)).AsSingle();
        Container.Bind<DamagePanelUiRootComponent>().FromMethod(c => SceneObject<DamagePanelUiRootComponent>(c.Container)).AsSingle();
        Container.Bind<LocalizeBroadCaster>().FromMethod(c => c.Container.InstantiateComponent<LocalizeBroadCaster>(new GameObject("UI Root", typeof(UIRoot)))).AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<BottomHudMenuViewModel>().AsSingle();
        Container.BindInterfacesAndSelfTo<BottomHudMenuViewModelController>().AsSingle().NonLazy();
        Container.Bind(typeof(BottomHudMenuView), typeof(System.IDisposable), typeof(IInitializable)).To<BottomHudMenuView>().AsSingle().NonLazy();
        Container.Bind<ActionViewModel>().AsSingle();
        Container.BindInterfacesAndSelfTo<ActionViewsVisibleController>().AsSingle().NonLazy();
        Container.BindInterfacesAndSelfTo<MainResponseResultReviceController>().AsSingle().NonLazy();
        // The campfire's exp panel, a view that the view installer's prefab table leaves out.
        Container.BindInterfacesAndSelfTo<CampFireExpViewModel>().AsSingle();
        Container.Bind(typeof(CampFireExpView), typeof(System.IDisposable)).To<CampFireExpView>().AsSingle().NonLazy();
        // The camera options are a view placed in the scene: the engine runs its Start on the scene's first frame, unless the scene is gone.
        Container.Bind(typeof(CameraOptionView), typeof(System.IDisposable)).To<CameraOptionView>().AsSingle().NonLazy();
        Container.Bind<System.IDisposable>().FromInstance(Observable.NextFrame()
            .Subscribe(_ => typeof(CameraOptionView).GetMethod("Start", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Container.Resolve<CameraOptionView>(), null)));
    }

    static T SceneObject<T>(DiContainer container) where T : Component
    {
        var instance = container.InstantiatePrefab(Resources.Load<T>(typeof(T).Name).gameObject);
        instance.name = typeof(T).Name;
        return instance.GetComponent<T>();
    }
}
