/*
 * Holds the dungeon party rooms received in protocol messages and exposes them to a view as
 * reactive streams. SetRooms replaces every room, and UpdateRoom merges rooms by key. Both then
 * rebuild the cached list with the main unit's room first and recompute that room's index.
 * SetRooms then fires WhenSetRooms, and UpdateRoom fires one WhenModifedRoom per replaced room.
 * Each PartyRoom turns button presses into calls on the setter interface, which re-emits them as
 * observable commands. Leadership is derived from the main unit holding slot 0 of its room, and a
 * one-second cooldown counts down on unscaled time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UniRx;
using UnityEngine;
using Zenject;

public class DungeonPartyViewModel : System.IDisposable, IDungeonPartyViewModelSetter, IDungeonPartyViewModel
{
    /// <summary>
    /// The PartyRoom constructor assigns only JOIN (main unit absent) or OUT (main unit present).
    /// </summary>
    public enum RoomAction
    {
        NONE = 0,
        JOIN,
        OUT
    }
    
    /// <summary>
    /// Wraps one room's condition. Enumerating it yields the slots in list order, and slot 0 is
    /// treated as the leader.
    /// </summary>
    public class PartyRoom : IEnumerable<PartySlotCondition>
    {
        public long Index { get; private set; }

        public PartyRoomCondition RoomCondition => _roomCondition;
        public int MemberCount => _roomCondition._kContPartySlot.Count;
        public RoomAction AvableRoomAction { get; private set; }

        private readonly IDungeonPartyViewModelSetter _setter;
        private PartyRoomCondition _roomCondition;
        private readonly long _mainUnitIndex;

        public PartyRoom(IDungeonPartyViewModelSetter setter, long index, PartyRoomCondition roomCondition, long mainUnitIndex)
        {
            Index = index;
            _setter = setter;
            _roomCondition = roomCondition;
            _mainUnitIndex = mainUnitIndex;
            // Fixed at construction. It stays current because SetRooms and UpdateRoom replace
            // rooms with new PartyRoom instances rather than mutating them.
            AvableRoomAction =
                _roomCondition._kContPartySlot.Any(e => e._kUnitIDX == mainUnitIndex)
                    ? RoomAction.OUT
                    : RoomAction.JOIN;
        }

        public void OnRoomActionButton()
        {
            _setter.OnRoomAction(Index, AvableRoomAction);
        }

        /// <summary>
        /// Refuses to eject the main unit or any unit not in this room. Otherwise it forwards to
        /// the setter, which fires WhenClickEjectButton.
        /// </summary>
        public void OnEjectButton(long unitIdx)
        {
            if (unitIdx == _mainUnitIndex)
            {
                return;
            }

            if (_roomCondition._kContPartySlot.Any(e => e._kUnitIDX == unitIdx))
            {
                _setter.OnEjectUnit(unitIdx);
            }
        }

        /// <summary>
        /// A unit is selected only if it sits in this room, the main unit is also here and holds
        /// slot 0, and the target is someone other than the main unit.
        /// </summary>
        public void OnPortraitButton(long unitIdx)
        {
            if (_roomCondition._kContPartySlot.All(e => e._kUnitIDX != unitIdx))
            {
                return;
            }

            if (AvableRoomAction != RoomAction.OUT)
            {
                return;
            }
            
            // Indexing slot 0 is reached only after the OUT check, which guarantees the main unit
            // occupies a slot, so the list is not empty here.
            if (_roomCondition._kContPartySlot[0]._kUnitIDX != _mainUnitIndex)
            {
                return;
            }

            if (_mainUnitIndex == unitIdx)
            {
                return;
            }
            
            _setter.SelectedUnitIndex.Value = unitIdx;
        }

        public IEnumerator<PartySlotCondition> GetEnumerator()
        {
            return ((IEnumerable<PartySlotCondition>)_roomCondition._kContPartySlot).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Keyed by room index. Removals from this dictionary feed WhenRemoveRoom.
    /// </summary>
    private readonly ReactiveDictionary<long, PartyRoom> _rooms = new ReactiveDictionary<long, PartyRoom>();
    private readonly ReactiveCommand<Unit> _whenSetRooms = new ReactiveCommand<Unit>();
    private readonly ReactiveCommand<long> _whenModifedRoom = new ReactiveCommand<long>();

    /// <summary>
    /// Stays null until RoomList is first read or until SetRooms or UpdateRoom rebuilds it.
    /// </summary>
    private List<PartyRoom> _cachedRoomList;
    private readonly long _unitIdx;
    
    public DungeonPartyViewModel([Inject(Id = "MAIN")] IUnit mainUnit)
    {
        _unitIdx = mainUnit.Quid;
        WhenRemoveRoom = _rooms.ObserveRemove().Select(e => e.Key).AsObservable();

        WhenModifedRoom
            .Where(e => _rooms.ContainsKey(e))
            .Subscribe(e =>
            {
                // A unit index of 0 is read as "main unit not found", so only rooms that actually
                // contain the main unit become my room.
                if (_rooms[e].FirstOrDefault(unit => unit._kUnitIDX == _unitIdx)._kUnitIDX != 0)
                {
                    _myRoomIndex.Value = e;
                }
            })
            .AddTo(_disposable);

        // 0 means "in no room", the same value GetMyRoomIndex returns when no room holds the main
        // unit.
        WhenRemoveRoom
            .Where(e => e == _myRoomIndex.Value)
            .Subscribe(e =>
            {
                _myRoomIndex.Value = 0;
            }).AddTo(_disposable);

        // Re-evaluated on an index change, any room modification, or a full set. Example: my room
        // 5 with slots [A, me] yields false, and slots [me, A] yields true.
        _isLeader = Observable.Merge(
            _myRoomIndex,
            _whenModifedRoom.Select(_ => _myRoomIndex.Value),
            _whenSetRooms.Select(_ => _myRoomIndex.Value)).Select(e =>
        {
            if (_rooms.TryGetValue(e, out var room))
            {
                return _rooms[e].FirstOrDefault()._kUnitIDX == _unitIdx;
            }

            return false;
        }).ToReadOnlyReactiveProperty(false);
        
        // Because ReactiveProperty skips repeated values, this fires only when the main unit moves
        // into a different nonzero room.
        WhenAddMyRoom = _myRoomIndex.Where(e => e != 0).AsObservable();

        IsInCoolTime = _coolTime.Select(e => e.IsGreater(0f)).ToReadOnlyReactiveProperty().AddTo(_disposable);
    }

    /// <summary>
    /// Copies the rooms and moves my room to the front. Example: if the values enumerate as 3, 5, 7
    /// and my room is 5, the result is [5, 3, 7]. When no room matches, the order is left
    /// unchanged.
    /// </summary>
    private void UpdateCachedRoomList(long myRoomIdx)
    {
        _cachedRoomList = _rooms.Values.ToList();

        if (_rooms.TryGetValue(myRoomIdx, out var room))
        {
            _cachedRoomList.RemoveAll(e => e.Index == myRoomIdx);
            _cachedRoomList.Insert(0, room);
        }
    }

    /// <summary>
    /// Built lazily on first read and afterwards refreshed only by SetRooms or UpdateRoom.
    /// </summary>
    public IList<PartyRoom> RoomList
    {
        get
        {
            if (_cachedRoomList == null)
            {
                UpdateCachedRoomList(_myRoomIndex.Value);
            }
            return _cachedRoomList;
        }
    }

    private readonly ReactiveCommand<long> _whenClickEjectButton = new ReactiveCommand<long>();
    private readonly ReactiveProperty<long> _selectedUnit = new ReactiveProperty<long>();
    private readonly ReactiveCommand<Tuple<long, RoomAction>> _whenDoRoomAction =
        new ReactiveCommand<Tuple<long, RoomAction>>();
    private readonly ReactiveCommand<Unit> _whenClickCreateButton = new ReactiveCommand<Unit>();
    private readonly ReactiveCommand<Unit> _whenClickRecruitButton = new ReactiveCommand<Unit>();
    private readonly ReactiveCommand<Unit> _whenClickChallengeButton = new ReactiveCommand<Unit>();
    /// <summary>
    /// 0 means the main unit is in no room.
    /// </summary>
    private readonly ReactiveProperty<long> _myRoomIndex = new ReactiveProperty<long>();
    public IReadOnlyReactiveProperty<long> MyRoomIndex => _myRoomIndex;
    public IReadOnlyReactiveProperty<bool> IsInCoolTime { get; private set; }

    private readonly ReactiveProperty<float> _coolTime = new ReactiveProperty<float>(0);
    public IReadOnlyReactiveProperty<float> CoolTime => _coolTime;

    private System.IDisposable _coolTimeDispose;
    
    public IObservable<long> WhenAddMyRoom { get; private set; }
    public IObservable<long> WhenModifedRoom => _whenModifedRoom.AsObservable();
    public IObservable<long> WhenRemoveRoom { get; private set; }
    public IObservable<Unit> WhenSetRooms => _whenSetRooms.AsObservable();

    /// <summary>
    /// Returns the first room containing the main unit, or 0 when none does.
    /// </summary>
    private long GetMyRoomIndex()
    {
        var myRoomInfo = _rooms.Values.FirstOrDefault(e => e.Any(k => k._kUnitIDX == _unitIdx));
        return myRoomInfo?.Index ?? 0;
    }

    private void UpdateMyRoomIndex(long idx)
    {
        _myRoomIndex.Value = idx;
    }

    /// <summary>
    /// Order matters: rooms are filled before the index is computed, and the cache and index are
    /// updated before the event, so subscribers read the new state.
    /// </summary>
    public void SetRooms(ref PartyRoomList roomList)
    {
        _rooms.Clear();
        
        roomList._kContRoom.Each(e =>
        {
            _rooms.Add(e.Key, new PartyRoom(this, e.Key, e.Value, _unitIdx));
        });

        var idx = GetMyRoomIndex();
        UpdateCachedRoomList(idx);
        UpdateMyRoomIndex(idx);
        _whenSetRooms.Execute(Unit.Default);
    }

    /// <summary>
    /// Rooms missing from the message are kept, not removed. New keys are added without a
    /// WhenModifedRoom event. Modified events fire only after the cache and index are current.
    /// </summary>
    public void UpdateRoom(ref PartyRoomList roomList)
    {
        List<long> modifiedList = new List<long>();
        roomList._kContRoom.Each(e =>
        {
            if (_rooms.ContainsKey(e.Key))
            {
                _rooms[e.Key] = new PartyRoom(this, e.Key, e.Value, _unitIdx);
                modifiedList.Add(e.Key);
            }
            else
            {
                _rooms.Add(e.Key, new PartyRoom(this, e.Key, e.Value, _unitIdx));
            }
        });

        var idx =  GetMyRoomIndex();
        UpdateCachedRoomList(idx);
        UpdateMyRoomIndex(idx);

        modifiedList.Each(e =>
        {
            _whenModifedRoom.Execute(e);
        });
    }

    public void OnCreateButton()
    {
        _whenClickCreateButton.Execute(Unit.Default);
    }

    public IObservable<Unit> WhenClickCreateButton => _whenClickCreateButton.AsObservable();
    
    public void OnRecruitButton()
    {
        _whenClickRecruitButton.Execute(Unit.Default);
    }

    public IObservable<Unit> WhenClickRecruitButton => _whenClickRecruitButton.AsObservable();

    public void OnChallengeButton()
    {
        _whenClickChallengeButton.Execute(Unit.Default);
    }

    public IObservable<Unit> WhenClickChallengeButton => _whenClickChallengeButton.AsObservable();

    public IObservable<Tuple<long, RoomAction>> WhenDoRoomAction => _whenDoRoomAction.AsObservable();
    
    /// <summary>
    /// Bundles the room index with the action so a single stream carries both the join and leave
    /// requests.
    /// </summary>
    public void OnRoomAction(long idx, RoomAction roomAction)
    {
        _whenDoRoomAction.Execute(new Tuple<long, RoomAction>(idx, roomAction));
    }

    public IObservable<long> WhenClickEjectButton => _whenClickEjectButton.AsObservable();
    
    IReadOnlyReactiveProperty<long> IDungeonPartyViewModel.SelectedUnitIndex => _selectedUnit;

    public int RoomCount => _rooms.Count;
    public IReadOnlyReactiveProperty<bool> IsLeader => _isLeader;
    
    public void OnEjectUnit(long idx)
    {
        _whenClickEjectButton.Execute(idx);
    }

    IReactiveProperty<long> IDungeonPartyViewModelSetter.SelectedUnitIndex => _selectedUnit;

    /// <summary>
    /// Disposes any running countdown first so two coroutines never subtract from the same value.
    /// </summary>
    public void StartCoolTime()
    {
        _coolTimeDispose.SafeDispose();
        _coolTime.Value = 1f;
        _coolTimeDispose = Observable.FromMicroCoroutine(_ => CoolTimeCoroutine()).Subscribe();
    }

    private IEnumerator CoolTimeCoroutine()
    {
        while (_coolTime.Value.IsGreater(0f))
        {
            yield return null;
            // Clamped at 0, which ends the loop. Unscaled time keeps the countdown independent of
            // Time.timeScale.
            _coolTime.Value = Mathf.Max(0, _coolTime.Value - Time.unscaledDeltaTime);
        }
    }

    public bool TryGetValue(long idx, out PartyRoom room)
    {
        return _rooms.TryGetValue(idx, out room);
    }

    /// <summary>
    /// Stops the countdown first, then releases the constructor subscriptions.
    /// </summary>
    public void Dispose()
    {
        _coolTimeDispose.SafeDispose();
        _disposable.SafeDispose();
        _whenClickCreateButton.SafeDispose();
        WhenModifedRoom.SafeDispose();
        WhenRemoveRoom.SafeDispose();
    }

    /// <summary>
    /// Field initializers run before the constructor body, so AddTo(_disposable) in the constructor
    /// sees this instance despite the field being declared last.
    /// </summary>
    private readonly CompositeDisposable _disposable = new CompositeDisposable();
    private readonly IReadOnlyReactiveProperty<bool> _isLeader;
}
