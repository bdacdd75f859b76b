/*
 * Links each slot's button by the group index in its path, so index 3 links
 * DungeonList/Grid/Dungeon_3, and skips any slot without such a button. A click writes the group
 * index into the view model. Enter count subscriptions live in _disposableFrame, which is cleared
 * when the frame unloads and disposed on terminate.
 */
using UniRx;
using UnityEngine;

/// <summary>
/// The party dungeon screen: one button per party dungeon group, with its name and entries left; a
/// button picks the group, which opens its detail. Close leaves the screen.
/// </summary>
public class PartyDungeonView : UxView<PartyDungeonViewModel>
{
    private const string _dungeonButtonPathFormat = "DungeonList/Grid/Dungeon_{0}";
    private const string _nameLabelPath = "NameLabel";
    private const string _enterCountLabelPath = "EnterCountLabel";

    private readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");
    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        // Close sets the selected contents to NONE instead of hiding the view directly.
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Resolve<ContentsSelectModel>().SetContents(CONTENTS_TYPE.NONE));

        foreach (var slot in Model.DungeonSlotModels.Values)
        {
            UIButton button = null;
            if (!FrameTransform.LinkComponent(string.Format(_dungeonButtonPathFormat, slot.Group.Index), ref button))
                continue;
            // Copied into a local so that each click handler keeps its own slot's index.
            var index = slot.Group.Index;
            EventDelegate.Set(button.onClick, () => Model.SelectedDungeonGroupIndex.Value = index);

            UILabel nameLabel = null, enterCountLabel = null;
            if (button.transform.LinkComponent(_nameLabelPath, ref nameLabel))
                nameLabel.text = Localization.Get(slot.Group.NameId);
            // A missing name or count label leaves the rest of the row working.
            if (button.transform.LinkComponent(_enterCountLabelPath, ref enterCountLabel))
                slot.EnterCount.Subscribe(e => enterCountLabel.text = e.ToString()).AddTo(_disposableFrame);
        }
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        _disposableFrame.SafeClear();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposableFrame.SafeDispose();
    }
}
