using System.Linq;
using Protocol;
using Xunit;

// Quests that lead off the unit's map: a quest on the field moves the unit there by the field's trigger,
// and a dungeon-clear quest enters its dungeon by the quest's trigger, each after its popup.
public partial class StartTests
{
    const string PopupText = "ProjectContext/UIViews/PopupMessageBoxView/Text";

    [Fact]
    public void AQuestOnTheFieldMovesTheUnitThereThroughTheFieldsTrigger()
    {
        EnterNewCharacter("tester", "Hero");
        var start = Program.Scene;
        // A system message given just before the map change shows on the field.
        Until(() => Shown("UIViews/CameraOptionView") != null);
        Run("click UIViews/CameraOptionView/CameraMode/CameraMode_Quarter");
        Run("click UIViews/MissionView/Quests/820000001");
        Until(() => Text(PopupText) == "Move to Field?");
        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonOk");
        Until(() => Program.Scene != start && Actor(UNIT_TYPE.NPC) != null);
        Assert.Equal("Camera: follows behind", Text("UIViews/SystemMessageLoginView/Text"));
        Assert.Equal(2, Scene.ResolveId<IUnit>("MAIN").MapNo);
        Assert.Equal(620000002, Actor(UNIT_TYPE.NPC).ActorUnit.ClassNo);
        // The quest stays selected on its map: the guide points at its golem's spawn point there.
        Until(() => Text("UIViews/NavigationGuideView/Target") == "(-10.0, 0.0, 10.0)");
        Assert.Equal("*", Text("UIViews/MissionView/Quests/820000001/Selected"));

        // Back in the village by the main quest, only its own actors' models are out of the pool, and a tap on its Elder selects it.
        var field = Program.Scene;
        Run("click UIViews/MissionView/Quests/810000001");
        Until(() => Text(PopupText) == "Move to Village?");
        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonOk");
        var actors = new IActor[0];
        Until(() => Program.Scene != field && (actors = Scene.Resolve<IActorResources>().GetActorQuidList().Select(Scene.Resolve<IActorResources>().Find).ToArray())
            .Length == 5 && actors.All(a => a.Model.GameObject != null));
        Assert.Equal(actors.Length, PathologicalGames.PoolManager.Pools["GameObject"].Count);
        UICamera.Tap(new UnityEngine.Vector2(703, 419));
        Assert.Equal(Actor(UNIT_TYPE.NPC).ActorUnit.Quid, Scene.Resolve<MainActor>().ActorUnit.QuestModel.OrdinaryTalkActorQuid.Value);
    }

    [Fact]
    public void ADungeonClearQuestEntersItsDungeonOnOkAndCancelDropsIt()
    {
        EnterNewCharacter("tester", "Hero");
        var quests = Scene.ResolveId<QuestModel>("MAIN");
        Run("click UIViews/MissionView/Quests/820000003");
        Until(() => Text(PopupText) == "Enter the dungeon?");
        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonCancel");
        Until(() => quests.SelectQuestId.Value == 0);

        var start = Program.Scene;
        Run("click UIViews/MissionView/Quests/820000003");
        Until(() => Text(PopupText) == "Enter the dungeon?");
        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonOk");
        Until(() => Program.Scene != start && Shown("UIViews/MissionView") != null);
        Assert.Equal(3, Scene.ResolveId<IUnit>("MAIN").MapNo);
        Assert.Equal(0, Scene.ResolveId<QuestModel>("MAIN").SelectQuestId.Value);
    }
}
