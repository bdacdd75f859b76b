using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;
using Zenject;

// The program as it starts: the game's installers, the login scene, and the stand-in server.
public class StartTests : IDisposable
{
    readonly GameServer.Server _server;
    readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    static string RepoDir([CallerFilePath] string path = "") => Path.GetDirectoryName(Path.GetDirectoryName(path));

    public StartTests()
    {
        var assets = Path.Combine(RepoDir(), "Assets");
        _server = new GameServer.Server(0, Path.Combine(assets, "_AssetBundles/Tables"));
        Directory.CreateDirectory(Path.Combine(_dir, "Assets"));
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/_AssetBundles"), Path.Combine(assets, "_AssetBundles"));
        File.WriteAllText(Path.Combine(_dir, "Assets/Settings.txt"),
            File.ReadAllText(Path.Combine(assets, "Settings.txt")).Replace("server.port=7000", "server.port=" + _server.Port));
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

    [Fact]
    public void NewCharacterIsCreatedAndEntersItsStartMap()
    {
        Program.Start(Path.Combine(_dir, "Assets"));
        var login = Program.Scene;
        Program.Login("tester");
        Program.CreateCharacter(670000001, "HeroOfTheNorthernLands");
        Assert.NotSame(login, Program.Scene);

        var unit = Program.Scene.Container.ResolveId<IUnit>("MAIN");
        Assert.Equal("HeroOfTheN", unit.Name);
        Assert.Equal(670000001, unit.ClassNo);
        Assert.Equal(1, unit.MapNo);
        Assert.Same(unit, Program.Scene.Container.Resolve<MainActor>().ActorUnit);
    }
}
