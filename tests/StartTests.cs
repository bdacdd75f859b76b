/*
 * Each test gets a temporary directory whose Settings.txt points at an in-process game server and
 * two patch servers on free ports. It then drives Program through Run, Shown, Text and Until.
 * LogIn, Create and EnterNewCharacter build on one another, so tests can start at the title, the
 * intro or the map. Dispose calls Stop, which unloads the scene and destroys the project context
 * and pools, and then deletes the directory.
 */
using System;
using Protocol;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;
using Zenject;

// The program as it starts: the game's installers, the login scene, the stand-in server and its
// patch download, driven through the screens' widgets as the README does.
public partial class StartTests : IDisposable
{
    readonly GameServer.Server _server;
    /// <summary>
    /// xUnit makes a new instance for each test, so each test gets its own random directory.
    /// </summary>
    readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
    readonly string _bundles;

    /// <summary>
    /// CallerFilePath supplies this source file's path. Two GetDirectoryName steps go from
    /// tests/StartTests.cs up to the repository root.
    /// </summary>
    static string RepoDir([CallerFilePath] string path = "") => Path.GetDirectoryName(Path.GetDirectoryName(path));

    static int FreePort()
    {
        // Port 0 lets the system pick a port. The listener is stopped before returning, so a patch
        // server can bind to it.
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public StartTests()
    {
        var assets = Path.Combine(RepoDir(), "Assets");
        // The game server is also given port 0, and its real port is read back from _server.Port.
        _server = new GameServer.Server(0, Path.Combine(assets, "_AssetBundles/Tables"));
        var patchPort = FreePort();
        var areaPort = FreePort();
        // Bundles written here are served by the patch server, whose root is the patch folder.
        _bundles = Directory.CreateDirectory(Path.Combine(_dir, "patch/AssetBundles", Utility.GetPlatformName())).FullName;
        new GameServer.PatchServer(patchPort, Path.Combine(_dir, "patch"));
        new GameServer.PatchServer(areaPort, Path.Combine(RepoDir(), "stubs/GameServer/Area"));
        Directory.CreateDirectory(Path.Combine(_dir, "Assets"));
        // Tables and resources are linked rather than copied into the temporary Assets folder.
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/_AssetBundles"), Path.Combine(assets, "_AssetBundles"));
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/Resources"), Path.Combine(assets, "Resources"));
        // Only the ports are rewritten; for example ":7001/" becomes ":" + patchPort + "/".
        File.WriteAllText(Path.Combine(_dir, "Assets/Settings.txt"), File.ReadAllText(Path.Combine(assets, "Settings.txt"))
            .Replace("server.port=7000", "server.port=" + _server.Port).Replace(":7001/", ":" + patchPort + "/").Replace(":7002/", ":" + areaPort + "/"));
    }

    public void Dispose()
    {
        Stop();
        Directory.Delete(_dir, true);
    }

    static void Stop()
    {
        // Unhooking Program.LoadScene keeps the load of "Empty" from going through Program.
        Engine.SceneLoadRequested -= Program.LoadScene;
        UnityEngine.SceneManagement.SceneManager.LoadScene("Empty");
        // One frame lets the scene load take effect before the project context is torn down.
        Engine.RunFrame();
        var project = ProjectContext.Instance;
        // The session is reset before the objects holding it are destroyed.
        project.Container.Resolve<Network.ISession>().Reset();
        UnityEngine.Object.DestroyImmediate(project.Container.Resolve<UnitySceneManager>().gameObject);
        UnityEngine.Object.DestroyImmediate(project.gameObject);
        // The pools outlive scenes, as they do for a whole run, so their models go with the run.
        foreach (var pool in PathologicalGames.PoolManager.Pools.Values)
            UnityEngine.Object.DestroyImmediate(pool.gameObject);
    }

    /// <summary>
    /// Splits into at most three parts: verb, path and rest. For example "type …/InputName
    /// Classless" gives the name as the third part, and a rest containing spaces stays whole.
    /// </summary>
    static void Run(string line) => Program.Run(line.Split(' ', 3));

    /// <summary>
    /// The leading "/" makes Find match from the scene root.
    /// </summary>
    static GameObject Shown(string path) => GameObject.Find("/" + path);

    /// <summary>
    /// Returns null when the object is not shown, so waits can test for a label's absence.
    /// </summary>
    static string Text(string path) => Shown(path)?.GetComponent<UILabel>().text;

    /// <summary>
    /// Checks done before each frame, sleeps 5 ms between frames, and fails the test with "timed
    /// out" after 10 seconds.
    /// </summary>
    static void Until(Func<bool> done)
    {
        for (var end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(5))
        {
            Assert.True(DateTime.Now < end, "timed out");
            Engine.RunFrame();
        }
    }

    // From the patch screen to the title, and the list of the account's characters.
    void LogIn(string id)
    {
        Program.Start(Path.Combine(_dir, "Assets"));
        Until(() => Shown("UIViews/MainTitleView/TouchTheScreen") != null);
        Run("type UIViews/MainTitleView/InputId " + id);
        Run("click UIViews/MainTitleView/TouchTheScreen");
        // The preloader is already showing right after the touch, before the character list
        // arrives.
        Assert.True(MNP.IsPreloaderShown);
        Until(() => Shown("UIViews/CharacterListView") != null);
    }

    // A new character in the first slot, up to the intro that follows its creation.
    void Create(string id, string name)
    {
        LogIn(id);
        Run("click UIViews/CharacterListView/Slots/Slot0");
        Run("click UIViews/CharacterListView/Classes/670000001");
        Run("type UIViews/CharacterListView/InputName " + name);
        Run("click UIViews/CharacterListView/ButtonStart");
        Until(() => Shown("UIViews/IntroMovieView") != null);
    }

    /// <summary>
    /// The slot label reads the name followed by " Lv." and the level, or is empty for a free slot.
    /// </summary>
    static string SlotText(int slot) => Text("UIViews/CharacterListView/Slots/Slot" + slot + "/Label");

    // The client started again on the same server: the account's first character, listed as slot, enters its map.
    void EnterAgain(string id, string slot)
    {
        // Stops the running client first, so the next login starts from a fresh project context.
        Stop();
        LogIn(id);
        var login = Program.Scene;
        Until(() => SlotText(0) == slot);
        Run("click UIViews/CharacterListView/Slots/Slot0");
        Run("click UIViews/CharacterListView/ButtonStart");
        Until(() => Program.Scene != login);
    }

    // A new character of the first class in the first slot, through its map's loading.
    void EnterNewCharacter(string id, string name)
    {
        Create(id, name);
        var login = Program.Scene;
        Run("click UIViews/IntroMovieView/ButtonSkip");
        Until(() => Program.Scene != login);
    }

    [Fact]
    public void NewCharacterIsCreatedAndAReturningUserSelectsIt()
    {
        EnterNewCharacter("tester", "HeroOfTheNorthernLands");

        var unit = Program.Scene.Container.ResolveId<IUnit>("MAIN");
        // The 22-character name is kept to its first 10 characters: "HeroOfTheNorthernLands"
        // becomes "HeroOfTheN".
        Assert.Equal("HeroOfTheN", unit.Name);
        Assert.Equal(670000001, unit.ClassNo);
        Assert.Equal(1, unit.MapNo);
        Assert.Same(unit, Program.Scene.Container.Resolve<MainActor>().ActorUnit);

        Stop();
        LogIn("tester");
        var login = Program.Scene;
        Until(() => SlotText(0) == "HeroOfTheN Lv.1");
        // A character with no class clicked is refused.
        Run("click UIViews/CharacterListView/Slots/Slot1");
        Run("type UIViews/CharacterListView/InputName Classless");
        Run("click UIViews/CharacterListView/ButtonStart");
        Until(() => Text("ProjectContext/UIViews/PopupMessageBoxView/Text") == "That class can't be chosen.");
        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonOk");
        Run("click UIViews/CharacterListView/Slots/Slot0");
        Run("click UIViews/CharacterListView/ButtonStart");
        Until(() => Program.Scene != login);
        // The selected character is the same unit as the one created earlier, matched by Quid.
        Assert.Equal(unit.Quid, Program.Scene.Container.ResolveId<IUnit>("MAIN").Quid);

        // After a reconnect the account logs in again, and the server, which knows the character, puts it back in its map.
        var map = Program.Scene;
        // Disconnecting the session from the client side triggers the relogin that is awaited
        // next.
        ProjectContext.Instance.Container.Resolve<Network.ISession>().Disconnect();
        Until(() => Program.Scene != map);
        Assert.Equal(unit.Quid, Program.Scene.Container.Resolve<MainActor>().ActorUnit.Quid);
    }

    [Fact]
    public void AListedCharacterIsDeleted()
    {
        Create("tester", "Doomed");
        Stop();
        LogIn("tester");
        Until(() => SlotText(0) == "Doomed Lv.1");
        Run("click UIViews/CharacterListView/Slots/Slot0");
        Run("click UIViews/CharacterListView/ButtonDelete");
        // An empty label shows that the slot has been freed.
        Until(() => SlotText(0) == "");
    }

    [Fact]
    public void ARefusedLoginShowsThePopupAndItsOkGoesBackToTheTitle()
    {
        Program.Start(Path.Combine(_dir, "Assets"));
        Until(() => Shown("UIViews/MainTitleView/TouchTheScreen") != null);
        // With no third part the id is empty, and the server refuses the login with
        // InvalidAccessToken.
        Run("type UIViews/MainTitleView/InputId");
        Run("click UIViews/MainTitleView/TouchTheScreen");
        Until(() => Shown("ProjectContext/UIViews/PopupMessageBoxView") != null);
        Assert.Equal("Disconnected (InvalidAccessToken). Back to the title screen.", Text("ProjectContext/UIViews/PopupMessageBoxView/Text"));

        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonOk");
        // The "frames" command lets the popup's close and any scene change take effect before the
        // checks that follow.
        Run("frames");
        Assert.Null(Shown("ProjectContext/UIViews/PopupMessageBoxView"));
        Assert.NotNull(Shown("UIViews/MainTitleView/TouchTheScreen"));
        // Going back to the title leaves the tomaintitle trigger unset.
        Assert.False(ProjectContext.Instance.Container.Resolve<UnitySceneManager>().GetTrigger("tomaintitle"));
    }

    [Fact]
    public void AChannelIsChosenOnTheTitle()
    {
        Program.Start(Path.Combine(_dir, "Assets"));
        Until(() => Shown("UIViews/MainTitleView/ButtonServer") != null);
        Run("click UIViews/MainTitleView/ButtonServer");
        Run("click UIViews/ChannelListView/Channels/2");
        Assert.Null(Shown("UIViews/ChannelListView"));
        Assert.Equal("Channel 2", Text("UIViews/MainTitleView/ButtonServer/Label"));
    }

    [Fact]
    public void ThePatchDownloadsTheListedBundlesAndNamesAMissingOne()
    {
        File.WriteAllText(Path.Combine(_bundles, "a.bundle"), "bundle a");
        // The list names a.bundle, whose 8-byte file exists, and missing.bundle, which is never
        // written. The download therefore stops at the second entry.
        File.WriteAllText(Path.Combine(_bundles, "assetbundleinfo.json"), "{\"buildTimestamp\":\"2026-01-01\",\"assetbundleList\":["
            + "{\"name\":\"a.bundle\",\"size\":8,\"hash\":\"h\",\"crc\":1},{\"name\":\"missing.bundle\",\"size\":1,\"hash\":\"h\",\"crc\":1}],\"scenebundleList\":[]}");
        Program.Start(Path.Combine(_dir, "Assets"));
        Until(() => Shown("UIViews/PatchView/ButtonDownload") != null);
        Run("click UIViews/PatchView/ButtonDownload");
        Until(() => Shown("UIViews/PatchView/ButtonRetry") != null);

        Assert.Equal("ERROR missing.bundle", Text("UIViews/PatchView/State"));
        Assert.Equal("bundle a", File.ReadAllText(Path.Combine(_dir, "Assets/AssetBundles/a.bundle")));
        // Beside each downloaded bundle, the client writes a hash file holding its hash and crc,
        // separated by a space.
        Assert.Equal("h 1", File.ReadAllText(Path.Combine(_dir, "Assets/AssetBundles/a.bundle.hash")));
        // After the error the client stays on the patch screen and does not reach the title.
        Assert.Null(Shown("UIViews/MainTitleView/TouchTheScreen"));
    }
}
