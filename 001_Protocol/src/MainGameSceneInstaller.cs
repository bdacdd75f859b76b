using System.Collections.Generic;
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
            typeof(EventNewComerView), typeof(ScenarioDungeonView), typeof(ScenarioDungeonDetailView), typeof(MainHudRuneDiskSkillView) })
        {
            Container.Bind(view).AsSingle().NonLazy();
            Container.Bind<System.IDisposable>().FromMethod(c => (System.IDisposable)c.Container.Resolve(view)).AsCached();
        }
        // The material purchase popup's prefab carries the component that binds its widgets.
        Resources.Load<MatterBuyPopupMessageBoxMono>("UI/View/MainGame/MatterBuyPopupMessageBoxView");
        Container.Bind<ICamera>().FromMethod(c =>
        {
            var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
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
        Container.BindInterfacesAndSelfTo<TutorialGuideController>().AsSingle().NonLazy();
    }
}
