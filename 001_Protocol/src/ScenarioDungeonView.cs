/*
 * When the frame loads, wires the close button to clear the selected contents, the sweep button to
 * the model's click command, and the cost label to TotalSweepCost. It then links one button per
 * group slot by group index. Each grade label is written at once and again whenever any of that
 * group's grades changes. Frame subscriptions are emptied on unload and disposed on terminate.
 */
using System.Linq;
using UniRx;
using UnityEngine;

/// <summary>
/// The scenario dungeon screen: one button per chapter (scenario dungeon group) with its name and
/// the clear grade of each of its dungeons; a button picks the chapter, which opens its detail. The
/// sweep button sweeps every perfectly cleared dungeon for the total cost shown.
/// </summary>
public class ScenarioDungeonView : UxView<ScenarioDungeonViewModel>
{
    private const string _dungeonButtonPathFormat = "DungeonList/Grid/Dungeon_{0}";
    private const string _nameLabelPath = "NameLabel";
    private const string _gradeLabelPath = "GradeLabel";

    private readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");
    private readonly UxElement<UIButton> _sweepButton = new UxElement<UIButton>("Button_Sweep");
    private readonly UxElement<UILabel> _sweepCostLabel = new UxElement<UILabel>("Button_Sweep/CostLabel");
    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Resolve<ContentsSelectModel>().SetContents(CONTENTS_TYPE.NONE));
        if (_sweepButton.Link(FrameTransform))
            EventDelegate.Set(_sweepButton.Value.onClick, Model.OnClickSweepButton);
        if (_sweepCostLabel.Link(FrameTransform))
            Model.TotalSweepCost.Subscribe(e => _sweepCostLabel.Value.text = e.ToString()).AddTo(_disposableFrame);

        foreach (var slot in Model.DungeonSlotModels.Values)
        {
            UIButton button = null;
            // A group with no matching button in the frame gets no click or labels.
            if (!FrameTransform.LinkComponent(string.Format(_dungeonButtonPathFormat, slot.Group.Index), ref button))
                continue;
            var index = slot.Group.Index;
            // Picking a group sets its index, which the detail controller follows to show that
            // group.
            EventDelegate.Set(button.onClick, () => Model.SelectedDungeonGroupIndex.Value = index);

            UILabel nameLabel = null, gradeLabel = null;
            if (button.transform.LinkComponent(_nameLabelPath, ref nameLabel))
                nameLabel.text = Localization.Get(slot.Group.NameId);
            // Without a grade label, nothing is subscribed for this group.
            if (!button.transform.LinkComponent(_gradeLabelPath, ref gradeLabel))
                continue;
            // Sorted by difficulty so each label lists key:grade pairs in a fixed order, separated
            // by spaces.
            var difficults = slot.DifficultViewModels.OrderBy(e => e.Key).ToList();
            difficults.Select(e => e.Value.ClearResult.Select(_ => Unit.Default)).Merge().StartWith(Unit.Default)
                .Subscribe(_ => gradeLabel.text = string.Join(" ", difficults.Select(e => e.Key + ":" + e.Value.ClearResult.Value)))
                .AddTo(_disposableFrame);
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
