using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using UnityEngine;
using Xunit;
using Zenject;

// The map's HUD pieces as the program starts them: the quest tracker, the area notice and the tutorial guide.
public class HudTests : IDisposable
{
    readonly string _dir = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

    static string RepoDir([CallerFilePath] string path = "") => Path.GetDirectoryName(Path.GetDirectoryName(path));

    static int FreePort()
    {
        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint) listener.LocalEndpoint).Port;
        listener.Stop();
        return port;
    }

    public HudTests()
    {
        var assets = Path.Combine(RepoDir(), "Assets");
        var server = new GameServer.Server(0, Path.Combine(assets, "_AssetBundles/Tables"));
        var patchPort = FreePort();
        var areaPort = FreePort();
        Directory.CreateDirectory(Path.Combine(_dir, "patch/AssetBundles", Utility.GetPlatformName()));
        new GameServer.PatchServer(patchPort, Path.Combine(_dir, "patch"));
        new GameServer.PatchServer(areaPort, Path.Combine(RepoDir(), "stubs/GameServer/Area"));
        Directory.CreateDirectory(Path.Combine(_dir, "Assets"));
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/_AssetBundles"), Path.Combine(assets, "_AssetBundles"));
        Directory.CreateSymbolicLink(Path.Combine(_dir, "Assets/Resources"), Path.Combine(assets, "Resources"));
        File.WriteAllText(Path.Combine(_dir, "Assets/Settings.txt"), File.ReadAllText(Path.Combine(assets, "Settings.txt"))
            .Replace("server.port=7000", "server.port=" + server.Port).Replace(":7001/", ":" + patchPort + "/").Replace(":7002/", ":" + areaPort + "/"));
        Program.Start(Path.Combine(_dir, "Assets"));
        RunUntil(null, () => GameObject.Find("/UIViews/MainTitleView/TouchTheScreen") != null);
        RunUntil("type UIViews/MainTitleView/InputId tester", () => true);
        RunUntil("click UIViews/MainTitleView/TouchTheScreen", () => GameObject.Find("/UIViews/CharacterListView") != null);
        foreach (var line in new[] { "click UIViews/CharacterListView/Slots/Slot0", "click UIViews/CharacterListView/Classes/670000001", "type UIViews/CharacterListView/InputName Hero" })
            RunUntil(line, () => true);
        RunUntil("click UIViews/CharacterListView/ButtonStart", () => GameObject.Find("/UIViews/IntroMovieView") != null);
        RunUntil("click UIViews/IntroMovieView/ButtonSkip", () => GameObject.Find("/UIViews/MissionView") != null);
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

    static string Label(string path) => GameObject.Find("/UIViews/" + path)?.GetComponent<UILabel>().text;

    [Fact]
    public void TheTrackerListsTheUnitsQuestAndTracksTheOneClicked()
    {
        Assert.Equal("[FFAE00FF]MainGreet the Elder[-]", Label("MissionView/Quests/810000001/Title"));
        Assert.Equal("(0/1)", Label("MissionView/Quests/810000001/Progress"));
        Assert.Null(Label("MissionView/Quests/810000001/Selected"));
        RunUntil("click UIViews/MissionView/Quests/810000001", () => Label("MissionView/Quests/810000001/Selected") == "*");
        Assert.Equal(810000001, Program.Scene.Container.ResolveId<QuestModel>("MAIN").SelectQuestId.Value);
    }

    [Fact]
    public void TheNavigationGuideWalksTheUnitToTheSelectedQuestsTarget()
    {
        Assert.Null(GameObject.Find("/UIViews/NavigationGuideView"));
        RunUntil("click UIViews/MissionView/Quests/810000001", () => Label("NavigationGuideView/Target") == "(3.0, 0.0, 3.0)");
        var actor = Program.Scene.Container.Resolve<MainActor>().Model.GameObject.transform;
        RunUntil("click UIViews/NavigationGuideView/ButtonGo", () => Vector3.Distance(actor.position, new Vector3(3, 0, 3)) < 0.1f);
    }

    [Fact]
    public void TheAreaNoticeShowsTheServedAreaData()
    {
        RunUntil(null, () => Label("AreaView/City") == "Riverside");
        Assert.Equal("weather_32", Label("AreaView/Weather"));
        // A weather code outside the known ones.
        Program.Scene.Container.Resolve<AreaViewModel>().SetGetData(new GeoData { region = "Riverside", weather = new GeoData.Weather { item = new GeoData.Item { condition = new GeoData.Condition { code = 3200 } } } });
        Assert.Equal("weather_na", Label("AreaView/Weather"));
    }

    // The menu button closes the HUD menu, so the action buttons show; the guide's blocker lets a touch through only on its OK.
    [Fact]
    public void TheGuideShowsForTheFirstAutoAttackAndATouchOnItsOkEndsIt()
    {
        Assert.Null(Label("MissionTutorialGuideView/Guide/Text"));
        RunUntil("click UIViews/BottomHudMenuView/ButtonMenu", () => Label("ActionView/ButtonAuto/Label") == "Auto: off");
        RunUntil("click UIViews/ActionView/ButtonAuto", () => Label("MissionTutorialGuideView/Guide/Text") != null);
        Assert.StartsWith("Auto attack is on", Label("MissionTutorialGuideView/Guide/Text"));
        RunUntil("click UIViews/MissionTutorialGuideView/Guide/Blocker/OutCollider 10 10", () => true);
        Assert.NotNull(Label("MissionTutorialGuideView/Guide/Text"));
        RunUntil("click UIViews/MissionTutorialGuideView/Guide/Blocker/OutCollider 640 360", () => Label("MissionTutorialGuideView/Guide/Text") == null);
        Assert.True(Program.Scene.Container.Resolve<AchievementController>().IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.AutoAttack));
    }
}
