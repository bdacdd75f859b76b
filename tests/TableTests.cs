/*
 * The tests load game tables through TableLoader into two containers and resolve table types from
 * them to check their lookups. One container uses a register with three tables read from rows
 * under the tests' TableData folder. The other uses a null register and reads the shipped tables
 * from the folder above the tests. The checks cover lookups by key, fallback values, time windows,
 * random quiz choices, reward filtering, quest pack mappings and condition texts.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using Protocol;
using UnityEngine;
using Xunit;
using Zenject;

public class TableTests
{
    class TestRegister : TableRegister
    {
        public override void Initialize()
        {
            Register<DefEnterCount, DefEnterCount.Data>("Scenario/EnterCount");
            Register<DefDungeon.Daily, DefDungeon.Daily.Data>("Scenario/Dungeon_Daily");
            Register<DefQuestPackSub, DefQuestPackSub.Data>("Quest/QuestPack_Sub");
        }
    }

    /// <summary>
    /// CallerFilePath is filled in at compile time with this source file's path, so the folder does
    /// not depend on the working directory.
    /// </summary>
    static string TestsDir([CallerFilePath] string path = "") => Path.GetDirectoryName(path);

    static DiContainer Load(TableRegister register, string root)
    {
        var loader = new TableLoader(new DiContainer(), register, root);
        loader.Initialize();
        DiContainer tables = null;
        // The callback stores the emitted container in the local, and Load returns whatever the
        // local holds once Subscribe returns.
        loader.ObserveGetTables().Subscribe(c => tables = c);
        return tables;
    }

    // The test's own rows: the error paths and branches that the shipped rows don't take.
    readonly DiContainer _tables = Load(new TestRegister(), Path.Combine(TestsDir(), "TableData"));
    // The shipped tables, through the game's default register.
    readonly DiContainer _shipped = Load(null, Path.Combine(TestsDir(), ".."));

    [Fact]
    public void LoaderFillsRowsFromColumnsAndBindsEachTable()
    {
        Assert.True(_shipped.Resolve<DefLevelUp>().TryGetValue(2, out var level));
        Assert.Equal(200L, level.NEED_EXP);
        // Row 2 gives 200 for NEED_EXP and 100 for TOTAL_EXP.
        Assert.Equal(100L, level.TOTAL_EXP);
        var enterCount = _shipped.Resolve<DefEnterCount>();
        Assert.Equal(1, enterCount.FindDataEnterCount(DefEnterCount.ENTER_COUNT_KEY_QUIZ).EnterCount);
        Assert.Equal(ENTER_COUNT_CATEGORY.DAILY, enterCount.FindDataEnterCount(DefEnterCount.ENTER_COUNT_KEY_QUIZ).ENTER_COUNT_CATEGORY);
        Assert.Equal(ENTER_COUNT_CATEGORY.WEEKLY, _tables.Resolve<DefEnterCount>().FindDataEnterCount(2).ENTER_COUNT_CATEGORY);
        // An unknown key returns the shared null object, so Assert.Same checks the reference
        // rather than equality.
        Assert.Same(DefEnterCount.NullIEnterCountData, enterCount.FindDataEnterCount(9));
        // Spawn points come from every file of Map/regen named for their kind.
        Assert.True(_shipped.Resolve<DefSpawnPoint>().TryFindData(1, 1, out var npc));
        Assert.Equal(new Vector3(3, 0, 3), npc.POS);
        Assert.Equal(3, _shipped.Resolve<DefMonsterSpawnPoint>().Count);
        // The shipped regen files hold three monster spawn points and no group spawn points.
        Assert.Equal(0, _shipped.Resolve<DefMonsterGroupSpawnPoint>().Count);
    }

    [Fact]
    public void EnterCountKeepsListedDaysAndHalfOpenTimeWindows()
    {
        var enterCount = _shipped.Resolve<DefEnterCount>();
        var limited = enterCount.FindDataEnterCount(400000003);
        Assert.True(limited.IsInTime(DayOfWeek.Monday, 9, 0));
        // 19:59 on Wednesday falls inside a window, while 12:00 and 15:00 on Monday fall outside
        // and Tuesday is not a listed day.
        Assert.True(limited.IsInTime(DayOfWeek.Wednesday, 19, 59));
        Assert.False(limited.IsInTime(DayOfWeek.Monday, 12, 0));
        Assert.False(limited.IsInTime(DayOfWeek.Monday, 15, 0));
        Assert.False(limited.IsInTime(DayOfWeek.Tuesday, 10, 0));
        Assert.True(enterCount.FindDataEnterCount(DefEnterCount.ENTER_COUNT_KEY_QUIZ).IsInTime(DayOfWeek.Sunday, 3, 0));
        // Rows 3 to 5 come from the test's own data and take window cases that the shipped rows
        // don't.
        Assert.False(_tables.Resolve<DefEnterCount>().FindDataEnterCount(3).IsInTime(DayOfWeek.Tuesday, 9, 30));
        Assert.True(_tables.Resolve<DefEnterCount>().FindDataEnterCount(4).IsInTime(DayOfWeek.Sunday, 9, 30));
        Assert.True(_tables.Resolve<DefEnterCount>().FindDataEnterCount(5).IsInTime(DayOfWeek.Monday, 23, 30));
    }

    [Fact]
    public void QuizOffersTheRightAnswerAmongThreeOthersOfItsCategory()
    {
        var quiz = _shipped.Resolve<DefQuizDaily>();
        Assert.True(quiz.DiceCategory(out var category));
        Assert.True(quiz.DiceQuizNo(category, out var quizNo));
        var answer = quiz.FindData(quizNo).Quiz_Answer_ID;
        Assert.True(quiz.DiceQuizAnswer(category, answer, out var answers));
        // Four distinct values mean the dice returned no duplicate among the right answer and the
        // three others.
        Assert.Equal(4, answers.Distinct().Count());
        Assert.Contains(answer, answers);
        Assert.False(quiz.DiceQuizAnswer(QUIZ_CATEGORY.NATION, answer, out _));
    }

    [Fact]
    public void RewardsDropNoneAndInvalidSlots()
    {
        var daily = _tables.Resolve<DefDungeon.Daily>();
        Assert.Equal(new[] { new RewardData.Reward(REWARD_TYPE.GOLD, 0, 100), new RewardData.Reward(REWARD_TYPE.UNLOCK_CONTENTS, 7, 0) },
            daily.FindData(1).Rewards);
        Assert.Equal(new[] { new RewardData.Reward(REWARD_TYPE.DEFAULT_SKILL_SLOT_LV, 0, 1) }, daily.FindData(2).Rewards);
    }

    [Fact]
    public void QuestPacksMergeIntoLevelAndQuestBags()
    {
        var packs = _tables.Resolve<DefQuestPackSub>();
        Assert.Equal(new[] { 101, 103 }, packs.FindData(1).Quests);
        Assert.True(packs.TryGetQuestListByLevel(5, out var byLevel));
        Assert.Equal(new[] { 1, 2 }, byLevel);
        Assert.True(packs.TryGetQuestListByQuest(900, out var byQuest));
        Assert.Equal(new[] { 3 }, byQuest);
        Assert.False(packs.TryGetQuestListByLevel(7, out _));
        Assert.True(packs.TryGetClearPackID(103, out var packIndex));
        Assert.Equal(1, packIndex);
        Assert.True(packs.TryGetClearPackID(401, out packIndex));
        Assert.Equal(4, packIndex);
        // Pack 1 lists 101 and 103, but only 103 maps to a pack for clearing, so the lookup fails
        // for 101.
        Assert.False(packs.TryGetClearPackID(101, out _));
    }

    [Fact]
    public void ConditionTextsComeFromTheShippedLanguageTable()
    {
        // The condition texts read the shipped language table from the project's Assets folder, so
        // dataPath is pointed there first.
        Application.dataPath = Path.Combine(TestsDir(), "..", "Assets");
        Assert.Equal("Opens at level 5", new LevelConditionString().GetConditionString(5));
        Assert.Equal("Needs the quest Greet the Elder", new QuestConditionString(_shipped.Resolve<DefQuestTable>()).GetConditionString(810000001));
    }
}
