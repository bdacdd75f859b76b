using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using Protocol;
using UnityEngine;
using Xunit;
using Zenject;

// The map's HUD pieces as the program starts them: chat, name plates and bubbles, the minimap,
// and the exp and gold popups.
public class ChatHudTests : IDisposable
{
    readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    static string RepoDir([CallerFilePath] string path = "") => Path.GetDirectoryName(Path.GetDirectoryName(path));

    public ChatHudTests()
    {
        var assets = Path.Combine(RepoDir(), "Assets");
        var server = new GameServer.Server(0, Path.Combine(assets, "_AssetBundles/Tables"));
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
            .Replace("server.port=7000", "server.port=" + server.Port).Replace(":7001/", ":" + patchPort + "/"));
        Program.Start(Path.Combine(_dir, "Assets"));
        Until(() => GameObject.Find("/UIViews/MainTitleView/TouchTheScreen") != null);
        foreach (var line in new[] { "type UIViews/MainTitleView/InputId tester", "click UIViews/MainTitleView/TouchTheScreen" })
            Run(line);
        Until(() => GameObject.Find("/UIViews/CharacterListView") != null);
        foreach (var line in new[] { "click UIViews/CharacterListView/Slots/Slot0", "click UIViews/CharacterListView/Classes/670000001", "type UIViews/CharacterListView/InputName Hero", "click UIViews/CharacterListView/ButtonStart" })
            Run(line);
        Until(() => GameObject.Find("/UIViews/IntroMovieView") != null);
        var login = Program.Scene;
        Run("click UIViews/IntroMovieView/ButtonSkip");
        Until(() => Program.Scene != login && Actor(UNIT_TYPE.NPC) != null);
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

    static void Run(string line) => Program.Run(line.Split(' ', 3));

    static void Until(Func<bool> done)
    {
        for (var end = DateTime.Now.AddSeconds(10); !done(); Thread.Sleep(5))
        {
            Assert.True(DateTime.Now < end, "timed out");
            Engine.RunFrame();
        }
    }

    static DiContainer Scene => Program.Scene.Container;

    static IActor Actor(UNIT_TYPE type)
    {
        var actors = Scene.Resolve<IActorResources>();
        return actors.GetActorQuidList().Select(actors.Find).FirstOrDefault(a => a.ActorUnit.UnitType == type);
    }

    static string[] Texts(string path) => GameObject.Find(path).GetComponentsInChildren<UILabel>().Select(l => l.text).ToArray();

    static string Plate(IActor actor, string label) =>
        actor.Container.Resolve<System.Collections.Generic.List<IActorController>>().OfType<NamePanelController>().Single().FrameTransform.Find(label).GetComponent<UILabel>().text;

    // A gesture fills the input, send sends it, and the server's notice shows in the list and as
    // the speaker's bubble; an empty input sends nothing.
    [Fact]
    public void ChatGoesToTheMapAndShowsInTheListAndTheBubble()
    {
        Run("click UIViews/ChatView/Extension/ActiveCollider");
        Run("click UIViews/ChatView/Extension/ExtensionWidget/GestureMenuToggle");
        Run("click UIViews/ChatView/Extension/ExtensionWidget/GestureScrollView/GestureGrid/1");
        Assert.Equal("Hello", GameObject.Find("/UIViews/ChatView/Extension/Input").GetComponent<UIInput>().value);
        Run("click UIViews/ChatView/ButtonSend");
        Until(() => Texts("/UIViews/ChatView/ChatList").Contains("Hero : Hello"));
        Assert.Equal("Hello", Plate(Actor(UNIT_TYPE.PC), "Widget/Chat"));

        Run("click UIViews/ChatView/ButtonSend");
        for (var i = 0; i < 30; i++)
            Engine.RunFrame();
        Assert.Single(Scene.Resolve<IChatModel>().ChatMessages);
    }

    // Name plates name the map's NPC by its class row, the minimap shows the actors around the
    // unit, and the quiz's exp and gold pop up over the unit.
    [Fact]
    public void PlatesMinimapAndPopupsShowTheActorsAndGains()
    {
        Assert.Equal("Elder", Plate(Actor(UNIT_TYPE.NPC), "Widget/Name"));
        Until(() => new[] { "Wolf", "Elder" }.All(Texts("/UIViews/MiniMapViewController/Icons").Contains));
        Assert.Equal("Hero (0.0, 0.0)", Texts("/UIViews/MiniMapViewController")[0]);

        var quiz = Scene.Resolve<DailyQuizViewModel>();
        quiz.SendQuizStart();
        Until(() => quiz.CurrentCount.Value == 1);
        quiz.SendAnswer(0);
        Until(() => Texts("/DamagePanelUiRootComponent").Any(t => t.StartsWith("EXP + ")));
    }
}
