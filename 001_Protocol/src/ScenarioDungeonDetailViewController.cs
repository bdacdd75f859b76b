/*
 * Reacts to three sources: the group index picked on the scenario screen, the hiding of either
 * screen, and any change that can alter the detail's numbers. OnSelectGroup loads the group into
 * _slot and shows the panel. Refresh rewrites each difficulty's grade and entry count, then the
 * selected difficulty's values. Hiding either screen sets the index to 0; an index with no slot
 * hides the detail.
 */
using System.Linq;
using Model;
using Protocol;
using UniRx;

/// <summary>
/// Feeds the scenario dungeon detail from the group picked on the scenario screen: each
/// difficulty's dungeon, clear grade and entries, and for the chosen difficulty its power, rewards,
/// sweep cost and whether it can be swept (a perfect clear with an entry left). A group index of 0,
/// or the scenario screen closing, hides the detail; closing the detail resets the pick.
/// </summary>
public class ScenarioDungeonDetailViewController : ViewController<ScenarioDungeonDetailViewModel>
{
    private readonly ScenarioDungeonViewModel _scenarioDungeonViewModel;
    private readonly DefEnterCount _defEnterCount;
    private readonly EnterCountModel _enterCountModel;
    /// <summary>
    /// Set by OnSelectGroup. A failed lookup writes null here, which makes Refresh do nothing.
    /// </summary>
    private ScenarioDungeonSlotModel _slot;

    public ScenarioDungeonDetailViewController(ScenarioDungeonDetailViewModel model, ScenarioDungeonViewModel scenarioDungeonViewModel,
        DefEnterCount defEnterCount, EnterCountModel enterCountModel) : base(model)
    {
        _scenarioDungeonViewModel = scenarioDungeonViewModel;
        _defEnterCount = defEnterCount;
        _enterCountModel = enterCountModel;

        scenarioDungeonViewModel.SelectedDungeonGroupIndex.Subscribe(OnSelectGroup).AddTo(GetDisposable());
        scenarioDungeonViewModel.Visible.Where(e => !e.Visible)
            .Merge(Model.Visible.Where(e => !e.Visible))
            .Subscribe(_ => scenarioDungeonViewModel.SelectedDungeonGroupIndex.Value = 0).AddTo(GetDisposable());

        // Grade streams are collected once here, so only groups present at construction are
        // watched.
        Model.SelectedDungeonDifficulty.Select(_ => Unit.Default)
            .Merge(enterCountModel.EnterCountDic.ObserveAdd().Select(_ => Unit.Default))
            .Merge(enterCountModel.EnterCountDic.ObserveReplace().Select(_ => Unit.Default))
            .Merge(scenarioDungeonViewModel.DungeonSlotModels.Values.SelectMany(e => e.DifficultViewModels.Values)
                .Select(e => e.ClearResult.Select(_ => Unit.Default)).Merge())
            .Subscribe(_ => Refresh()).AddTo(GetDisposable());
    }

    private void OnSelectGroup(int groupIndex)
    {
        if (!_scenarioDungeonViewModel.DungeonSlotModels.TryGetValue(groupIndex, out _slot))
        {
            Model.SetVisible(false);
            return;
        }

        Model.SelectedDungeonIndex.Value = groupIndex;
        Model.DifficultyDungeonDefs.Value = _slot.DifficultViewModels.ToDictionary(e => e.Key, e => e.Value.DefData);
        // Starts at the lowest difficulty the group has; an empty group gives the enum's default.
        Model.SelectedDungeonDifficulty.Value = _slot.DifficultViewModels.Keys.DefaultIfEmpty().Min();
        // Called directly because setting the same difficulty again does not notify, yet the new
        // group's values must still be written.
        Refresh();
        Model.SetVisible(true);
    }

    private void Refresh()
    {
        if (_slot == null)
            return;

        foreach (var e in _slot.DifficultViewModels)
        {
            DefEnterCount.Data enterDef;
            // A missing entry-count definition passes null into EnterCountData.
            _defEnterCount.TryGetValue(e.Value.DefData.EnterCountId, out enterDef);
            Model.ClearResultGrades[e.Key] = e.Value.ClearResult.Value;
            Model.EnterCounts[e.Key] = new ScenarioDungeonDetailViewModel.EnterCountData(enterDef, _enterCountModel.GetEnterCount(e.Value.DefData.Index));
        }

        ScenarioDungeonSlotModel.Difficult selected;
        if (!_slot.DifficultViewModels.TryGetValue(Model.SelectedDungeonDifficulty.Value, out selected))
            return;

        // The loop above just wrote an entry for every difficulty in the slot, including this
        // selected one.
        var enterCount = Model.EnterCounts[Model.SelectedDungeonDifficulty.Value];
        Model.CurrentEnterCountString.Value = enterCount.ToString();
        Model.NeedBattlePower.Value = selected.DefData.REQ_BATTLE_POWER;
        Model.RewardItems.Value = selected.DefData.Rewards;
        Model.SingleSweepCost.Value = selected.DefData.SweepCost;
        Model.CanSweep.Value = selected.ClearResult.Value == CLEAR_RESULT_GRADE.PERPECT && enterCount.CanEnter;
    }
}
