/*
 * Builds one slot model for each scenario-type group, keyed by group index, all reading the main
 * clear record. The selected group index and the total sweep cost both start at 0. The sweep
 * button only fires WhenSweepButtonClick; the sweep itself is up to its subscribers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UniRx;
using Zenject;

// The scenario dungeon screen: one slot per scenario group, the group picked, and the sweep of every perfectly cleared stage.
public class ScenarioDungeonViewModel : ViewModel, IContentsViewModel
{
    readonly CONTENTS_TYPE[] _contentsTypes = { CONTENTS_TYPE.DUNGEON_SCENARIO };
    readonly ReactiveCommand _whenSweepButtonClick = new ReactiveCommand();

    public ScenarioDungeonViewModel(DefDungeon.GroupInfo defGroupInfo, DefDungeon.Scenario defScenario, [Inject(Id = "MAIN")] ClearRecoredModel clearRecoredModel)
    {
        // Two groups with the same index would make ToDictionary throw.
        DungeonSlotModels = defGroupInfo.Values
            .Where(e => e.DungeonType == DUNGEON_TYPE.SCENARIO)
            .ToDictionary(e => e.Index, e => new ScenarioDungeonSlotModel(e, defScenario, clearRecoredModel));
    }

    public CONTENTS_TYPE[] ContentsTypes { get { return _contentsTypes; } }
    public Dictionary<int, ScenarioDungeonSlotModel> DungeonSlotModels { get; private set; }
    public ReactiveProperty<int> SelectedDungeonGroupIndex { get; } = new ReactiveProperty<int>(0);
    public ReactiveProperty<int> TotalSweepCost { get; } = new ReactiveProperty<int>(0);
    public IObservable<Unit> WhenSweepButtonClick { get { return _whenSweepButtonClick; } }

    public void OnClickSweepButton()
    {
        _whenSweepButtonClick.Execute();
    }
}
