/*
 * Drives the newcomer reward screen from DefAttendance definitions, using only rows whose Period
 * is nonzero. Rows are grouped first by Event_Unlock into left menus and then by Reward_Category
 * into sub menus. The constructor builds the left menus and starts a one-second countdown to the
 * account creation time plus MaxDays; this countdown locks menus by elapsed days and hides the
 * view when time is up. It then wires the click commands. Choosing a left menu rebuilds the sub
 * menus and selects the first one, which fills DataInfos; history and enter-count changes refill
 * DataInfos while the view is visible. A claim click sends a reward-process request for that row.
 */
using System;
using System.Collections;
using System.Linq;
using UniRx;
using UnityEngine;
using Model;
using Zenject;
using static EventNewComerViewModel;

public class EventNewComerViewModelController : ContentsViewModelController<EventNewComerViewModel>
{
    private readonly DefAttendance _defNewComer;
    private readonly ItemInfoViewModel _itemInfoViewModel;
    private readonly AttendanceUtilityModel _attendanceUtilityModel;
    private readonly IMessageDispatcher _messageDispatcher;
    private readonly IUnit _unit;
    private readonly Model.History _history;
    private readonly EnterCountModel _enterCountModel;
    private readonly RedDotModel _redDotModel;
    private readonly SystemMessageService _systemMessageService;

    /// <summary>
    /// Holds only the red-dot subscriptions of the current sub menus. It is cleared whenever the
    /// left menu changes, so sub menus that have been dropped stop updating.
    /// </summary>
    private readonly CompositeDisposable _disposableSubMenus = new CompositeDisposable();
    /// <summary>
    /// Last clicked (row, reward) pair, where (-1, -1) means no item info is shown. Clicking the
    /// same pair again hides the panel instead of reopening it.
    /// </summary>
    private readonly IntInfo2 _oldItemInfoValue = new IntInfo2(-1, -1);

    /// <summary>
    /// Days part of the previous tick's remaining time. Lock states are recomputed only when this
    /// value changes.
    /// </summary>
    private int _oldTimespanDays;

    public EventNewComerViewModelController(
        EventNewComerViewModel model,
        ContentsSelectModel contentsSelectModel,
        DefAttendance defNewComer,
        ItemInfoViewModel itemInfoViewModel,
        AttendanceUtilityModel attendanceUtilityModel,
        IMessageDispatcher messageDispatcher,
        [Inject(Id = "MAIN")] IUnit unit,
        Model.History history,
        EnterCountModel enterCountModel,
        RedDotModel redDotModel,
        SystemMessageService systemMessageService) : base(model, contentsSelectModel)
    {
        _defNewComer = defNewComer;
        _itemInfoViewModel = itemInfoViewModel;
        _attendanceUtilityModel = attendanceUtilityModel;
        _messageDispatcher = messageDispatcher;
        _unit = unit;
        _history = history;
        _enterCountModel = enterCountModel;
        _redDotModel = redDotModel;
        _systemMessageService = systemMessageService;

        // Left menus must exist before the countdown starts, because its first tick may set IsLock
        // on each entry in LeftMenuInfos.
        InitializeBaseInfos();
        CalcRemainTime();

        Model.OnClickButtonClose
			.Subscribe(_ => contentsSelectModel.SetContents(CONTENTS_TYPE.NONE))
			.AddTo(GetDisposable());

        Model.OnClickButtonLeftMenu
			.Subscribe(OnClickButtonLeftMenu)
			.AddTo(GetDisposable());

        Model.OnClickButtonSubMenu
			.Subscribe(OnClickButtonSubMenu)
			.AddTo(GetDisposable());

        Model.OnClickRewardItem
			.Subscribe(OnClickRewardItem)
			.AddTo(GetDisposable());

        Model.OnClickButtonData
			.Subscribe(OnClickButtonData)
			.AddTo(GetDisposable());

        // Forgets the remembered pair when the panel closes, so the next click on any reward opens
        // it.
        _itemInfoViewModel.WhenHideItemInfo
			.Subscribe(_ => _oldItemInfoValue.Set(-1, -1))
			.AddTo(GetDisposable());

        // 가입후 시간이 지남에 따른 갱신
        _history.WhenPropertyChanged
			.Where(_ => Model.IsVisible)
			.Subscribe(_ => SetItemDatas())
			.AddTo(GetDisposable());

        // EnterCountModel을 사용하는 아이템 갱신
        _enterCountModel.EnterCountDic
			.Merge3Observe((key, value) => Model.IsVisible)
			.Subscribe(_ => SetItemDatas())
			.AddTo(GetDisposable());
    }
    
    /// <summary>
    /// The sub-menu subscriptions are not part of the base disposable, so they are disposed
    /// separately here.
    /// </summary>
    public override void Dispose()
    {
        base.Dispose();
        _disposableSubMenus.Dispose();
    }

    private void InitializeBaseInfos()
    {
        // One left menu per distinct Event_Unlock value. For example, values 0, 0, 1 and 2 give 3
        // menus. Each menu i is then matched to the rows whose Event_Unlock equals i.
        int menuCount = _defNewComer.Values
                                    .Where(e => e.Period != 0)
                                    .Select(e => e.Event_Unlock)
                                    .Distinct()
                                    .Count();

        for (int i = 0; i < menuCount; ++i)
        {
            var roulette = new CLeftMenuInfos();
            roulette.NameLocalId = $"EventServerOpenMenus_{i}";
            roulette.IsLock.Value = false;
            roulette.RedDot.Value = false;
            {
                int menuIndex = i;
                // Both inputs start with a value, so CombineLatest emits at once. The red dot is
                // therefore computed at construction and again on every lock or history change.
                roulette.IsLock
                    .StartWith(roulette.IsLock.Value)
                    .CombineLatest(_history.WhenPropertyChanged.Select(_ => true).StartWith(true),
                        (e1, e2) => (Lock: e1, Info: roulette))
                    .Subscribe(e =>
                    {
                        var datas = _defNewComer.Values
                                                .Where(k => k.Event_Unlock == menuIndex && k.Period != 0)
                                                .ToList();

                        // A left menu shows a red dot only when it is unlocked and at least one of
                        // its rows is not yet complete but can be claimed. The content-level red
                        // dot is then rechecked.
                        e.Info.RedDot.Value = e.Lock == false
                                           && datas.Any(k =>
                                               {
                                                   _attendanceUtilityModel.GetCondition(k.Reward_Category, k.Index,
                                                       k.Condition_Id, k.Condition_Value,
                                                       out var isComplete, out var isGetAble);
                                                   return !isComplete && isGetAble;
                                               });
                        _redDotModel.RequestCheck(CONTENTS_TYPE.REWARD_SERVEROPEN);
                    }).AddTo(GetDisposable());
            }
            Model.LeftMenuInfos.Add(roulette);
        }

        Model.TitleLocalKey = "NEWCOMMER_REWARD_SERVEROPEN";
    }
    
    private void OnClickButtonLeftMenu(int menuIndex)
    {
        // Indexes past the list are ignored.
        if (menuIndex >= Model.LeftMenuInfos.Count)
        {
            return;
        }

        // A locked menu shows a system message and keeps the current selection and sub menus.
        if (Model.LeftMenuInfos[menuIndex].IsLock.Value)
        {
            _systemMessageService.Enqueue(Localization.Get("Locked_Title", true), true);
            return;
        }

        Model.CurrentLeftMenu = menuIndex;

        var datas = _defNewComer.Values
            .Where(e => e.Event_Unlock == menuIndex && e.Period != 0)
            .ToList();

        Model.SubMenuInfos.Clear();
        _disposableSubMenus.Clear();
        // The completion category gets no sub menu. DistinctBy keeps the first row of each
        // category, so sub menus follow the order in which each category first appears.
        var subInfo = datas
                      .Where(e => e.Reward_Category != DefAttendance.REWARD_CATEGORY.ACC_NEW_COMER_EVENT_COMPLETE)
                      .DistinctBy(e => e.Reward_Category);
        
        foreach (var data in subInfo)
        {
            var subMenuInfo = new CSubMenuInfos();
            subMenuInfo.RewardCategory = data.Reward_Category;
            subMenuInfo.NameLocalId = $"{data.Reward_Category.ToString()}_Title";
            // Computes this sub menu's red dot now and again on every history change, using the
            // same unclaimed-but-claimable rule as the left menus.
            _history.WhenPropertyChanged.Select(_ => true).StartWith(true)
                    .Subscribe(e =>
                    {
                        var targetDatas = _defNewComer.Values
                                                      .Where(k => k.Event_Unlock == menuIndex &&
                                                                  k.Reward_Category == subMenuInfo.RewardCategory &&
                                                                  k.Period != 0)
                                                      .ToList();
                        subMenuInfo.RedDot.Value = targetDatas.Any(k =>
                        {
                            _attendanceUtilityModel.GetCondition(k.Reward_Category, k.Index, k.Condition_Id,
                                k.Condition_Value, out var isComplete, out var isGetAble);
                            return !isComplete && isGetAble;
                        });

                    }).AddTo(_disposableSubMenus);
            Model.SubMenuInfos.Add(subMenuInfo);
        }

        // The view is signalled before sub menu 0 is executed. Executing it runs
        // OnClickButtonSubMenu, which sets CurrentSubMenu and fills DataInfos.
        Model.WhenLeftMenusSelected.Execute(menuIndex);
        Model.WhenRefreshSubMenuInfos.Execute();
        Model.OnClickButtonSubMenu.Execute(0);
        _itemInfoViewModel.HideItemInfo();
    }

    private void OnClickButtonSubMenu(int menuIndex)
    {
        Model.CurrentSubMenu = menuIndex;
        SetItemDatas();
        _itemInfoViewModel.HideItemInfo();
    }
    
    private void SetItemDatas()
    {
        // A sub-menu position past the list, such as any position when the list is empty, leaves
        // DataInfos as it was.
        if (Model.CurrentSubMenu >= Model.SubMenuInfos.Count)
        {
            return;
        }

        var category = Model.SubMenuInfos[Model.CurrentSubMenu].RewardCategory;
        var datas = _defNewComer.Values
            .Where(e => e.Event_Unlock == Model.CurrentLeftMenu
                     && e.Reward_Category == category
                     && e.Period != 0)
            .ToList();

        Model.DataInfos.Clear();
        foreach (var data in datas)
        {
            var newInfo = new CDataInfos();
            _attendanceUtilityModel.GetCondition(data.Reward_Category, data.Index, data.Condition_Id,
                data.Condition_Value, out var isComplete, out var isGetAble);
            newInfo.ItemIndex = data.Index;
            newInfo.NameLocalId = data.NameId;
            newInfo.IsCompleted = isComplete;
            // A completed row is never marked claimable, even if the condition reports it as
            // claimable.
            newInfo.IsGetAble = isComplete == false && isGetAble;

            data.Rewards.Each(e =>
            {
                var rewardInfo = new CRewardItemInfos();
                rewardInfo.RewardType = e.Type;
                rewardInfo.ItemIndex = e.Index;
                rewardInfo.ItemCount = (int)e.Count;
                newInfo.RewardItemInfos.Add(rewardInfo);
            });

            Model.DataInfos.Add(newInfo);
        }

        // Tells the view that DataInfos has been rebuilt.
        Model.WhenRefreshDataInfos.Execute();
    }

    private void OnClickRewardItem(IntInfo2 info)
    {
        // A repeated click on the same reward toggles the panel closed.
        if (_oldItemInfoValue.Value1 == info.Value1 && _oldItemInfoValue.Value2 == info.Value2)
        {
            _itemInfoViewModel.HideItemInfo();
            return;
        }

        // The pair is stored before the range checks, so an out-of-range click is still
        // remembered.
        _oldItemInfoValue.Value1 = info.Value1;
        _oldItemInfoValue.Value2 = info.Value2;
        
        if (info.Value1 >= Model.DataInfos.Count)
        {
            return;
        }
        var dataInfo = Model.DataInfos[info.Value1];
        
        if(info.Value2 >= dataInfo.RewardItemInfos.Count)
        {
            return;
        }
        var rewardInfo = dataInfo.RewardItemInfos[info.Value2];
        // ResetData runs before ShowItemInfo so each display starts from cleared data.
        _itemInfoViewModel.ResetData();
        _itemInfoViewModel.ShowItemInfo(rewardInfo.RewardType, rewardInfo.ItemIndex);
    }

    private void OnClickButtonData(int index)
    {
        if(index >= Model.DataInfos.Count)
        {
            return;
        }
        SendPacket(index);
    }

    /// <summary>
    /// Performs no range check itself; OnClickButtonData checks the index first. It sends the row's
    /// definition Index as the reserved argument of an attendance reward-process request, with the
    /// silence flag set.
    /// </summary>
    public void SendPacket(int index)
    {
        var itemIndex = Model.DataInfos[index].ItemIndex;

        Protocol.REWARD_PROCESS_TYPE rewardProcessType = Protocol.REWARD_PROCESS_TYPE.RP_ATTENDANCE;
        int reserved = itemIndex;
        bool argSilence = true;
            
        _messageDispatcher.SendMessage(
            0,
            Protocol.STREAM_TYPE.REQ_REWARD_PROCESS,
            ref rewardProcessType,
            ref reserved,
            ref argSilence,
            false);
    }
    
    private void CalcRemainTime()
    {
        // The coroutine's subscription is tied to the base disposable, so disposing the controller
        // stops the loop.
        Observable.FromCoroutine(_ => ProcessRemainTime())
                  .Subscribe()
                  .AddTo(GetDisposable());
    }

    private IEnumerator ProcessRemainTime()
    {
        while (true)
        {
            // The end time is the account creation time read from Quid plus MaxDays. For example,
            // with MaxDays 7 and creation 2 days 3 hours ago, 4 days 21 hours remain.
            var createTime = _unit.Quid.GetBirthdayFromQuid();
            var lastTime = createTime.AddDays(_defNewComer.MaxDays);

            var timespan = lastTime - DateTime.Now;
            // Once the end time has passed, the text becomes "0", the view is hidden and the loop
            // ends for good.
            if (timespan.TotalSeconds < 0)
            {
                Model.RemainTime.Value = "0";
                Model.ActiveView.Value = false;
                break;
            }

            Model.RemainTime.Value = $"{timespan.Days}{Localization.Get("Days", true)} {timespan.Hours:00}:{timespan.Minutes:00}:{timespan.Seconds:00}";

            if (_oldTimespanDays != timespan.Days)
            {
                for (var i = 0; i < Model.LeftMenuInfos.Count; i++)
                {
                    // Menu i is unlocked only when i < MaxDays - Days. With MaxDays 7 and 4 whole
                    // days left, menus 0 to 2 are open and menus from 3 on are locked.
                    Model.LeftMenuInfos[i].IsLock.Value = i >= _defNewComer.MaxDays - timespan.Days;
                }

                Model.WhenRefreshLeftMenusLockState.Execute();
            }

            // Stored for the comparison on the next tick.
            _oldTimespanDays = timespan.Days;
            Model.ActiveView.Value = true;
            // ActiveView is reasserted on every tick, then the loop waits one second.
            yield return new WaitForSeconds(1.0f);
        }
    }
}
