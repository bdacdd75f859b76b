using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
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
        Directory.CreateDirectory(Path.Combine(_dir, "Assets"));
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/_AssetBundles"), Path.Combine(assets, "_AssetBundles"));
        File.WriteAllText(Path.Combine(_dir, "Assets/Settings.txt"),
            File.ReadAllText(Path.Combine(assets, "Settings.txt")).Replace("server.port=7000", "server.port=" + _server.Port));
        Program.Start(Path.Combine(_dir, "Assets"));
        Program.Login("tester");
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

    static DiContainer Scene => Program.Scene.Container;

    static string[] Visible(string root) => GameObject.Find(root).transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name).ToArray();

    [Fact]
    public void LoadingPanelShowsWhileTheMapLoadsThenItsViewsAreShown()
    {
        var shownAtEnd = false;
        ProjectContext.Instance.Container.Resolve<SceneLoadingModel>().ProgressProperty.Where(p => p >= 1)
            .Subscribe(_ => shownAtEnd = Visible("/ProjectContext/UIViews").Contains("LoadingPanelView"));
        Program.CreateCharacter(670000001, "Hero");
        Engine.RunFrame();
        Assert.True(shownAtEnd);
        Assert.Contains("CameraOptionView", Visible("/UIViews"));
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        Assert.DoesNotContain("LoadingPanelView", Visible("/ProjectContext/UIViews"));
    }

    [Fact]
    public void TapOnTheGroundWalksTheMainActorThere()
    {
        Program.CreateCharacter(670000001, "Hero");
        var main = Scene.Resolve<MainActor>();
        Assert.Same(Scene.Resolve<AutoAttackModel>(), main.AutoAttackModel);
        ((UnitBase)main.ActorUnit).HP = 100; // the unit's state at entry is issue 20's
        UICamera.Tap(new Vector2(740, 360));
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        Assert.Equal(4.5f, main.Model.GameObject.transform.position.x, 1);
    }

    [Fact]
    public void ActorsGetTheirPanelsAndALanguageChangeReachesTheViews()
    {
        Program.CreateCharacter(670000001, "Hero");
        Assert.Equal(new[] { "NamePanel(Clone)" }, Visible("/NamePanelUiRootComponent"));
        Assert.Equal(new[] { "DamagePanel_MainActor(Clone)" }, Visible("/DamagePanelUiRootComponent"));
        var linked = 0;
        var linker = new GameObject("Linker").AddComponent<LocalizeActionLinker>();
        linker.transform.SetParent(GameObject.Find("/UIViews").transform);
        linker.SetLocalizeAction(() => linked++);
        Localization.Set("English", null);
        Assert.Equal(1, linked);
    }
}
