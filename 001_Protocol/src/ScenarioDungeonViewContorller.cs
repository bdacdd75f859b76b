/*
 * Connects the scenario dungeon list screen to player data and sends sweep requests. At
 * construction it totals the sweep cost of every difficulty graded PERPECT, maps a chosen dungeon
 * group to the board button's contents type, and wires up the sweep button. A sweep click runs its
 * checks in order: at least one map must still be sweepable, the combined DIA_CASH and DIA_EVENT
 * balance must cover the total cost, and the player must confirm a notice. Only then is the
 * request sent. Subscriptions go to the base controller's disposable, apart from one separately
 * held confirm-popup subscription.
 */
using Model;
using Protocol;
using System;
using System.Collections.Generic;
using System.Linq;
using UniRx;
using Zenject;

public class ScenarioDungeonViewContorller : ContentsViewModelController<ScenarioDungeonViewModel>
{
    private readonly ScenarioDungeonViewModel _scenarioDungeonViewModel;
    private readonly ClearRecoredModel _clearRecoredModel;
    private readonly EnterCountModel _enterCountModel;
    private readonly DefDungeon.Scenario _defScenario;
    private readonly DefEnterCount _defEnterCount;
    /// <summary>
    /// Holds the subscription to the currently open confirm popup. It is replaced on each sweep
    /// click that passes the checks and released in Dispose.
    /// </summary>
    private IDisposable _messageBoxDispsable;

    public ScenarioDungeonViewContorller(
        ScenarioDungeonViewModel model, 
        ContentsSelectModel contentsSelectModel, 
        [Inject(Id = "MAIN")] ClearRecoredModel clearRecoredModel, 
        [Inject(Id = "MAIN")] IUnit mainUnit,
        EnterCountModel enterCountModel, 
        DefDungeon.Scenario defScenario,
        DefEnterCount defEnterCount,
        DefDungeon.GroupInfo defGroupInfo,
        BoardButtonViewModel boardButtonViewModel,
        IPopupMessageBoxModel popupMessageBoxModel,
        IMessageDispatcher messageDispatcher) : base(model, contentsSelectModel)
    {
        _clearRecoredModel = clearRecoredModel;
        _scenarioDungeonViewModel = model;
        _enterCountModel = enterCountModel;
        _defScenario = defScenario;
        _defEnterCount = defEnterCount;
        // Sets an initial total before the per-difficulty subscriptions below are attached. Those
        // subscriptions recompute only when a grade becomes PERPECT, so a grade that changes away
        // from PERPECT does not trigger a recomputation here.
        _scenarioDungeonViewModel.TotalSweepCost.Value = CalcTotalSweepCost();

        // 소탕 비용 계산
        _scenarioDungeonViewModel.DungeonSlotModels.Each(e => e.Value.DifficultViewModels.Each(k =>
        k.Value.ClearResult.Where(r => r == CLEAR_RESULT_GRADE.PERPECT).Subscribe(
            _ => _scenarioDungeonViewModel.TotalSweepCost.Value = CalcTotalSweepCost()).
            AddTo(GetDisposable())));

        // Group indexes of 0 and below are ignored. An index with no GroupInfo entry leaves the
        // board button's contents index unchanged.
        _scenarioDungeonViewModel.SelectedDungeonGroupIndex.Where(e => e > 0)
            .Subscribe(e =>
            {
                DefDungeon.GroupInfo.Data grpData;
                if (defGroupInfo.TryGetValue(e, out grpData))
                {
                    boardButtonViewModel.ContentsIndex.Value = grpData.ContentsType;
                }
            })
            .AddTo(GetDisposable());

        WhenSweepButtonClick(mainUnit, popupMessageBoxModel, messageDispatcher);
    }

    /// <summary>
    /// The map list is rebuilt from current data on each click. Each failing check shows a
    /// localized error and stops that click. The money check adds both diamond balances and
    /// compares the sum with Model.TotalSweepCost; for example, 40 + 15 = 55 against a cost of 60
    /// fails. Only when the confirm popup returns true is REQ_DUNGEON_PROCESS sent, with
    /// DUNGEON_SWEEP and the filtered map list.
    /// </summary>
    private void WhenSweepButtonClick(IUnit mainUnit, IPopupMessageBoxModel popupMessageBoxModel, IMessageDispatcher messageDispatcher)
    {
        _scenarioDungeonViewModel.WhenSweepButtonClick
            .Select(_ => GetSweepableMapList())
            .Where(mapList =>
            {
                if (mapList.Count == 0)
                {
                    popupMessageBoxModel.CallByLocalize(
                    "error", "NO_SWEEP_DUNGEON", PopupMessageBoxModel.MessageBoxType.MBT_Confirm);
                    return false;
                }

                return true;
            })
            .Where(_ =>
            {
                long diashard, dia;
                mainUnit.InventoryStorage.GetMoney(MONEY_TYPE.DIA_CASH, out dia);
                mainUnit.InventoryStorage.GetMoney(MONEY_TYPE.DIA_EVENT, out diashard);
                if (dia + diashard < Model.TotalSweepCost.Value)
                {
                    popupMessageBoxModel.CallByLocalize(
                    "error", "NOT_ENOUGH_REWARD_MONEY", PopupMessageBoxModel.MessageBoxType.MBT_Confirm);
                    return false;
                }
                return true;
            })
            .Subscribe(mapList =>
            {
                // Disposes any earlier confirm subscription first, so after repeated clicks only
                // the latest popup can send a request.
                _messageBoxDispsable.SafeDispose();
                _messageBoxDispsable = popupMessageBoxModel.CallByLocalize(
                    string.Empty, "SWEEP_NOTICE", PopupMessageBoxModel.MessageBoxType.MBT_Both)
                    .Where(b => b)
                    .Subscribe(_ =>
                    {
                        var procType = DUNGEON_PROCESS_TYPE.DUNGEON_SWEEP;
                        messageDispatcher.SendMessage(
                            0L,
                            STREAM_TYPE.REQ_DUNGEON_PROCESS,
                            ref procType,
                            ref mapList,
                            false);
                    });

            })
            .AddTo(GetDisposable());
    }

    /// <summary>
    /// Adds up SweepCost over all slots and their PERPECT difficulties, regardless of remaining
    /// entries. For example, two perfect difficulties costing 10 and 20 give 30.
    /// </summary>
    private int CalcTotalSweepCost()
    {
        return _scenarioDungeonViewModel.DungeonSlotModels.Sum(x => x.Value.DifficultViewModels
            .Where(w => w.Value.ClearResult.Value == CLEAR_RESULT_GRADE.PERPECT)
            .Sum(s => s.Value.DefData.SweepCost));
    }

    /// <summary>
    /// Keeps recorded maps whose grade byte is at least 3 and whose used entry count is below the
    /// limit. The limit is found by following the map's scenario definition to its EnterCountId. A
    /// map with no recorded entries counts as 0 used, and a map missing either definition is
    /// dropped. For example, with a limit of 3, a map with 2 entries used is kept and one with 3
    /// used is dropped.
    /// </summary>
    private List<int> GetSweepableMapList()
    {
        return _clearRecoredModel.Datas
            .Where(e =>
            {
                // 완벽클리어가 아닌 던전은 패스
                if ((byte)e.Value < 3)
                {
                    return false;
                }

                // 현재 기록된 입장 횟수
                int enterCount = 0;
                _enterCountModel.EnterCountDic.TryGetValue(e.Key, out enterCount);

                // 해당 던전 맵의 입장횟수 ID
                DefDungeon.Scenario.Data scenarioDef;
                if (!_defScenario.TryGetValue(e.Key, out scenarioDef))
                {
                    return false;
                }

                // 해당 던전 맵의 입장횟수 정보
                DefEnterCount.Data defData;
                if (!_defEnterCount.TryGetValue(scenarioDef.EnterCountId, out defData))
                {
                    return false;
                }

                return defData.EnterCount > enterCount;
            })
            .Select(e => e.Key)
            .ToList();
    }

    /// <summary>
    /// Also releases the confirm-popup subscription, which is held outside GetDisposable.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        _messageBoxDispsable.SafeDispose();
    }
}
