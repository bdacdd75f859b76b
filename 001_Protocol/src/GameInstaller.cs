using System;
using System.IO;
using System.Linq;
using AssetBundles;
using Network;
using UnityEngine;
using Zenject;

/// <summary>
/// Binds, for the whole run, what the game's classes need and no other installer binds: the
/// server session (pointed at the address in Assets/Settings.txt) and its dispatcher, the lobby
/// calls, the tables, the scene manager, the main unit and the account's models.
/// </summary>
public class GameInstaller : Installer<GameInstaller>
{
    public const string SettingsPath = "Assets/Settings.txt";

    // Quids count from this date on the client and on the server.
    public static readonly DateTime QuidEpoch = new DateTime(2020, 1, 1);

    public override void InstallBindings()
    {
        var settings = File.ReadAllLines(SettingsPath)
            .Where(line => line.Contains('=') && !line.StartsWith("#"))
            .ToDictionary(line => line.Split('=')[0].Trim(), line => line.Substring(line.IndexOf('=') + 1).Trim());
        Quid.Initialize(QuidEpoch, 2);

        Container.BindInterfacesAndSelfTo<Invoker>().AsSingle();
        Container.BindInterfacesAndSelfTo<SessionController>().AsSingle();
        Container.BindInterfacesAndSelfTo<Session>().FromMethod(c =>
        {
            var session = c.Container.Instantiate<Session>();
            session.SetAddress(settings["server.host"], int.Parse(settings["server.port"]));
            session.KeepConnection = true;
            session.Connect();
            return session;
        }).AsSingle();
        Container.BindInterfacesAndSelfTo<Dispatcher>().AsSingle();
        Container.Bind<Protocol.Lobby>().AsSingle();

        Container.BindInterfacesAndSelfTo<TableLoader>().AsSingle();
        Container.Bind<SceneLoadingModel>().AsSingle();
        Container.Bind<UnitySceneManager>()
            .FromMethod(c => c.Container.InstantiateComponent<UnitySceneManager>(new GameObject(nameof(UnitySceneManager))))
            .AsSingle();
        Container.Bind<PatchModel>().FromMethod(_ =>
        {
            var model = new PatchModel();
            model.Data.Value.bundleDownUrl = settings["patch.url"];
            return model;
        }).AsSingle();

        Container.Bind<IUnit>().WithId("MAIN").To<UnitBase>().AsSingle();
        Container.Bind<Model.Account>().AsSingle();
        Container.Bind<Model.History>().AsSingle();
        Container.Bind<Model.CardShopCandidateModel>().AsSingle();
    }
}
