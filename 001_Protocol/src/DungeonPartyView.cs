/*
 * Binds the party room list screen to an IDungeonPartyViewModelSetter. OnFrameLoaded links the
 * widgets by path and fills the wrap grid with pooled rows. It routes the create, recruit and
 * challenge buttons to the model and subscribes to model streams that resize the grid and turn
 * buttons on or off. OnInitializeItem binds a room to each row as the wrap content recycles it.
 * All subscriptions go into one CompositeDisposable, which is cleared on unload and disposed on
 * terminate.
 */
using System;
using System.Linq;
using UniRx;
using UnityEngine;

public class DungeonPartyView {
    private const string _baseItemPath = "PartyList/PartyItem";

    /// <summary>
    /// The path is resolved later by Link(frame), and the result of Link decides whether dependent
    /// setup runs.
    /// </summary>
    private readonly UxElement<UIWrapContent> _grid = new UxElement<UIWrapContent>("PartyList/ScrollView/Grid");

    private readonly UxElement<UIButton> _createButton = new UxElement<UIButton>("LowUI/ButtonsGrid/Button_Create");
    private readonly UxElement<UIButton> _recruitButton = new UxElement<UIButton>("LowUI/ButtonsGrid/Button_Recruit");
    private readonly UxElement<UIButton> _challengeButton =
        new UxElement<UIButton>("LowUI/ButtonsGrid/Button_Challenge");
    private readonly UxElement<UIScrollView> _scrollView = new UxElement<UIScrollView>("PartyList/ScrollView");

    private const string _scrollViewPath = "PartyList/ScrollView";
    private const string _groupHeadPath = "Bg/GroupHeadCheck";
    private const string _memberGridPath = "Bg/Grid_Join_Character";
    private const string _joinButtonPath = "Bg/Button_Join";
    private const string _outButtonPath = "Bg/Button_Out";
    private const string _portraitPath = "Profile_Picture";
    private const string _portraitSelectPath = "Profile_Select";
    private const string _headCheckPath = "PartyHeadCheck";
    private const string _levelLabelPath = "Info_Labels/Level_Label";
    private const string _nameLabelPath = "Info_Labels/Sub_Label";
    private const string _EjectButtonPath = "Button_Eject";

    private const string _createButtonPath = "LowUI/ButtonsGrid/Button_Create";
    private const string _recruitButtonPath = "LowUI/ButtonsGrid/Button_Recruit";
    private const string _challengeButtonPath = "LowUI/ButtonsGrid/Button_Challenge";

    private readonly CompositeDisposable _disposable = new CompositeDisposable();
    private GameObject _baseItem;
    /// <summary>
    /// Field injection; this must be set before OnFrameLoaded because the pooled rows are built
    /// with it.
    /// </summary>
    [Zenject.Inject] private Zenject.DiContainer _container = null;

    public DungeonPartyView(IDungeonPartyViewModelSetter model) {
        Model = model;
    }

    public IDungeonPartyViewModelSetter Model { get; private set; }

    #region Callback

    public void OnFrameLoaded(Transform FrameTransform) {
        _scrollView.Link(FrameTransform);
        FrameTransform.LinkGameobject(_baseItemPath, ref _baseItem);

        // Rows are pooled only when the grid is found, and those fixed rows are reused by
        // OnInitializeItem as the list scrolls.
        if (_grid.Link(FrameTransform)) {
            PartyRoomElement.AddPooledRows(_grid.Value.transform, _baseItem, _container);
            _grid.Value.onInitializeItem = OnInitializeItem;
            _grid.Value.SortBasedOnScrollMovement();
            _scrollView.Value.ResetPosition();
        }

        _createButton.Link(FrameTransform);

        // Recruit starts hidden; the leader and room-size stream below decides its enabled state.
        if (_recruitButton.Link(FrameTransform))
            _recruitButton.Value.gameObject.SetActive(false);

        _challengeButton.Link(FrameTransform);

        EventDelegate.Set(_createButton.Value.onClick, () => Model.OnCreateButton());
        EventDelegate.Set(_recruitButton.Value.onClick, () => Model.OnRecruitButton());
        EventDelegate.Set(_challengeButton.Value.onClick, () => Model.OnChallengeButton());


        // Any room list event (full set, my room added, or a room changed) recomputes the scroll
        // range.
        Observable.Merge(
                Model.WhenSetRooms,
                Model.WhenAddMyRoom.Select(_ => Unit.Default),
                Model.WhenModifedRoom.Select(_ => Unit.Default)
            )
            .Subscribe(
                _ => {
                    // Wrap indexes run downward from 0. With 4 rooms, minIndex is -3 and maxIndex
                    // is 0; with 0 rooms, minIndex is Min(0, 1), which is 0.
                    _grid.Value.minIndex = Mathf.Min(0, -Model.RoomCount + 1);
                    _grid.Value.maxIndex = 0;

                    // With 10 pooled children and 4 rooms, only children 0 to 3 are activated
                    // here, and OnInitializeItem hides rows past the room count.
                    int remark = Mathf.Min(_grid.Value.transform.childCount, Model.RoomCount);

                    Enumerable.Range(0, remark)
                        .Select(e => _grid.Value.transform.GetChild(e))
                        .Each(e => e.gameObject.SetActive(true));

                    _grid.Value.SortBasedOnScrollMovement();
                })
            .AddTo(_disposable);

        // Challenge follows leadership, and losing leadership also disables recruit right away.
        Model.IsLeader.Subscribe(e => {
            ScenarioDungeonDetailView.SetButtonEnable(e, _challengeButton, "", "");

            if (e == false)
                ScenarioDungeonDetailView.SetButtonEnable(false, _recruitButton, "", "");
        }).AddTo(_disposable);

        // Recruit is enabled when the player leads, has a room id other than 0, the room is found
        // and it has fewer than 5 members. StartWith evaluates this before any room event arrives.
        // For example, a leader in a 3-member room gets true, while a 5-member room gives false.
        Model.IsLeader.CombineLatest(
            Model.MyRoomIndex
                .CombineLatest(
                    Observable.Merge(
                        Model.WhenSetRooms,
                        Model.WhenAddMyRoom.Select(_ => Unit.Default),
                        Model.WhenModifedRoom.Select(_ => Unit.Default)
                    ).StartWith(Unit.Default),
                    (idx, _) => idx)
                .Where(_ => Model.IsLeader.Value == true)
                .Select(e => {
                    // (e == 0) 내 방 아이디가 0이면 연결이 아직 안됨
                    if (e == 0)
                        return false;

                    DungeonPartyViewModel.PartyRoom myRoom;
                    //  (Model.TryGetValue(e, out myRoom) == false) 데이터가 존재하지 않음. 
                    if (Model.TryGetValue(e, out myRoom) == false)
                        return false;

                    // 해당 방 인원이 5보다 작아야함.
                    return myRoom.MemberCount < 5;
                }),
            (isLeader, notFull) => isLeader && notFull)
            .Subscribe(e => ScenarioDungeonDetailView.SetButtonEnable(e, _recruitButton, "", ""))
            .AddTo(_disposable);

        // Create is enabled only while the player is in no room, that is, while MyRoomIndex is 0.
        Model.MyRoomIndex.Select(e => e == 0)
            .Subscribe(e => ScenarioDungeonDetailView.SetButtonEnable(e, _createButton, "", ""))
            .AddTo(_disposable);
    }

    /// <summary>
    /// realIndex is negative because of minIndex, so Abs maps -2 to room 2. With 3 rooms, realIndex
    /// -3 gives idx 3 and that row is hidden.
    /// </summary>
    private void OnInitializeItem(GameObject go, int wrapIndex, int realIndex) {
        int idx = Mathf.Abs(realIndex);

        if (_grid.Value.transform.childCount <= Model.RoomCount ||
            Model.RoomCount == 0) {
            if (Model.RoomCount <= idx) {
                go.SetActive(false);
                return;
            }
        }

        if (Model.RoomCount <= idx) {
            go.SetActive(false);
            return;
        }

        go.SetActive(true);

        // Rows are looked up by list position, and each row receives that room's own Index plus
        // the model.
        var rooms = Model.RoomList;

        var roomData = rooms[idx];

        var roomItem = go.GetComponent<PartyRoomElement>();
        if (roomItem == null)
            return;

        roomItem.Initialize(roomData.Index, Model);
    }

    /// <summary>
    /// Ends the current subscriptions on unload, so a later OnFrameLoaded subscribes into the same
    /// bag without keeping the old ones.
    /// </summary>
    public void OnFrameUnloaded() {
        _disposable.SafeClear();
    }

    public void OnTerminate() {
        _disposable.SafeDispose();
    }

    #endregion
}
