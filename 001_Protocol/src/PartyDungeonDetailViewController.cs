/*
 * Connects the group selection of PartyDungeonViewModel to PartyDungeonDetailViewModel. A non-zero
 * SelectedDungeonGroupIndex shows the detail and resolves the group and party definitions into
 * rewards, recommended power and the selected dungeon. Index 0, or the list becoming hidden, hides
 * the detail and runs the lookup with 0. Hiding the detail resets the list's index to 0. The
 * selected slot's enter count is mirrored into the detail model through one per-slot subscription,
 * which is replaced on every selection. Item info show and hide requests are forwarded to
 * ItemInfoViewModel, and Dispose releases all subscriptions.
 */
using Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using UnityEngine;

public class PartyDungeonDetailViewController : IDisposable
{
    private readonly PartyDungeonDetailViewModel _model;
    private readonly DefDungeon.Party _defParty;
    private readonly DefDungeon.GroupInfo _defGroupInfo;
    private readonly ReactiveCommand<int> _whenSelectedDungeonGroupIndex = new ReactiveCommand<int>();
    private readonly ItemInfoViewModel _itemInfoViewModel;
    private readonly CompositeDisposable _disposable = new CompositeDisposable();

    /// <summary>
    /// Holds only the subscription to the currently selected slot's count. It lives outside
    /// _disposable so it can be swapped out on each selection.
    /// </summary>
    private IDisposable _enterCountStringDisposable;

    public PartyDungeonDetailViewController(PartyDungeonDetailViewModel model, PartyDungeonViewModel partyDungeonViewModel,
        DefDungeon.Party defParty, DefDungeon.GroupInfo defGroupInfo, ItemInfoViewModel itemInfoViewModel)
    {
        _model = model;
        _defParty = defParty;
        _defGroupInfo = defGroupInfo;
        _itemInfoViewModel = itemInfoViewModel;

        partyDungeonViewModel.SelectedDungeonGroupIndex.Where(e => e != 0).Subscribe(e =>
        {
            _model.SetVisible(true);
            _whenSelectedDungeonGroupIndex.Execute(e);
        }).AddTo(_disposable);

        // Both sources feed a single hide path. The mapped boolean is ignored, and the handler
        // always executes the command with 0.
        partyDungeonViewModel.SelectedDungeonGroupIndex.Where(e => e == 0).Select(e => e != 0)
            .Merge(partyDungeonViewModel.Visible.Where(e => !e.Visible).Select(e => e.Visible)).Subscribe(e =>
        {
            _model.SetVisible(false);
            _whenSelectedDungeonGroupIndex.Execute(0);
        }).AddTo(_disposable);

        // When the detail is closed from its own side, the list's selection is reset to 0.
        _model.Visible.Where(e => !e.Visible).Subscribe(e =>
        {
            partyDungeonViewModel.SelectedDungeonGroupIndex.Value = 0;
        }).AddTo(_disposable);

        // Only indexes present in DungeonSlotModels pass this filter. Index 0 or an unknown group
        // leaves the count bindings as they were.
        partyDungeonViewModel.SelectedDungeonGroupIndex.Where(partyDungeonViewModel.DungeonSlotModels.ContainsKey)
            .Select(e =>
            {
                PartyDungeonSlotModel data;
                return partyDungeonViewModel.DungeonSlotModels.TryGetValue(e, out data) ? data : null;
            }).Where(e => null != e).Subscribe(e =>
            {
                _model.CurrentEnterCountString.Value = e.EnterCount.ToString();
                _model.EnterCount.Value = e.EnterCount.Value;
                // The previous slot's subscription is disposed before the new one is made, so only
                // one slot ever writes the string.
                _enterCountStringDisposable.SafeDispose();

                _enterCountStringDisposable = e.EnterCount.Subscribe(k =>
                {
                    _model.CurrentEnterCountString.Value = k.ToString();
                });
            }).AddTo(_disposable);


       _whenSelectedDungeonGroupIndex.Subscribe(WhenSelectedDungeonGroupIndex).AddTo(_disposable);

        _model.WhenShowItemInfo.Subscribe(e =>
        {
            _itemInfoViewModel.ResetData();
            _itemInfoViewModel.ItemRefTable.Value = typeof(DefItem);
            _itemInfoViewModel.ShowItemInfo(e.Item1, e.Item2, ItemInfoView.Type.ItemPortrait, ItemInfoView.Type.Explain);
        }).AddTo(_disposable);

        _model.WhenHideItemInfo.Subscribe(_ => _itemInfoViewModel.HideItemInfo()).AddTo(_disposable);
    }

    /// <summary>
    /// If the group has no definition, or its DungeonId1 has no party definition, the selected
    /// dungeon is set to null. Rewards and power keep their earlier values.
    /// </summary>
    private void WhenSelectedDungeonGroupIndex(int index)
    {
        DefDungeon.GroupInfo.Data groupInfo;
        if(!_defGroupInfo.TryGetValue(index, out groupInfo))
        {
            _model.SetSelectedDungeon(null);
            return;
        }

        DefDungeon.Party.Data data;
        if(!_defParty.TryGetValue(groupInfo.DungeonId1, out data))
        {
            _model.SetSelectedDungeon(null);
            return;
        }

        // Rewards and power are written before the selected dungeon, so subscribers to
        // SelectedDungeon already see matching values.
        _model.RewardItems.Value = data.Rewards;
        _model.NeedBattlePower.Value = data.REQ_BATTLE_POWER;
        _model.SetSelectedDungeon(data);
    }

    /// <summary>
    /// The method is marked obsolete with error set to true, so any call to it fails to compile.
    /// </summary>
    [Obsolete("1환이상 10배 보상 나인 룰을 따르지 않음", true)]
    private List<RewardData.Reward> MakeRewardInfo(IUnit mainUnit, IRewardData data)
    {
        return data.Rewards.Select(e => new RewardData.Reward(e.Type, e.Index, e.Count)).DefaultIfEmpty().ToList();
    }

    public void Dispose()
    {
        _disposable.SafeDispose();
        _enterCountStringDisposable.SafeDispose();
    }
}
