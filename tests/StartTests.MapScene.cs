/*
 * Starts the whole program and drives it the way a player would, through clicks, taps and frames,
 * then reads scene objects by their hierarchy paths. The tests cover the loading panel and the
 * camera option messages, taps that select the Elder or walk the main actor, another player's
 * moves, the panels, icons and language change for each actor, and the campfire exp panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using UniRx;
using Zenject;

// The map scene as the program starts it: the joins its installers make for the scene's objects and the actors.
public partial class StartTests
{
    /// <summary>
    /// Transform enumerates its children without a type, hence the Cast. Only direct children
    /// active in the hierarchy are named.
    /// </summary>
    static string[] Visible(string root) => GameObject.Find(root).transform.Cast<Transform>().Where(t => t.gameObject.activeInHierarchy).Select(t => t.name).ToArray();

    [Fact]
    public void LoadingPanelShowsWhileTheMapLoadsThenItsViewsAreShown()
    {
        Create("tester", "Hero");
        var shownAtEnd = false;
        // Records whether the loading panel is still shown when progress first reaches 1, because
        // by the time the checks below run it may already be gone.
        ProjectContext.Instance.Container.Resolve<SceneLoadingModel>().ProgressProperty.Where(p => p >= 1)
            .Subscribe(_ => shownAtEnd = Visible("/ProjectContext/UIViews").Contains("LoadingPanelView"));
        // Keeps the login scene so the wait below can tell when the map scene has replaced it.
        var login = Program.Scene;
        Run("click UIViews/IntroMovieView/ButtonSkip");
        Until(() => Program.Scene != login);
        Engine.RunFrame();
        Assert.True(shownAtEnd);
        Assert.Contains("CameraOptionView", Visible("/UIViews"));
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        // After sixty more frames the loading panel must be gone from the project's views.
        Assert.DoesNotContain("LoadingPanelView", Visible("/ProjectContext/UIViews"));

        // The camera option's messages show one after the other, for a few seconds each.
        Run("click UIViews/CameraOptionView/CameraMode/CameraMode_Quarter");
        Run("click UIViews/CameraOptionView/Button_WorldMap");
        // The quarter mode's message shows first; the world map's message waits its turn and then
        // shows, after which the view hides.
        Assert.Equal("Camera: follows behind", Text("UIViews/SystemMessageLoginView/Text"));
        Until(() => Text("UIViews/SystemMessageLoginView/Text") == "Coming soon.");
        Until(() => Shown("UIViews/SystemMessageLoginView") == null);
    }

    [Fact]
    public void TapOnTheElderSelectsItAndOnTheGroundWalksTheMainActorThere()
    {
        EnterNewCharacter("tester", "Hero");
        var main = Scene.Resolve<MainActor>();
        Assert.Same(Scene.Resolve<AutoAttackModel>(), main.AutoAttackModel);
        // A tap on the Elder selects it, and the unit stays.
        Until(() => Actor(Protocol.UNIT_TYPE.NPC)?.Model.GameObject != null);
        UICamera.Tap(new Vector2(703, 419));
        Assert.Equal(Actor(Protocol.UNIT_TYPE.NPC).ActorUnit.Quid, main.ActorUnit.QuestModel.OrdinaryTalkActorQuid.Value);
        // A null path counts as empty, so the check passes as long as no walk was started.
        Assert.Empty(main.Points.Value ?? new Vector3[0]);
        UICamera.Tap(new Vector2(740, 360));
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        // Checked to one decimal place: after sixty frames the main actor stands at x 4.5, where
        // the second tap landed.
        Assert.Equal(4.5f, main.Model.GameObject.transform.position.x, 1);
        Assert.Equal("Hero (4.5, 0.0)", Texts("/UIViews/MiniMapViewController")[0]);
    }

    // Another player's moves: the unit entering later sees it where it last went, and sees it walk to its next destination.
    [Fact]
    public void AnotherPlayersMovesAreKeptAndWalkedOnTheScreen()
    {
        var anna = Anna();
        // Sends Anna's move request along the x axis, with no callback.
        void Move(float x) => anna.Send(Protocol.STREAM_TYPE.REQ_UNIT_MOVE, new Protocol.UnitPosition_ { _kPos = new Vector3(x, 0, 0) }, null);
        Move(4.5f);
        EnterNewCharacter("bert", "Bert");
        // Gives null while Anna has no actor or no model, so the comparisons against a position
        // stay false until she appears.
        Vector3? At() => Scene.Resolve<IActorResources>().GetActorQuidList().Select(Scene.Resolve<IActorResources>().Find)
            .FirstOrDefault(a => a.ActorUnit.Name == "Anna")?.Model.GameObject?.transform.position;
        anna.Pump(() => At() == new Vector3(4.5f, 0, 0));
        Move(-4.5f);
        anna.Pump(() => At().Value.x < 4);
        // Partway through the walk she is between 4 and -4, so she walks there rather than
        // jumping.
        Assert.True(At().Value.x > -4);
        anna.Pump(() => At() == new Vector3(-4.5f, 0, 0));
        anna.Session.Reset();
    }

    [Fact]
    public void ActorsGetTheirPanelsAndIconsAndALanguageChangeReachesTheViews()
    {
        EnterNewCharacter("tester", "Hero");
        Until(() => Actor(Protocol.UNIT_TYPE.NPC) != null);
        var actors = Scene.Resolve<IActorResources>();
        var all = actors.GetActorQuidList().Select(actors.Find).ToList();
        // Each actor has one name panel and one damage panel, so the counts of both roots'
        // children match the actor count.
        Assert.Equal(all.Count, GameObject.Find("/NamePanelUiRootComponent").transform.childCount);
        Assert.Equal(all.Count, GameObject.Find("/DamagePanelUiRootComponent").transform.childCount);
        Assert.Contains("DamagePanel_MainActor(Clone)", Visible("/DamagePanelUiRootComponent"));
        // Every non-PC actor has a minimap icon, looked up by its model's transform.
        Assert.All(all.Where(a => a.ActorUnit.UnitType != Protocol.UNIT_TYPE.PC),
            a => Assert.True(Scene.Resolve<MiniMapIconModel>().TryGetIconInfo(a.Model.GameObject.transform, out _)));
        var linked = 0;
        var linker = new GameObject("Linker").AddComponent<LocalizeActionLinker>();
        linker.transform.SetParent(GameObject.Find("/UIViews").transform);
        linker.SetLocalizeAction(() => linked++);
        Localization.Set("English", null);
        // A single language change must call the linker's action exactly once.
        Assert.Equal(1, linked);
    }

    [Fact]
    public void WithTheNewcomersChairWalkingOntoTheCampfireShowsTheExpPanelAndLeavingFadesItOut()
    {
        EnterNewCharacter("tester", "Hero");
        Run("click UIViews/MainHudMenuView/Button_NewComer");
        Run("click UIViews/EventNewComerView/Data/Grid/Data_2/Button_Get");
        // Waits until the main unit wears the chair that the newcomer reward gave.
        Until(() => Scene.ResolveId<IUnit>("MAIN").ExteriorStateModel.TryGetValue(Protocol.EXTERIOR_TYPE.CHAIR, out _));
        Run("click UIViews/EventNewComerView/Button_Close");
        Run("tap 555 360");
        // Tapping onto the campfire shows its exp panel, starting at 0 of 100.
        Until(() => Text("UIViews/CampFireExpView/Parents/Label_Value") == "0/100");
        Run("tap 740 360");
        // Tapping away from the campfire takes the panel out of the visible views.
        Until(() => !Visible("/UIViews").Contains("CampFireExpView"));
    }
}
