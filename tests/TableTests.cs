using System;
using System.IO;
using System.Runtime.CompilerServices;
using Protocol;
using Xunit;
using Zenject;

public class TableTests
{
    class TestRegister : TableRegister
    {
        public override void Initialize()
        {
            Register<DefLevelUp, DefLevelUp.Data>("Character/PC_Level_Exp");
            Register<DefEnterCount, DefEnterCount.Data>("Scenario/EnterCount");
            Register<DefDungeon.Daily, DefDungeon.Daily.Data>("Scenario/Dungeon_Daily");
            Register<DefQuestPackSub, DefQuestPackSub.Data>("Quest/QuestPack_Sub");
            Register<DefNpcSpawnPoint, DefSpawnPointBase.Data>(GetFilePathsFromFolder("Map/regen/", "Npc"));
        }
    }

    static string TestsDir([CallerFilePath] string path = "") => Path.GetDirectoryName(path);

    static DiContainer Load(TableRegister register, string root)
    {
        var loader = new TableLoader(new DiContainer(), register, root);
        loader.Initialize();
        DiContainer tables = null;
        loader.ObserveGetTables().Subscribe(c => tables = c);
        return tables;
    }

    readonly DiContainer _tables = Load(new TestRegister(), Path.Combine(TestsDir(), "TableData"));

    [Fact]
    public void LoaderFillsRowsFromColumnsAndBindsEachTable()
    {
        Assert.True(_tables.Resolve<DefLevelUp>().TryGetValue(2, out var level));
        Assert.Equal(250L, level.NEED_EXP);
        Assert.Equal(100L, level.TOTAL_EXP);
        var enterCount = _tables.Resolve<DefEnterCount>();
        Assert.Equal(3, enterCount.FindDataEnterCount(1).EnterCount);
        Assert.Equal(ENTER_COUNT_CATEGORY.DAILY, enterCount.FindDataEnterCount(1).ENTER_COUNT_CATEGORY);
        Assert.Equal(ENTER_COUNT_CATEGORY.WEEKLY, enterCount.FindDataEnterCount(2).ENTER_COUNT_CATEGORY);
        Assert.Same(DefEnterCount.NullIEnterCountData, enterCount.FindDataEnterCount(9));
        Assert.Equal(0, _tables.Resolve<DefNpcSpawnPoint>().Count);
    }

    [Fact]
    public void ShippedTablesLoadWithTheGameRegister()
    {
        var tables = Load(new TableRegister(), Path.Combine(TestsDir(), ".."));
        Assert.True(tables.Resolve<DefMapTable>().IsStartingMap(1));
        Assert.True(tables.Resolve<DefMapTable>().IsWorldMap(1));
        var classModel = tables.Resolve<IClassModelTable>();
        Assert.True(classModel.TryGetClassData(670000001, out var classData));
        Assert.True(classModel.TryGetModelData<DefModelTable.BaseData>(classData.ModelId, out var model));
        Assert.Equal(0.5f, model.Radius);
    }

    [Fact]
    public void EnterCountKeepsListedDaysAndHalfOpenTimeWindows()
    {
        var enterCount = _tables.Resolve<DefEnterCount>();
        var limited = enterCount.FindDataEnterCount(1);
        Assert.True(limited.IsInTime(DayOfWeek.Monday, 9, 0));
        Assert.True(limited.IsInTime(DayOfWeek.Wednesday, 19, 59));
        Assert.False(limited.IsInTime(DayOfWeek.Monday, 12, 0));
        Assert.False(limited.IsInTime(DayOfWeek.Monday, 15, 0));
        Assert.False(limited.IsInTime(DayOfWeek.Tuesday, 10, 0));
        Assert.True(enterCount.FindDataEnterCount(2).IsInTime(DayOfWeek.Sunday, 3, 0));
        Assert.False(enterCount.FindDataEnterCount(3).IsInTime(DayOfWeek.Tuesday, 9, 30));
        Assert.True(enterCount.FindDataEnterCount(4).IsInTime(DayOfWeek.Sunday, 9, 30));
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
        Assert.False(packs.TryGetClearPackID(101, out _));
    }
}
