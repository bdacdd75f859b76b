using System.Linq;
using Protocol;
using UnityEngine;
using Xunit;
using Zenject;

// The map's HUD pieces as the program starts them: chat, name plates and bubbles, the minimap,
// and the exp and gold popups.
public partial class StartTests
{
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
        EnterNewCharacter("tester", "Hero");
        Run("click UIViews/ChatView/Extension/ActiveCollider");
        Run("click UIViews/ChatView/Extension/ExtensionWidget/GestureMenuToggle");
        // The tabs are one choice: a click on the tab that is on leaves it on.
        Run("click UIViews/ChatView/Extension/ExtensionWidget/GestureMenuToggle");
        Run("click UIViews/ChatView/Extension/ExtensionWidget/GestureScrollView/GestureGrid/1");
        Assert.Equal("Hello", GameObject.Find("/UIViews/ChatView/Extension/Input").GetComponent<UIInput>().value);
        // Opened again, the panel shows the emoji tab alone; the macro tab then shows only its own grid under its title.
        Run("click UIViews/ChatView/Extension/ActiveCollider");
        Assert.Null(Shown("UIViews/ChatView/Extension/ExtensionWidget/GestureScrollView"));
        Assert.NotNull(Shown("UIViews/ChatView/Extension/ExtensionWidget/EmojiScrollView"));
        Run("click UIViews/ChatView/Extension/ExtensionWidget/MacroMenuToggle");
        Assert.Equal("Macros", Text("UIViews/ChatView/Extension/ExtensionWidget/TitleLabel"));
        Assert.Null(Shown("UIViews/ChatView/Extension/ExtensionWidget/EmojiScrollView"));
        Assert.NotNull(Shown("UIViews/ChatView/Extension/ExtensionWidget/MacroGrid"));
        Run("click UIViews/ChatView/ButtonSend");
        Until(() => Texts("/UIViews/ChatView/ChatList").Contains("Hero : Hello"));
        Assert.Equal("Hello", Plate(Actor(UNIT_TYPE.PC), "Widget/Chat"));

        Run("click UIViews/ChatView/ButtonSend");
        for (var i = 0; i < 30; i++)
            Engine.RunFrame();
        Assert.Single(Scene.Resolve<IChatModel>().ChatMessages);
    }

    // Name plates name the map's NPC by its class row, the minimap shows the actors around the
    // unit, and a right quiz answer's exp and gold pop up over the unit.
    [Fact]
    public void PlatesMinimapAndPopupsShowTheActorsAndGains()
    {
        EnterNewCharacter("tester", "Hero");
        Until(() => Actor(UNIT_TYPE.NPC) != null);
        Assert.Equal("Elder", Plate(Actor(UNIT_TYPE.NPC), "Widget/Name"));
        Until(() => new[] { "Wolf", "Elder" }.All(Texts("/UIViews/MiniMapViewController/Icons").Contains));
        Assert.Equal("Hero (0.0, 0.0)", Texts("/UIViews/MiniMapViewController")[0]);

        Run("click UIViews/MainHudMenuView/Button_Quiz");
        Run("click UIViews/QuizView/Button_Start");
        Until(() => GameObject.Find("/UIViews/QuizView/Quiz/AnswerGrid/Answer_1") != null);
        Run("click UIViews/QuizView/Quiz/AnswerGrid/Answer_1");
        Until(() => Texts("/DamagePanelUiRootComponent").Contains("EXP + 50"));
        Assert.Contains("Gold + 100", Texts("/DamagePanelUiRootComponent"));
    }
}
