/*
 * Finds the group's first dungeon, DungeonId1, and its enter count row, then keeps EnterCount
 * current. An entry for that dungeon added to or replaced in the enter count dictionary rebuilds
 * the value from the same row and the new count.
 */
using Model;
using UniRx;

// One party dungeon group on the party dungeon screen, with its entries used against the limit.
public class PartyDungeonSlotModel
{
    public PartyDungeonSlotModel(DefDungeon.GroupInfo.Data group, DefDungeon.Party defParty, DefEnterCount defEnterCount, EnterCountModel enterCountModel)
    {
        Group = group;
        DefDungeon.Party.Data dungeon;
        DefEnterCount.Data enterDef = null;
        var dungeonId = group.DungeonId1;
        // If the dungeon or its count row is missing, enterDef stays null and is passed on as
        // null.
        if (defParty.TryGetValue(dungeonId, out dungeon)) defEnterCount.TryGetValue(dungeon.EnterCountId, out enterDef);
        EnterCount = new ReactiveProperty<ScenarioDungeonDetailViewModel.EnterCountData>(new ScenarioDungeonDetailViewModel.EnterCountData(enterDef, enterCountModel.GetEnterCount(dungeonId)));
        enterCountModel.EnterCountDic.ObserveAdd().Select(e => e.Key)
            .Merge(enterCountModel.EnterCountDic.ObserveReplace().Select(e => e.Key))
            .Where(key => key == dungeonId)
            .Subscribe(_ => EnterCount.Value = new ScenarioDungeonDetailViewModel.EnterCountData(enterDef, enterCountModel.GetEnterCount(dungeonId)));
    }

    public DefDungeon.GroupInfo.Data Group { get; private set; }
    public ReactiveProperty<ScenarioDungeonDetailViewModel.EnterCountData> EnterCount { get; private set; }
}
