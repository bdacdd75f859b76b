using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;
using UniRx;
using Zenject;

// The map scene as the program starts it: the joins its installers make for the scene's objects and the actors.
public class MapSceneTests : IDisposable
{
    readonly GameServer.Server _server;
    readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    static string RepoDir([CallerFilePath] string path = "") => Path.GetDirectoryName(Path.GetDirectoryName(path));

    public MapSceneTests()
    {
        var assets = Path.Combine(RepoDir(), "Assets");
        _server = new GameServer.Server(0, Path.Combine(assets, "_AssetBundles/Tables"));
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var patchPort = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();
        Directory.CreateDirectory(Path.Combine(_dir, "patch/AssetBundles", Utility.GetPlatformName()));
        new GameServer.PatchServer(patchPort, Path.Combine(_dir, "patch"));
        Directory.CreateDirectory(Path.Combine(_dir, "Assets"));
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/_AssetBundles"), Path.Combine(assets, "_AssetBundles"));
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/Resources"), Path.Combine(assets, "Resources"));
        File.WriteAllText(Path.Combine(_dir, "Assets/Settings.txt"), File.ReadAllText(Path.Combine(assets, "Settings.txt"))
            .Replace("server.port=7000", "server.port=" + _server.Port).Replace(":7001/", ":" + patchPort + "/"));
        Program.Start(Path.Combine(_dir, "Assets"));
    }

    public void Dispose()
    {
        Engine.SceneLoadRequested -= Program.LoadScene;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
        Engine.RunFrame();
        var project = ProjectContext.Instance;
        project.Container.Resolve<Network.ISession>().Reset();
        UnityEngine.Object.DestroyImmediate(project.Container.Resolve<UnitySceneManager>().gameObject);
        UnityEngine.Object.DestroyImmediate(project.gameObject);
        Directory.Delete(_dir, true);
    }

    static void RunUntil(string line, Func<bool> done)
    {
        if (line != null) Program.Run(line.Split(' ', 3));
        for (var end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(5))
        {
            Assert.True(DateTime.Now < end, "timed out");
            Engine.RunFrame();
        }
    }

    // From the title, a new character, up to its start map, as the README's commands go.
    static void EnterMap()
    {
        RunUntil(null, () => GameObject.Find("/UIViews/MainTitleView/TouchTheScreen") != null);
        RunUntil("type UIViews/MainTitleView/InputId tester", () => true);
        RunUntil("click UIViews/MainTitleView/TouchTheScreen", () => GameObject.Find("/UIViews/CharacterListView") != null);
        foreach (var line in new[] { "click UIViews/CharacterListView/Slots/Slot0", "click UIViews/CharacterListView/Classes/670000001", "type UIViews/CharacterListView/InputName Hero" })
            RunUntil(line, () => true);
        RunUntil("click UIViews/CharacterListView/ButtonStart", () => GameObject.Find("/UIViews/IntroMovieView") != null);
        var login = Program.Scene;
        RunUntil("click UIViews/IntroMovieView/ButtonSkip", () => Program.Scene != login);
    }

    static DiContainer Scene => Program.Scene.Container;

    static string[] Visible(string root) => GameObject.Find(root).transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name).ToArray();

    [Fact]
    public void LoadingPanelShowsWhileTheMapLoadsThenItsViewsAreShown()
    {
        var shownAtEnd = false;
        ProjectContext.Instance.Container.Resolve<SceneLoadingModel>().ProgressProperty.Where(p => p >= 1)
            .Subscribe(_ => shownAtEnd = Visible("/ProjectContext/UIViews").Contains("LoadingPanelView"));
        EnterMap();
        Engine.RunFrame();
        Assert.True(shownAtEnd);
        Assert.Contains("CameraOptionView", Visible("/UIViews"));
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        Assert.DoesNotContain("LoadingPanelView", Visible("/ProjectContext/UIViews"));
    }

    [Fact]
    public void TapOnTheGroundWalksTheMainActorThere()
    {
        EnterMap();
        var main = Scene.Resolve<MainActor>();
        Assert.Same(Scene.Resolve<AutoAttackModel>(), main.AutoAttackModel);
        UICamera.Tap(new Vector2(740, 360));
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        Assert.Equal(4.5f, main.Model.GameObject.transform.position.x, 1);
    }

    [Fact]
    public void ActorsGetTheirPanelsAndIconsAndALanguageChangeReachesTheViews()
    {
        EnterMap();
        var actors = Scene.Resolve<IActorResources>();
        RunUntil(null, () => actors.GetActorQuidList().Select(actors.Find).Any(a => a.ActorUnit.UnitType == Protocol.UNIT_TYPE.NPC));
        var all = actors.GetActorQuidList().Select(actors.Find).ToList();
        Assert.Equal(all.Count, GameObject.Find("/NamePanelUiRootComponent").transform.childCount);
        Assert.Equal(all.Count, GameObject.Find("/DamagePanelUiRootComponent").transform.childCount);
        Assert.Contains("DamagePanel_MainActor(Clone)", Visible("/DamagePanelUiRootComponent"));
        Assert.All(all.Where(a => a.ActorUnit.UnitType != Protocol.UNIT_TYPE.PC),
            a => Assert.True(Scene.Resolve<MiniMapIconModel>().TryGetIconInfo(a.Model.GameObject.transform, out _)));
        var linked = 0;
        var linker = new GameObject("Linker").AddComponent<LocalizeActionLinker>();
        linker.transform.SetParent(GameObject.Find("/UIViews").transform);
        linker.SetLocalizeAction(() => linked++);
        Localization.Set("English", null);
        Assert.Equal(1, linked);
    }

    [Fact]
    public void ContactWithACampfireShowsTheExpPanelAndItsEndFadesItOut()
    {
        EnterMap();
        var campFire = Scene.Resolve<CampFireModel>();
        campFire.ContactObjectId.Value = 1;
        Engine.RunFrame();
        Assert.Equal("0/100", GameObject.Find("/UIViews/CampFireExpView/Parents/Label_Value").GetComponent<UILabel>().text);
        campFire.ContactObjectId.Value = 0;
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        Assert.DoesNotContain("CampFireExpView", Visible("/UIViews"));
    }
}
