using System;
using Protocol;
using UniRx;

/// <summary>
/// Sends the party room requests of the selected party dungeon: the room list when a dungeon is
/// picked, and create, join, leave, recruit, eject and challenge from the room view's buttons. A
/// click during the cool time after the last request is ignored. The server's NFY_PARTY_PROCESS
/// answers reach the view model through MainGamePacketHandler.
/// </summary>
public class DungeonPartyController : ViewController<IDungeonPartyViewModelSetter>
{
    private readonly IMessageDispatcher _messageDispatcher;
    private readonly PartyDungeonViewModel _partyDungeonViewModel;
    private readonly DefDungeon.GroupInfo _defGroupInfo;

    public DungeonPartyController(IDungeonPartyViewModelSetter model, IMessageDispatcher messageDispatcher,
        PartyDungeonViewModel partyDungeonViewModel, DefDungeon.GroupInfo defGroupInfo) : base(model)
    {
        _messageDispatcher = messageDispatcher;
        _partyDungeonViewModel = partyDungeonViewModel;
        _defGroupInfo = defGroupInfo;

        partyDungeonViewModel.SelectedDungeonGroupIndex.Where(e => e != 0)
            .Subscribe(_ => Send(PARTY_PROCESS_TYPE.LIST, new PartyList_Arg_ { _iDungeonIDX = DungeonIndex })).AddTo(GetDisposable());

        model.WhenClickCreateButton.Where(_ => !model.IsInCoolTime.Value)
            .Subscribe(_ => Send(PARTY_PROCESS_TYPE.CREATE, new PartyCreate_Arg_ { _iDungeonIDX = DungeonIndex })).AddTo(GetDisposable());
        model.WhenDoRoomAction.Where(_ => !model.IsInCoolTime.Value).Subscribe(e =>
        {
            if (e.Item2 == DungeonPartyViewModel.RoomAction.JOIN)
                Send(PARTY_PROCESS_TYPE.JOIN, new PartyJoin_Arg_ { _iDungeonIDX = DungeonIndex, _kPartyRoomQuid = e.Item1 });
            else if (e.Item2 == DungeonPartyViewModel.RoomAction.OUT)
                Send(PARTY_PROCESS_TYPE.EXIT, new PartyExit_Arg_ { _iDungeonIDX = DungeonIndex });
        }).AddTo(GetDisposable());
        model.WhenClickEjectButton.Where(_ => !model.IsInCoolTime.Value)
            .Subscribe(e => Send(PARTY_PROCESS_TYPE.BAN, new PartyBan_Arg_ { _kUnitIDX = e })).AddTo(GetDisposable());
        model.WhenClickRecruitButton.Where(_ => !model.IsInCoolTime.Value)
            .Subscribe(_ => Send(PARTY_PROCESS_TYPE.INFO, new PartyJoin_Arg_ { _iDungeonIDX = DungeonIndex, _kPartyRoomQuid = model.MyRoomIndex.Value })).AddTo(GetDisposable());
        model.WhenClickChallengeButton.Where(_ => !model.IsInCoolTime.Value)
            .Subscribe(_ => Send(PARTY_PROCESS_TYPE.PLAY, new PartyJoin_Arg_ { _iDungeonIDX = DungeonIndex, _kPartyRoomQuid = model.MyRoomIndex.Value })).AddTo(GetDisposable());
    }

    /// <summary>
    /// The party dungeon of the selected group, 0 when the group is not in the table.
    /// </summary>
    private int DungeonIndex
    {
        get
        {
            DefDungeon.GroupInfo.Data group;
            return _defGroupInfo.TryGetValue(_partyDungeonViewModel.SelectedDungeonGroupIndex.Value, out group) ? group.DungeonId1 : 0;
        }
    }

    private void Send<T>(PARTY_PROCESS_TYPE processType, T arg)
    {
        if (processType != PARTY_PROCESS_TYPE.LIST)
            Model.StartCoolTime();
        _messageDispatcher.SendMessage(0L, STREAM_TYPE.REQ_PARTY_PROCESS, ref processType, ref arg);
    }
}
