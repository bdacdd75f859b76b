/*
 * Builds the project-wide container in one pass. It parses the settings file first and initializes
 * quids from the epoch, then registers bindings; the session, the patch model and the table root
 * draw on those settings and the data path. Most bindings are single shared instances created on
 * first resolve, but the popup message box view and the loading panel are created as soon as the
 * container starts. The main unit is bound under the id MAIN, and the inventory storage is taken
 * from it.
 */
using System;
using System.IO;
using System.Linq;
using AssetBundles;
using Network;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds, for the whole run, what the game's classes need and no other installer binds: the
/// server session (pointed at the address in the project's Assets/Settings.txt) and its
/// dispatcher, the lobby calls, the tables, the scene manager, the main unit and the account's
/// models.
/// </summary>
public class GameInstaller : Installer<GameInstaller>
{
    // Quids count from this date on the client and on the server.
    public static readonly DateTime QuidEpoch = new DateTime(2020, 1, 1);

    public override void InstallBindings()
    {
        // Lines without '=', or starting with '#', are skipped. The key is the text before the
        // first '=' and the value is everything after it, both trimmed, so "a = b=c" maps a to
        // "b=c". A repeated key makes ToDictionary throw.
        var settings = File.ReadAllLines(Path.Combine(Application.dataPath, "Settings.txt"))
            .Where(line => line.Contains('=') && !line.StartsWith("#"))
            .ToDictionary(line => line.Split('=')[0].Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());
        Quid.Initialize(QuidEpoch, 2);
        Container.BindInstance(settings).WithId("Settings");

        Container.BindInterfacesAndSelfTo<Invoker>().AsSingle();
        Container.BindInterfacesAndSelfTo<SessionController>().AsSingle();
        Container.BindInterfacesAndSelfTo<Session>().FromMethod(c =>
        {
            var session = c.Container.Instantiate<Session>();
            // The session connects when it is first resolved; a missing server.host or server.port
            // key, or a port that is not an integer, throws here.
            session.SetAddress(settings["server.host"], int.Parse(settings["server.port"]));
            session.KeepConnection = true;
            session.Connect();
            return session;
        }).AsSingle();
        Container.BindInterfacesAndSelfTo<Dispatcher>().AsSingle();
        Container.Bind<Protocol.Lobby>().AsSingle();

        // Tables are read relative to the folder that contains the data path.
        Container.BindInstance(Path.GetDirectoryName(Application.dataPath)).WithId("TableRoot");
        Container.BindInterfacesAndSelfTo<TableLoader>().AsSingle();
        Container.Bind<SceneLoadingModel>().AsSingle();
        // The scene manager lives on its own new GameObject, with its injections filled.
        Container.Bind<UnitySceneManager>()
            .FromMethod(c => c.Container.InstantiateComponent<UnitySceneManager>(new GameObject(nameof(UnitySceneManager))))
            .AsSingle();
        Container.Bind<PatchModel>().FromMethod(_ =>
        {
            var model = new PatchModel();
            // The patch model takes its bundle download address from patch.url.
            model.Data.Value.bundleDownUrl = settings["patch.url"];
            return model;
        }).AsSingle();

        Container.BindInterfacesAndSelfTo<Timing>().AsSingle();
        Container.Bind<Bundle.IService>().To<AssetDatabaseService>().AsSingle();
        Container.BindInterfacesAndSelfTo<PoolManager>().AsSingle();
        Container.BindInterfacesAndSelfTo<ResourceFromPool>().AsSingle();
        Container.BindInterfacesAndSelfTo<PopupMessageBoxModel>().AsSingle();
        // NonLazy creates the view when the container starts, even if nothing asks for it.
        Container.Bind<PopupMessageBoxView>().AsSingle().NonLazy();
        Container.Bind<Model.SystemMessageService>().AsSingle();
        Container.Bind<GlobalConfig>().AsSingle();
        Container.Bind<TutorialGuideModel>().AsSingle();
        Container.Bind<RedDotModel>().AsSingle();
        Container.Bind<Model.DeviceModel>().AsSingle();
        Container.BindInterfacesAndSelfTo<NativeService>().AsSingle();
        Container.BindInterfacesAndSelfTo<NativeController>().AsSingle();
        Container.BindInterfacesAndSelfTo<AtlasBundlePool>().AsSingle();
        Container.BindInterfacesAndSelfTo<Bundle.AssetPathUtil>().AsSingle();
        Container.Bind<AssetBundles.Model.Patch>().AsSingle();
        Container.BindInterfacesAndSelfTo<HttpPatchService>().AsSingle();

        Container.Bind<IUnit>().WithId("MAIN").To<UnitBase>().AsSingle();
        // Not single: each resolve reads InventoryStorage from the MAIN unit.
        Container.Bind<InventoryStorage>().FromMethod(c => c.Container.ResolveId<IUnit>("MAIN").InventoryStorage);
        Container.BindInterfacesAndSelfTo<UnitPlayerPrefsController>().AsSingle();
        Container.Bind<Model.EnterCountModel>().AsSingle();
        Container.Bind<ClearRecoredModel>().WithId("MAIN").AsSingle();
        Container.Bind<CoolTimeModel>().WithId("MAIN").AsSingle();
        Container.BindInterfacesAndSelfTo<BookModel>().AsSingle();
        Container.BindInterfacesAndSelfTo<QuizInfoModel>().AsSingle();
        Container.BindInterfacesAndSelfTo<SanctumStateModel>().AsSingle();
        Container.Bind<Model.Account>().AsSingle();
        Container.Bind<Model.History>().AsSingle();
        Container.Bind<Model.CardShopCandidateModel>().AsSingle();
        // The loading panel is shown over every scene load.
        Container.BindInterfacesAndSelfTo<CullDespawnedPoolBridge>().AsSingle();
        // It is also bound as IDisposable to the same instance, so Zenject disposes the panel with
        // the container; NonLazy creates it at startup.
        Container.Bind(typeof(LoadingPanelView), typeof(IDisposable)).To<LoadingPanelView>().AsSingle().NonLazy();
        Container.Bind<ChannelInfos>().AsSingle();
        Container.Bind<ExteriorStorageModel>().AsSingle();
    }
}
