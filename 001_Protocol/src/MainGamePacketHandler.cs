using System;
using Protocol;
using UniRx;
using Zenject;

// Takes the server's unit transactions (NFY_UNIT_TRAN: the UNIT_TRAN_TYPE, then a count of events,
// each a UNIT_TRAN_EVENT_TYPE and its Changed_* struct) and applies each change to the model that
// waits for it. The models are optional, as a scene binds only some of them.
public class MainGamePacketHandler : IPacketHandler
{
    private readonly ReactiveCommand<UNIT_TRAN_TYPE> _whenNotifyStart = new ReactiveCommand<UNIT_TRAN_TYPE>();
    private readonly ReactiveCommand<Changed_ItemInfo_ETC_> _whenNotifyItemEtc = new ReactiveCommand<Changed_ItemInfo_ETC_>();
    private readonly ReactiveCommand<UNIT_TRAN_TYPE> _whenNotifyFinished = new ReactiveCommand<UNIT_TRAN_TYPE>();

    [InjectOptional] private InventoryStorage _inventoryStorage;
    [InjectOptional] private BookModel _bookModel;
    [InjectOptional] private QuestController _questController;
    [InjectOptional] private QuizInfoModel _quizInfoModel;
    [InjectOptional] private SanctumStateModel _sanctumStateModel;
    [InjectOptional(Id = "MAIN")] private ClearRecoredModel _clearRecoredModel;
    [InjectOptional] private Model.EnterCountModel _enterCountModel;
    [InjectOptional] private IDungeonPartyViewModelSetter _dungeonParty;
    [InjectOptional] private IMainHudPartyMemberViewModelSetter _partyMember;

    public IObservable<UNIT_TRAN_TYPE> WhenNotifyStart => _whenNotifyStart;
    public IObservable<Changed_ItemInfo_ETC_> WhenNotifyItemEtc => _whenNotifyItemEtc;
    public IObservable<UNIT_TRAN_TYPE> WhenNotifyFinished => _whenNotifyFinished;

    public bool Handle(STREAM_TYPE type, Network.Stream stream)
    {
        if (type == STREAM_TYPE.NFY_PARTY_PROCESS)
            return HandleParty(stream);
        if (type != STREAM_TYPE.NFY_UNIT_TRAN)
            return false;

        var tranType = stream.Pop<UNIT_TRAN_TYPE>();
        _whenNotifyStart.Execute(tranType);
        for (var count = stream.Pop<int>(); count > 0; count--)
        {
            // An event of a kind not handled here has no known length, so the rest is dropped.
            if (!Apply(stream.Pop<UNIT_TRAN_EVENT_TYPE>(), stream))
                break;
        }

        _whenNotifyFinished.Execute(tranType);
        return true;
    }

    // NFY_PARTY_PROCESS: the PARTY_PROCESS_TYPE, then the rooms of the party dungeon (all of them,
    // or for INFO only the room told of); the party HUD gets the members of the unit's room.
    private bool HandleParty(Network.Stream stream)
    {
        var processType = stream.Pop<PARTY_PROCESS_TYPE>();
        var rooms = stream.Pop<PartyRoomList>();
        if (_dungeonParty == null)
            return true;
        if (processType == PARTY_PROCESS_TYPE.INFO)
            _dungeonParty.UpdateRoom(ref rooms);
        else
            _dungeonParty.SetRooms(ref rooms);
        DungeonPartyViewModel.PartyRoom room;
        _partyMember?.SetPartyMember(_dungeonParty.TryGetValue(_dungeonParty.MyRoomIndex.Value, out room)
            ? room.RoomCondition._kContPartySlot : new System.Collections.Generic.List<PartySlotCondition>());
        return true;
    }

    private bool Apply(UNIT_TRAN_EVENT_TYPE eventType, Network.Stream stream)
    {
        switch (eventType)
        {
            case UNIT_TRAN_EVENT_TYPE.ITEM_EQUIP:
                var equip = stream.Pop<Changed_ItemInfo_Equip_>();
                _inventoryStorage?.UpdateInven(ref equip);
                _bookModel?.UpdateInven(ref equip);
                return true;
            case UNIT_TRAN_EVENT_TYPE.ITEM_ETC:
                var etc = stream.Pop<Changed_ItemInfo_ETC_>();
                _inventoryStorage?.UpdateInven(ref etc);
                _bookModel?.UpdateInven(ref etc);
                _whenNotifyItemEtc.Execute(etc);
                return true;
            case UNIT_TRAN_EVENT_TYPE.RUNE:
                var rune = stream.Pop<Changed_Rune_>();
                _inventoryStorage?.UpdateRune(ref rune);
                return true;
            case UNIT_TRAN_EVENT_TYPE.QUEST:
                var quest = stream.Pop<Changed_Quest_>();
                _questController?.Update(quest);
                return true;
            case UNIT_TRAN_EVENT_TYPE.QUIZ:
                var quiz = stream.Pop<Changed_Quiz_>();
                _quizInfoModel?.ChangeQuizInfo(quiz);
                return true;
            case UNIT_TRAN_EVENT_TYPE.SANCTUM:
                var sanctum = stream.Pop<Changed_Sanctum_>();
                _sanctumStateModel?.ChangeSanctum(ref sanctum);
                return true;
            case UNIT_TRAN_EVENT_TYPE.CLEAR_RECORD:
                var record = stream.Pop<Changed_ClearRecord_>();
                _clearRecoredModel?.Update(ref record);
                return true;
            case UNIT_TRAN_EVENT_TYPE.ENTER_COUNT_CLEAR:
                var reset = stream.Pop<Changed_EnterCount_Reset_>();
                _enterCountModel?.SetYesterday(ref reset);
                return true;
            case UNIT_TRAN_EVENT_TYPE.ENTER_COUNT_VALUE:
                var value = stream.Pop<Changed_EnterCount_Value_>();
                _enterCountModel?.Update(ref value);
                return true;
        }

        return false;
    }
}
