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
    bool TryGetValue(long idx, out DungeonPartyViewModel.PartyRoom room);
    void OnRoomAction(long idx, DungeonPartyViewModel.RoomAction roomAction);
    void OnEjectUnit(long idx);
    void OnCreateButton();
    void OnRecruitButton();
    void OnChallengeButton();
}
