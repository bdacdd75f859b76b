/*
 * Holds the state and events for the party dungeon detail panel. It has reactive properties for
 * rewards, recommended power, selected dungeon, enter count data and the shown enter-count string.
 * It also has two commands that signal showing and hiding item info. The controller writes the
 * values and listens to the commands, while the view reads the properties and calls ShowItemInfo
 * and HideItemInfo when rewards are clicked.
 */
using System;
using System.Collections.Generic;
using UniRx;

public class PartyDungeonDetailViewModel : ViewModel, IDisposable, IDungeonDetailViewModel
{
    private readonly CompositeDisposable _disposable = new CompositeDisposable();
    private readonly ReactiveProperty<IList<RewardData.Reward>> _rewardItems = new ReactiveProperty<IList<RewardData.Reward>>();
    private readonly ReactiveProperty<int> _needBattlePower = new ReactiveProperty<int>();
    private readonly ReactiveProperty<IDungeonData> _selectedDungeon = new ReactiveProperty<IDungeonData>();

    private readonly ReactiveCommand<Tuple<UIWidget, int>> _whenShowItemInfo = new ReactiveCommand<Tuple<UIWidget, int>>();
    private readonly ReactiveCommand _whenHideItemInfo = new ReactiveCommand();

    private readonly ReactiveProperty<ScenarioDungeonDetailViewModel.EnterCountData> _enterCountData = new ReactiveProperty<ScenarioDungeonDetailViewModel.EnterCountData>();

    private readonly ReactiveProperty<string> _curEnterCountString = new ReactiveProperty<string>();

    public IReactiveProperty<IList<RewardData.Reward>> RewardItems
    {
        get { return _rewardItems; }
    }

    public IReactiveProperty<int> NeedBattlePower
    {
        get { return _needBattlePower; }
    }

    public void SetSelectedDungeon(IDungeonData value)
    {
        _selectedDungeon.Value = value;
    }

    /// <summary>
    /// Exposed to readers only as an observable. Writes must go through SetSelectedDungeon.
    /// </summary>
    public IObservable<IDungeonData> SelectedDungeon
    {
        get { return _selectedDungeon.AsObservable(); }
    }

    public IObservable<Tuple<UIWidget, int>> WhenShowItemInfo
    {
        get { return _whenShowItemInfo.AsObservable(); }
    }

    public void ShowItemInfo(UIWidget widget, int itemIndex)
    {
        // A null widget or an item index of 0 is dropped, so no show event is raised.
        if (null == widget || 0 == itemIndex) return;
        _whenShowItemInfo.Execute(new Tuple<UIWidget, int>(widget, itemIndex));
    }

    public IObservable<Unit> WhenHideItemInfo
    {
        get { return _whenHideItemInfo.AsObservable(); }
    }

    /// <summary>
    /// This has no guard and raises the hide event even when nothing is shown.
    /// </summary>
    public void HideItemInfo()
    {
        _whenHideItemInfo.Execute();
    }

    public IReactiveProperty<ScenarioDungeonDetailViewModel.EnterCountData> EnterCount
    {
        get { return _enterCountData; }
    }


    /// <summary>
    /// Both frame hooks are intentionally empty for this model.
    /// </summary>
    protected override void OnFrameLoaded()
    {
    }

    protected override void OnFrameUnloaded()
    {
    }

    /// <summary>
    /// Only the _disposable container is disposed here. The reactive properties and commands
    /// themselves are not.
    /// </summary>
    public void Dispose()
    {
        _disposable.SafeDispose();
    }

    public IReactiveProperty<string> CurrentEnterCountString
    {
        get { return _curEnterCountString; }
    }
}
