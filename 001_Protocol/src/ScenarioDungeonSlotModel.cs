/*
 * For one group, builds a Difficult for each dungeon id found in the scenario table, keyed by that
 * dungeon's difficulty. Each Difficult carries a reactive grade seeded from the clear record. The
 * grade updates whenever the record adds or replaces that id.
 */
using System.Collections.Generic;
using Protocol;
using UniRx;

// One scenario dungeon group: its dungeon of each difficulty and the grade it was cleared with.
public class ScenarioDungeonSlotModel
{
    public class Difficult : IDungeonDifficultViewModel
    {
        public Difficult(DefDungeon.Scenario.Data defData, ReactiveProperty<CLEAR_RESULT_GRADE> clearResult)
        {
            DefData = defData;
            ClearResult = clearResult;
        }

        public DefDungeon.Scenario.Data DefData { get; private set; }
        public ReactiveProperty<CLEAR_RESULT_GRADE> ClearResult { get; private set; }
    }

    public ScenarioDungeonSlotModel(DefDungeon.GroupInfo.Data group, DefDungeon.Scenario defScenario, ClearRecoredModel clearRecoredModel)
    {
        Group = group;
        foreach (var id in group.DungeonIdList)
        {
            DefDungeon.Scenario.Data data;
            // Ids that the scenario table does not know are skipped.
            if (!defScenario.TryGetValue(id, out data)) continue;
            CLEAR_RESULT_GRADE grade;
            // A dungeon not yet cleared starts at the grade type's default.
            clearRecoredModel.Datas.TryGetValue(id, out grade);
            var clearResult = new ReactiveProperty<CLEAR_RESULT_GRADE>(grade);
            clearRecoredModel.Datas.ObserveAdd().Select(e => new { e.Key, e.Value })
                .Merge(clearRecoredModel.Datas.ObserveReplace().Select(e => new { e.Key, Value = e.NewValue }))
                .Where(e => e.Key == id)
                .Select(e => e.Value)
                .Subscribe(e => clearResult.Value = e);
            // When two ids share a difficulty, the later one overwrites the earlier.
            DifficultViewModels[data.Difficulty] = new Difficult(data, clearResult);
        }
    }

    public DefDungeon.GroupInfo.Data Group { get; private set; }
    public Dictionary<MAP_DIFFICULTY, Difficult> DifficultViewModels { get; } = new Dictionary<MAP_DIFFICULTY, Difficult>();
}
