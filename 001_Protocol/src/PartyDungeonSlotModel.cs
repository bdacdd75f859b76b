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
        var enterCountId = defParty.TryGetValue(group.DungeonId1, out dungeon) ? dungeon.EnterCountId : 0;
        defEnterCount.TryGetValue(enterCountId, out enterDef);
        EnterCount = new ReactiveProperty<ScenarioDungeonDetailViewModel.EnterCountData>(new ScenarioDungeonDetailViewModel.EnterCountData(enterDef, enterCountModel.GetEnterCount(enterCountId)));
        enterCountModel.EnterCountDic.ObserveAdd().Select(e => e.Key)
            .Merge(enterCountModel.EnterCountDic.ObserveReplace().Select(e => e.Key))
            .Where(key => key == enterCountId)
            .Subscribe(_ => EnterCount.Value = new ScenarioDungeonDetailViewModel.EnterCountData(enterDef, enterCountModel.GetEnterCount(enterCountId)));
    }

    public DefDungeon.GroupInfo.Data Group { get; private set; }
    public ReactiveProperty<ScenarioDungeonDetailViewModel.EnterCountData> EnterCount { get; private set; }
}
