using System.Linq;
using UnityEngine;
using Xunit;

// The map's HUD pieces as the program starts them: the quest tracker, the area notice and the tutorial guide.
public partial class StartTests
{
    [Fact]
    public void TheTrackerListsTheUnitsQuestAndTracksTheOneClicked()
    {
        EnterNewCharacter("tester", "Hero");
        Until(() => Shown("UIViews/MissionView") != null);
        Assert.Equal("[FFAE00FF]Main: Greet the Elder[-]", Text("UIViews/MissionView/Quests/810000001/Title"));
        Assert.Equal("(0/1)", Text("UIViews/MissionView/Quests/810000001/Progress"));
        Assert.Null(Text("UIViews/MissionView/Quests/810000001/Selected"));
        Run("click UIViews/MissionView/Quests/810000001");
        Until(() => Text("UIViews/MissionView/Quests/810000001/Selected") == "*");
        Assert.Equal(810000001, Program.Scene.Container.ResolveId<QuestModel>("MAIN").SelectQuestId.Value);
    }

    [Fact]
    public void TheNavigationGuideWalksTheUnitToTheSelectedQuestsTarget()
    {
        EnterNewCharacter("tester", "Hero");
        Until(() => Shown("UIViews/MissionView") != null);
        Assert.Null(Shown("UIViews/NavigationGuideView"));
        Run("click UIViews/MissionView/Quests/810000001");
        Until(() => Text("UIViews/NavigationGuideView/Target") == "(3.0, 0.0, 3.0)");
        var actor = Program.Scene.Container.Resolve<MainActor>().Model.GameObject.transform;
        Run("click UIViews/NavigationGuideView/ButtonGo");
        Until(() => Vector3.Distance(actor.position, new Vector3(3, 0, 3)) < 0.1f);
        // The walk ended at the Elder, whom the contact quest names: it is met, and a pick of the quest shows the Elder's dialogue actor.
        Until(() => Text("UIViews/MissionView/Quests/810000001/Progress") == "(1/1)");
        Run("click UIViews/MissionView/Quests/810000001");
        Until(() => Object.FindObjectsOfType<ActorIdentifier>().Any(m => m.gameObject.layer == LayerMask.NameToLayer("UIModel") && m.Resolve<IUnit>().ClassNo == 620000001));
    }

    [Fact]
    public void TheAreaNoticeShowsTheServedAreaData()
    {
        EnterNewCharacter("tester", "Hero");
        Until(() => Text("UIViews/AreaView/City") == "Riverside");
        Assert.Equal("weather_32", Text("UIViews/AreaView/Weather"));
        // A weather code outside the known ones.
        Program.Scene.Container.Resolve<AreaViewModel>().SetGetData(new GeoData { region = "Riverside", weather = new GeoData.Weather { item = new GeoData.Item { condition = new GeoData.Condition { code = 3200 } } } });
        Assert.Equal("weather_na", Text("UIViews/AreaView/Weather"));
    }

    // The menu button closes the HUD menu, so the action buttons show; the guide's blocker lets a touch through only on its OK.
    // The server records the finished tutorial, so it does not come back after logging in again.
    [Fact]
    public void TheGuideShowsForTheFirstAutoAttackAndATouchOnItsOkEndsItForGood()
    {
        EnterNewCharacter("tester", "Hero");
        Assert.Null(Text("UIViews/MissionTutorialGuideView/Guide/Text"));
        Run("click UIViews/BottomHudMenuView/ButtonMenu");
        Until(() => Text("UIViews/ActionView/ButtonAuto/Label") == "Auto: off");
        Run("click UIViews/ActionView/ButtonAuto");
        Until(() => Text("UIViews/MissionTutorialGuideView/Guide/Text") != null);
        Assert.StartsWith("Auto attack is on", Text("UIViews/MissionTutorialGuideView/Guide/Text"));
        Run("click UIViews/MissionTutorialGuideView/Guide/Blocker/OutCollider 10 10");
        Assert.NotNull(Text("UIViews/MissionTutorialGuideView/Guide/Text"));
        Run("click UIViews/MissionTutorialGuideView/Guide/Blocker/OutCollider 640 360");
        Until(() => Text("UIViews/MissionTutorialGuideView/Guide/Text") == null);
        Until(() => Program.Scene.Container.Resolve<AchievementController>().IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.AutoAttack));

        EnterAgain("tester", "Hero Lv.1");
        Run("click UIViews/BottomHudMenuView/ButtonMenu");
        Until(() => Text("UIViews/ActionView/ButtonAuto/Label") == "Auto: off");
        Run("click UIViews/ActionView/ButtonAuto");
        Until(() => Text("UIViews/ActionView/ButtonAuto/Label") == "Auto: on");
        Run("frames 30");
        Assert.Null(Text("UIViews/MissionTutorialGuideView/Guide/Text"));
    }
}
