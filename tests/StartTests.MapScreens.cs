/*
 * Drives the HUD menu's quiz, newcomer event, scenario dungeon, rune disk and party dungeon
 * screens through their widget paths, waiting with Until, or with Anna's Pump, until the server's
 * answers show. Two tests answer the quiz first, and the test with the level check shows its exp
 * raising the unit to level 2 before anything else is asserted. Anna builds a second client on the
 * same server. The party test sends requests from her side with Send and runs both clients with
 * Pump until Bert's screens show each change.
 */
using System;
using System.IO;
using System.Linq;
using Network;
using Protocol;
using UnityEngine;
using Xunit;

// The map's screens opened from the HUD menu, each job through their widgets and the server's answers.
public partial class StartTests
{
    [Fact]
    public void AQuizAnswerRightAndOneWrongRaiseTheLevelThatANewcomerRewardIsClaimedForThenTheFinalRewardWithTheFirstDays()
    {
        EnterNewCharacter("quizzer", "Quizzer");
        Run("click UIViews/MainHudMenuView/Button_Quiz");
        // The button is captured before the click so that its enabled state can still be checked
        // once the quiz has started.
        var start = Shown("UIViews/QuizView/Button_Start").GetComponent<UIButton>();
        Run("click UIViews/QuizView/Button_Start");
        // The question label stays empty until the server's quiz data arrives, so a non-empty
        // label is the sign that the quiz has begun.
        Until(() => Text("UIViews/QuizView/Quiz/QuestionLabel") is { Length: > 0 });
        Assert.Equal("1/1", Text("UIViews/QuizView/EnterCountLabel"));
        Assert.Equal("EXP x50 Gold x100", Text("UIViews/QuizView/WinExpLabel") + " " + Text("UIViews/QuizView/WinGoldLabel"));
        Assert.False(start.isEnabled);
        // Each pair is the answer clicked and the progress label expected after it. The left
        // number stays at 2 after the third pair's wrong answer, so it counts right answers. The
        // middle number moves on with each question, and "(4)" is the total.
        foreach (var (answer, progress) in new[] { (1, "1/2 (4)"), (2, "2/3 (4)"), (1, "2/4 (4)") })
        {
            Run("click UIViews/QuizView/Quiz/AnswerGrid/Answer_" + answer);
            Until(() => Text("UIViews/QuizView/ProgressLabel") == progress);
        }
        // Two right answers' exp reach level 2, whose stats row gives the new HP.
        var unit = Program.Scene.Container.ResolveId<IUnit>("MAIN");
        Assert.Equal((2, 600), (unit.Level, unit.HP));

        // The first mission row of the newcomer event, which holds the gold reward.
        const string row = "UIViews/EventNewComerView/Data/Grid/Data_0/";
        Run("click UIViews/MainHudMenuView/Button_NewComer");
        // The row's Get button appears only once the event's missions have loaded.
        Until(() => Shown(row + "Button_Get") != null);
        Assert.Equal("Gold x1000", Text(row + "Rewards/Reward_0/Label"));
        Run("click " + row + "Button_Get");
        Until(() => Shown(row + "Complete") != null);
        Assert.Null(Shown(row + "Button_Get"));
        // The quiz's gold has already been added, so the total is checked as at least 1000 rather
        // than as an exact amount.
        Assert.True(unit.InventoryStorage.GetMoney(MONEY_TYPE.GOLD, out var gold) && gold >= 1000);

        // The final reward is claimed once both missions a new character can claim are.
        const string final = "UIViews/EventNewComerFinalRewardView/";
        Run("click UIViews/EventNewComerView/LeftMenu/Button_FinalReward");
        Assert.Equal("Ride x1", Text(final + "Rewards/Reward_0/Label"));
        // The final reward has no Get button while only one mission has been claimed.
        Assert.Null(Shown(final + "Button_Get"));
        // Claiming the Data_2 row is what makes the final reward's Get button appear.
        Run("click UIViews/EventNewComerView/Data/Grid/Data_2/Button_Get");
        Until(() => Shown(final + "Button_Get") != null);
        Run("click " + final + "Button_Get");
        Until(() => Shown(final + "Button_Get") == null);
        // The ride reward is checked in the exterior storage under its item number.
        Assert.True(Program.Scene.Container.Resolve<ExteriorStorageModel>().TryGetValueRide(650100001, out _));
    }

    [Fact]
    public void AScenarioChapterShowsItsDungeonsAndASweepWithoutAPerfectClearIsRefused()
    {
        EnterNewCharacter("sweeper", "Sweeper");
        Run("click UIViews/MainHudMenuView/Button_ScenarioDungeon");
        Run("click UIViews/ScenarioDungeonView/DungeonList/Grid/Dungeon_450000001");
        Run("click UIViews/ScenarioDungeonDetailView/Difficulty/Button_NORMAL");
        // A new character has no grade on either difficulty of this dungeon.
        Assert.Equal("EASY:NONE NORMAL:NONE", Text("UIViews/ScenarioDungeonView/DungeonList/Grid/Dungeon_450000001/GradeLabel"));
        Assert.Equal("3/3", Text("UIViews/ScenarioDungeonDetailView/EnterCountLabel"));
        Assert.Equal("Ruby x1", Text("UIViews/ScenarioDungeonDetailView/RewardList/Reward_1"));

        Run("click UIViews/ScenarioDungeonView/Button_Sweep");
        // The expected popup text is read through Localization, so the assertion holds whatever
        // the key translates to.
        Assert.Equal(Localization.Get("NO_SWEEP_DUNGEON"), Text("ProjectContext/UIViews/PopupMessageBoxView/Text"));
    }

    [Fact]
    public void ARuneDiskBloomIsRefusedWithoutTheCostAndDoneWithTheQuizsGoldAndBooks()
    {
        EnterNewCharacter("bloomer", "Bloomer");
        const string skill = "UIViews/MainHudRuneDiskSkillView/SkillList/Grid/Skill_710000001";
        Run("click UIViews/MainHudMenuView/Button_RuneDiskSkill");
        // The label lists the skill, its current and next level, and the cost: 100 gold and one
        // skill book.
        Assert.Equal("710000001 Lv0 > Lv1: Lv1 100G Skill Book x1", Text(skill + "/Label"));
        Run("click " + skill);
        Run("click UIViews/MainHudRuneDiskSkillView/Button_Bloom");
        var model = Program.Scene.Container.Resolve<MainGamePacketHandler>();
        var answered = false;
        // The subscription lets the test wait for the server's answer to the refused bloom. The
        // using block drops it once Until returns.
        using (model.WhenNotifyFinished.Subscribe(_ => answered = true))
            Until(() => answered);
        // The skill stays at level 0 because the new character lacks the gold and book.
        Assert.Equal(0, Program.Scene.Container.ResolveId<IUnit>("MAIN").LearnedSkillModel.LearnedSkillLv(710000001));

        // Four right answers give 400 gold, four skill books and the second level.
        Run("click UIViews/MainHudMenuView/Button_Quiz");
        Run("click UIViews/QuizView/Button_Start");
        Until(() => Text("UIViews/QuizView/Quiz/QuestionLabel") is { Length: > 0 });
        for (var answer = 1; answer <= 4; answer++)
        {
            Run("click UIViews/QuizView/Quiz/AnswerGrid/Answer_" + answer);
            // After right answer a, the label reads a/min(a+1,4) (4); for example a=3 gives "3/4
            // (4)" and a=4 gives "4/4 (4)".
            Until(() => Text("UIViews/QuizView/ProgressLabel") == answer + "/" + Math.Min(answer + 1, 4) + " (4)");
        }

        // The first bloom goes through the rune disk panel, the next through the skill screen.
        Run("click UIViews/MainHudMenuView/Button_RuneDiskSkill");
        Run("click " + skill);
        Run("click UIViews/MainHudRuneDiskSkillView/Button_Bloom");
        // This bloom from the skill screen opens the legend rune disk view, with the skill still
        // at Lv0.
        Assert.Equal("710000001 Lv0", Text("UIViews/MainHUDLegendRuneDiskView/SelectedLabel"));
        Run("click UIViews/MainHUDLegendRuneDiskView/Button_Bloom");
        Until(() => Text("UIViews/MainHUDLegendRuneDiskView/SelectedLabel") == "710000001 Lv1");
        Run("click UIViews/MainHudMenuView/Button_RuneDiskSkill");
        Run("click " + skill);
        Run("click UIViews/MainHudRuneDiskSkillView/Button_Bloom");
        // The second bloom raises the skill to Lv2, shown on the skill list's own label.
        Until(() => Text(skill + "/Label") == "710000001 Lv2");
    }

    /// <summary>
    /// Gives Anna's Session the indicator it requires; every connection and packet callback is
    /// ignored.
    /// </summary>
    class Indicator : IIndicator
    {
        public void OnConnecting(ISession session) { }
        public void OnConnected(ISession session) { }
        public void OnConnectFailed(ISession session, int error) { }
        public void OnPacketReceived(short type, int length) { }
    }

    // Anna, a second client of the same server, whose new character enters its map. Her client has no
    // frame loop of its own: Pump handles her replies as the frames run, and Send sends and takes the answer.
    (Session Session, Action<Func<bool>> Pump, Action<STREAM_TYPE, object, object> Send) Anna()
    {
        // Pump ticks the invoker and dispatcher, so Anna's callbacks run only between the main
        // client's frames.
        var invoker = new Invoker();
        var session = new Session(new Indicator(), invoker);
        var dispatcher = new Dispatcher(session);
        var lobby = new Lobby(dispatcher);
        var anna = new MessageDispatcher(dispatcher);
        // At the host the client's settings name.
        session.SetAddress(File.ReadLines(Path.Combine(_dir, "Assets/Settings.txt")).First(l => l.StartsWith("server.host=")).Split('=')[1], _server.Port);
        session.Connect();
        var entered = false;
        // Each step runs in the previous step's callback: login, then creating Anna with class
        // 670000001, then selecting the created character id. The final callback sets entered.
        lobby.LoginNew("anna", _ => lobby.CreateCharacter("Anna", 670000001, 0, c => lobby.SelectCharacter(c.characterId.Value, (s, ok) => entered = true)));
        // The ticks run inside Until, so the main client's frames, the 10-second limit and Anna's
        // ticks all advance together.
        void Pump(Func<bool> done) => Until(() => { invoker.Tick(); dispatcher.Tick(); return done(); });
        Pump(() => entered);
        return (session, Pump, (type, arg1, arg2) =>
        {
            // A null second argument chooses the single-argument SendMessage overload; both
            // overloads take their arguments by ref.
            if (arg2 == null) anna.SendMessage(0, type, ref arg1);
            else anna.SendMessage(0, type, ref arg1, ref arg2);
            // Until checks done before running any frame, so this runs exactly one invoker and
            // dispatcher tick and no engine frame. The extra dispatcher tick follows it.
            Pump(() => true);
            dispatcher.Tick();
        });
    }

    [Fact]
    public void ARoomMadeByAnotherClientIsJoinedChallengedAndTheHudShowsItsLeaderUntilItEjectsTheUnit()
    {
        // Anna makes a room of the party dungeon.
        var (session, Pump, send) = Anna();
        // Every party request goes out as REQ_PARTY_PROCESS, with the process type first and its
        // argument second.
        void Send<T>(PARTY_PROCESS_TYPE process, T arg) => send(STREAM_TYPE.REQ_PARTY_PROCESS, process, arg);

        // The room is made before Bert enters, so it is already on the list when his party dungeon
        // screen opens.
        Send(PARTY_PROCESS_TYPE.CREATE, new PartyCreate_Arg_ { _iDungeonIDX = 420000001 });

        const string room = "UIViews/PartyDungeonDetailView/PartyList/ScrollView/Grid/PartyItem_0/Bg/";
        EnterNewCharacter("bert", "Bert");
        Run("click UIViews/MainHudMenuView/Button_PartyDungeon");
        Run("click UIViews/PartyDungeonView/DungeonList/Grid/Dungeon_450000002");
        // Pump is used here instead of Until so that Anna's client keeps handling packets while
        // Bert waits.
        Pump(() => Text(room + "Grid_Join_Character/Slot_0/Info_Labels/Sub_Label") == "Anna");
        Run("click " + room + "Button_Join");
        // Bert's HUD party panel lists Anna as Member_1 once the join has gone through.
        Pump(() => Text("UIViews/MainHudPartyMemberView/Grid/Member_1/Name_Label") == "Anna");
        Assert.Equal("Bert", Text(room + "Grid_Join_Character/Slot_1/Info_Labels/Sub_Label"));
        Assert.NotNull(Shown(room + "Button_Out"));
        // Both entries of the dungeon are still left before any challenge.
        Assert.Equal("2/2", Text("UIViews/PartyDungeonDetailView/LowUI/LeftChallengeValueLabel"));
        Assert.Equal("Sapphire x1", Text("UIViews/PartyDungeonDetailView/ReawrdList_Info/Grid/Cell_1/Label"));
        // Clicking a reward cell opens the item info view for that reward.
        Run("click UIViews/PartyDungeonDetailView/ReawrdList_Info/Grid/Cell_1");
        Assert.Equal("Sapphire", Text("UIViews/ItemInfoView/Label_Name"));

        // The leader's challenge spends an entry of each member.
        Send(PARTY_PROCESS_TYPE.PLAY, new PartyJoin_Arg_ { _iDungeonIDX = 420000001 });
        Pump(() => Text("UIViews/PartyDungeonDetailView/LowUI/LeftChallengeValueLabel") == "1/2");

        // The ban names Bert's unit by the Quid of his MAIN unit.
        Send(PARTY_PROCESS_TYPE.BAN, new PartyBan_Arg_ { _kUnitIDX = Program.Scene.Container.ResolveId<IUnit>("MAIN").Quid });
        Pump(() => Shown("UIViews/MainHudPartyMemberView") == null);
        // Once banned, Bert sees the room's Join button again.
        Assert.NotNull(Shown(room + "Button_Join"));

        // A second later, joined again, the unit leads the room that Anna leaves, and its own challenge spends its entry.
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        Run("click " + room + "Button_Join");
        Pump(() => Text(room + "Grid_Join_Character/Slot_1/Info_Labels/Sub_Label") == "Bert");
        for (int i = 0; i < 60; i++) Engine.RunFrame();
        Send(PARTY_PROCESS_TYPE.EXIT, new PartyExit_Arg_());
        // With Anna gone, Bert moves to Slot_0, the leader's slot.
        Pump(() => Text(room + "Grid_Join_Character/Slot_0/Info_Labels/Sub_Label") == "Bert");
        Run("click UIViews/PartyDungeonDetailView/LowUI/ButtonsGrid/Button_Challenge");
        // Bert's own challenge takes his count from 1/2 down to 0/2.
        Pump(() => Text("UIViews/PartyDungeonDetailView/LowUI/LeftChallengeValueLabel") == "0/2");
        // Dispose resets only the main client's session, so Anna's session is reset here.
        session.Reset();
    }
}
