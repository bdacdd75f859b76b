/*
 * The party dungeon screen's working side: rooms and lookup by index, the user's own room and
 * leader flag, the selected unit, button handlers paired with streams that report them, and a cool
 * time flag. Server room lists come in through SetRooms with every room, or UpdateRoom with only
 * the room told of.
 */
using System;
using System.Collections.Generic;
using UniRx;

public interface IDungeonPartyViewModelSetter
{
    IReadOnlyReactiveProperty<bool> IsLeader { get; }
    IReadOnlyReactiveProperty<long> MyRoomIndex { get; }
    IReactiveProperty<long> SelectedUnitIndex { get; }
    int RoomCount { get; }
    IList<DungeonPartyViewModel.PartyRoom> RoomList { get; }
    IObservable<Unit> WhenSetRooms { get; }
    IObservable<long> WhenAddMyRoom { get; }
    IObservable<long> WhenModifedRoom { get; }
    /// <summary>
    /// MainGamePacketHandler looks up MyRoomIndex here to feed the party HUD; false makes it send
    /// an empty member list.
    /// </summary>
    bool TryGetValue(long idx, out DungeonPartyViewModel.PartyRoom room);
    void OnRoomAction(long idx, DungeonPartyViewModel.RoomAction roomAction);
    void OnEjectUnit(long idx);
    void OnCreateButton();
    void OnRecruitButton();
    void OnChallengeButton();
    IReadOnlyReactiveProperty<bool> IsInCoolTime { get; }
    IObservable<Unit> WhenClickCreateButton { get; }
    IObservable<Unit> WhenClickRecruitButton { get; }
    IObservable<Unit> WhenClickChallengeButton { get; }
    IObservable<Tuple<long, DungeonPartyViewModel.RoomAction>> WhenDoRoomAction { get; }
    IObservable<long> WhenClickEjectButton { get; }
    void StartCoolTime();
    /// <summary>
    /// Passed by ref; MainGamePacketHandler calls this for every party process type except INFO.
    /// </summary>
    void SetRooms(ref Protocol.PartyRoomList roomList);
    void UpdateRoom(ref Protocol.PartyRoomList roomList);
}
