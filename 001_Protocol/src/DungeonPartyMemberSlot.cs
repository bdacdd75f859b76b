/*
 * A slot widget that shows one party member's name, level and portrait. On Awake it links its
 * child widgets, so they exist before SetCondition runs. SetCondition copies one slot of a
 * PartyRoom into _savedCondition, or clears it when the index is past the member count. It then
 * fills the labels and portrait, routes eject and portrait clicks to the room, and follows the
 * view model's selected unit. The highlight and eject button show only while this slot's unit is
 * the selected one.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;

public class DungeonPartyMemberSlot : MonoBehaviour {
    private UIButton _button;
    private UIButton _buttonEject;

    private DefClassTable.Pc _defPcTable;
    private DefPortrait _defPortrait;
    private IAtlasPool _atlasPool;
    private IDungeonPartyViewModel _dungeonPartyViewModel;
    /// <summary>
    /// Subscription to the selected unit index, replaced on each SetCondition so that only the
    /// latest binding drives the highlight.
    /// </summary>
    private IDisposable _disposable;
    private UISprite _starSprite;

    private UILabel _labelLevel;
    private UILabel _labelName;
    private UISprite _portrait;
    private GameObject _portraitSelect;
    /// <summary>
    /// Slot data of the current member. The click handlers and OnLocalize read it when they run,
    /// not when they were set.
    /// </summary>
    private Protocol.PartySlotCondition _savedCondition;

    private Transform _transform;

    public DungeonPartyMemberSlot() { }

    /// <summary>
    /// Zenject fills these after construction, and SetPortraitSprite and the selection subscription
    /// in SetCondition both rely on them.
    /// </summary>
    [Inject]
    public void InitDependency(IAtlasPool atlasPool, IDungeonPartyViewModel dungeonPartyViewModel,
        DefClassTable.Pc defPcTable, DefPortrait defPortrait) {
        _atlasPool = atlasPool;
        _dungeonPartyViewModel = dungeonPartyViewModel;
        _defPcTable = defPcTable;
        _defPortrait = defPortrait;
    }

    private void Awake() {
        OnFrameLoaded(this.transform);
    }

    /// <summary>
    /// Unit id of the shown member, where 0 marks an empty slot that clicks and the selection
    /// filter ignore.
    /// </summary>
    public long Quid { get; private set; }

    public void OnFrameLoaded(Transform frameTransform) {
        _transform = frameTransform;
        _button = frameTransform.GetComponent<UIButton>();

        frameTransform.LinkComponent("Profile_Picture", ref _portrait);
        frameTransform.LinkGameobject("Portrait_Select", ref _portraitSelect);
        frameTransform.LinkComponent("PartyHeadCheck", ref _starSprite);
        frameTransform.LinkComponent("Info_Labels/Level_Label", ref _labelLevel);
        frameTransform.LinkComponent("Info_Labels/Sub_Label", ref _labelName);
        frameTransform.LinkComponent("Button_Eject", ref _buttonEject);
    }

    #region Internal Method

    /// <param name="slotIdx"> 파티 Index</param>
    /// <param name="room"> 파티 룸 ViewModel </param>
    public void SetCondition(int slotIdx, DungeonPartyViewModel.PartyRoom room) {
        // A null room returns early and keeps whatever the slot showed before.
        if (room == null)
            return;


        // With 3 members, slotIdx 0 to 2 copies the entry from _kContPartySlot, while slotIdx 3 or
        // 4 clears the slot so Quid becomes 0.
        if (_transform == null || room.MemberCount <= slotIdx)
            SetEmpty();
        else
            _savedCondition = room.RoomCondition._kContPartySlot[slotIdx];

        Quid = _savedCondition._kUnitIDX;


        _labelName.text = _savedCondition._kUnitName;
        OnLocalize();
        // Hidden here; the selection subscription below shows it again when this unit is selected.
        _buttonEject.gameObject.SetActive(false);

        // EventDelegate.Set replaces the earlier handler, so repeated calls do not stack
        // callbacks, and each lambda targets the latest room.
        EventDelegate.Set(_buttonEject.onClick, () => {
            if (_savedCondition._kUnitIDX != 0)
                room.OnEjectButton(Quid);
        });

        EventDelegate.Set(_button.onClick, () => {
            if (_savedCondition._kUnitIDX != 0)
                room.OnPortraitButton(Quid);
        });


        SetPortraitSprite();

        if (_disposable != null)
            _disposable.Dispose();

        // Merging in Observable.Return pushes the current selection at once, so the highlight is
        // right before any change. Empty slots are filtered out; for example, if the selection is
        // 42 and Quid is 42, both the highlight and eject turn on.
        _disposable = _dungeonPartyViewModel.SelectedUnitIndex
            .Merge(Observable.Return(_dungeonPartyViewModel.SelectedUnitIndex.Value))
            .Where(
                _ => _portraitSelect != null && Quid != 0
            ).Select(e => e == Quid)
            .Subscribe(e => {
                _portraitSelect.SetActive(e);
                _buttonEject.gameObject.SetActive(e);
            });
    }

    /// <summary>
    /// Goes from class number to class data, to a portrait entry, to an atlas and sprite, and
    /// clears the sprite name if any lookup fails.
    /// </summary>
    private void SetPortraitSprite() {
        DefClassTable.Pc.Data pc;

        if (_defPcTable.TryGetValue(_savedCondition._iClassNo, out pc) == false) {
            _portrait.spriteName = string.Empty;
            return;
        }

        DefPortrait.Data porData;

        if (_defPortrait.TryGetValue(pc.Portrait, out porData) == false) {
            _portrait.spriteName = string.Empty;
            return;
        }

        // The atlas is swapped only when none is set or its name is not found inside porData.Atals
        // by a case-insensitive IndexOf; otherwise the current atlas is kept.
        if (_portrait.atlas == null ||
            porData.Atals.IndexOf(_portrait.atlas.name, System.StringComparison.OrdinalIgnoreCase) < 0) {

            UIAtlas nAtlas;

            if (_atlasPool.TryGetAtlas(porData.Atals, out nAtlas) == false) {
                _portrait.spriteName = string.Empty;
                return;
            }

            _portrait.atlas = nAtlas;
        }

        _portrait.spriteName = porData.Sprite;
    }

    /// <summary>
    /// Zeroing the level and id leaves a blank level label and makes the click handlers do nothing.
    /// </summary>
    private void SetEmpty() {
        _savedCondition._iClassNo = 0;
        _savedCondition._nLv = 0;
        _savedCondition._kUnitIDX = 0L;
        _savedCondition._kUnitName = string.Empty;
        _portraitSelect.SetActive(false);
        _buttonEject.gameObject.SetActive(false);
    }

    /// <summary>
    /// The highlight is turned off on disable and comes back only when the selection stream emits
    /// again.
    /// </summary>
    private void OnDisable() {
        _portraitSelect.SetActive(false);
    }

    #endregion

    #region Localize

    /// <summary>
    /// The level is formatted into the localized title only when it is above 0, so empty slots show
    /// no level.
    /// </summary>
    public void OnLocalize() {
        _labelLevel.text = _savedCondition._nLv > 0
            ? StrBuilder.AppendFormatThis(Localization.Get("PortraitLevel_Title"), _savedCondition._nLv)
            : string.Empty;
    }

    #endregion
}
