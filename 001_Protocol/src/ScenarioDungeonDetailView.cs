/*
 * When the frame loads, the panel binds its labels to the model's reactive values and the reward
 * labels to RewardItems. It draws the difficulty buttons once, then redraws them on each add or
 * replace in EnterCounts. All frame subscriptions share one composite, emptied on frame unload and
 * disposed on terminate. The static helpers keep no state and take their window, grid or button as
 * arguments.
 */
using System;
using System.Collections.Generic;
using Protocol;
using UniRx;
using UnityEngine;

/// <summary>
/// The scenario dungeon detail: the chapter's name, a button per difficulty with its clear grade
/// and entries left (a click picks it), and the picked dungeon's recommended power, entries, sweep
/// cost and rewards. Its static parts, the entry state, reward slots and button states, serve the
/// other dungeon detail panels too.
/// </summary>
public class ScenarioDungeonDetailView : UxView<ScenarioDungeonDetailViewModel>
{
    const string PlayablePath = "Bg/Playable_Box";
    const string CompletePath = "Bg/Complete_Box";
    const string DifficultyButtonPathFormat = "Difficulty/Button_{0}";
    const string RewardLabelPathFormat = "RewardList/Reward_{0}";
    /// <summary>
    /// Only the first four rewards get a label here; any further rewards are not shown.
    /// </summary>
    const int RewardSlotCount = 4;

    readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");
    readonly UxElement<UILabel> _titleLabel = new UxElement<UILabel>("TitleLabel");
    readonly UxElement<UILabel> _needPowerLabel = new UxElement<UILabel>("NeedPowerLabel");
    readonly UxElement<UILabel> _enterCountLabel = new UxElement<UILabel>("EnterCountLabel");
    readonly UxElement<UILabel> _sweepCostLabel = new UxElement<UILabel>("SweepCostLabel");
    /// <summary>
    /// Holds every subscription made in OnFrameLoaded and is emptied on unload, so a reloaded frame
    /// does not add a second set of bindings.
    /// </summary>
    readonly CompositeDisposable _disposableFrame = new CompositeDisposable();
    /// <summary>
    /// Used only to name item rewards in RewardText.
    /// </summary>
    [Zenject.Inject] DefItem _defItem = null;

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        // Each element is optional: when Link fails, that element's binding is skipped and the
        // others still go ahead.
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Model.SetVisible(false));
        _titleLabel.Link(FrameTransform);
        if (_needPowerLabel.Link(FrameTransform))
            Model.NeedBattlePower.Subscribe(e => _needPowerLabel.Value.text = e.ToString()).AddTo(_disposableFrame);
        if (_enterCountLabel.Link(FrameTransform))
            Model.CurrentEnterCountString.Subscribe(e => _enterCountLabel.Value.text = e).AddTo(_disposableFrame);
        if (_sweepCostLabel.Link(FrameTransform))
            Model.SingleSweepCost.Subscribe(e => _sweepCostLabel.Value.text = e.ToString()).AddTo(_disposableFrame);
        Model.RewardItems.Subscribe(ShowRewards).AddTo(_disposableFrame);
        // StartWith draws the buttons once right away; after that, only an add or replace in
        // EnterCounts redraws them.
        Model.EnterCounts.ObserveReplace().Select(_ => Unit.Default).Merge(Model.EnterCounts.ObserveAdd().Select(_ => Unit.Default))
            .StartWith(Unit.Default).Subscribe(_ => ShowDifficulties()).AddTo(_disposableFrame);
    }

    void ShowDifficulties()
    {
        var defs = Model.DifficultyDungeonDefs.Value;
        // Walks every enum value. A difficulty gets a button only when it is not NONE and the
        // group has a dungeon for it. The title comes from the selected difficulty's dungeon name.
        foreach (MAP_DIFFICULTY difficulty in Enum.GetValues(typeof(MAP_DIFFICULTY)))
        {
            DefDungeon.Scenario.Data def = null;
            if (defs != null) defs.TryGetValue(difficulty, out def);
            if (difficulty == MAP_DIFFICULTY.NONE || def == null) continue;
            if (difficulty == Model.SelectedDungeonDifficulty.Value && _titleLabel.Value != null)
                _titleLabel.Value.text = Localization.Get(def.NameId);

            UIButton button = null;
            // The button path ends in the difficulty's enum name; a difficulty with no such button
            // in the frame is skipped.
            if (!FrameTransform.LinkComponent(string.Format(DifficultyButtonPathFormat, difficulty), ref button)) continue;
            var picked = difficulty;
            // Set replaces the previous handler, so redrawing does not stack click handlers.
            EventDelegate.Set(button.onClick, () => Model.SelectedDungeonDifficulty.Value = picked);
            UILabel label = null;
            if (!button.transform.LinkComponent("Label", ref label)) continue;
            CLEAR_RESULT_GRADE grade;
            // A difficulty with no recorded grade shows the grade type's default value.
            Model.ClearResultGrades.TryGetValue(difficulty, out grade);
            ScenarioDungeonDetailViewModel.EnterCountData enterCount;
            // Label text is difficulty, grade and entry text joined by spaces; when no entry count
            // is known, nothing follows the grade.
            label.text = difficulty + " " + grade + " " + (Model.EnterCounts.TryGetValue(difficulty, out enterCount) ? enterCount.ToString() : string.Empty);
        }
    }

    void ShowRewards(IList<RewardData.Reward> rewards)
    {
        for (var i = 0; i < RewardSlotCount; i++)
        {
            UILabel label = null;
            if (!FrameTransform.LinkComponent(string.Format(RewardLabelPathFormat, i), ref label)) continue;
            // With 2 rewards, slots 0 and 1 show text and slots 2 and 3 are hidden; a null list
            // hides all four.
            var active = rewards != null && i < rewards.Count;
            label.gameObject.SetActive(active);
            if (active) label.text = RewardText(rewards[i], _defItem);
        }
    }

    protected override void OnFrameUnloaded()
    {
        base.OnFrameUnloaded();
        // Only this frame's subscriptions are dropped here; the composite itself is disposed only
        // on terminate.
        _disposableFrame.SafeClear();
    }

    protected override void OnTerminate()
    {
        base.OnTerminate();
        _disposableFrame.SafeDispose();
    }

    /// <summary>
    /// Shows the Playable box when an entry is left, and otherwise the Complete box with the
    /// message. A null entry count counts as no entry left. Without a Complete box, the method
    /// stops after the Playable box.
    /// </summary>
    public static void CheckCanEnter(ScenarioDungeonDetailViewModel.EnterCountData enterCount, string message, Transform window)
    {
        if (window == null) return;
        var canEnter = enterCount != null && enterCount.CanEnter;
        var playable = window.Find(PlayablePath);
        if (playable != null) playable.gameObject.SetActive(canEnter);
        var complete = window.Find(CompletePath);
        if (complete == null) return;
        complete.gameObject.SetActive(!canEnter);
        var label = complete.GetComponentInChildren<UILabel>();
        if (label != null) label.text = message;
    }

    // A reward by its item's name, or by its kind's: "Ruby x1", "Gold x500".
    public static string RewardText(RewardData.Reward reward, DefItem defItem) =>
        (reward.Type == REWARD_TYPE.ITEM ? defItem.GetName(reward.Index) : Localization.Get(reward.Type.ToString())) + " x" + reward.Count;

    /// <summary>
    /// Fills each grid child with the reward at its index and hides the rest. Item rewards take
    /// their icon from the item's portrait. Any other reward type is read as a money type and uses
    /// the money atlas icon. Each active child also gets its label text and click action.
    /// </summary>
    public static void UpdateRewards(Transform grid, IList<RewardData.Reward> rewards, DefItem defItem, DefPortrait defPortrait, MoneyListViewModel moneyListViewModel, Action<UIButton, RewardData.Reward> setClickAction)
    {
        for (var i = 0; i < grid.childCount; i++)
        {
            var child = grid.GetChild(i);
            var active = rewards != null && i < rewards.Count;
            child.gameObject.SetActive(active);
            if (!active) continue;
            var reward = rewards[i];
            var data = new ItemCellData { ItemNo = reward.Index, Count = (int)reward.Count };
            DefPortrait.Data portrait;
            if (reward.Type == REWARD_TYPE.ITEM)
            {
                // If the item's portrait is not found, the cell's atlas and sprite are left unset.
                if (defPortrait.TryGetValue(defItem.FindItemData(reward.Index).Portrait, out portrait))
                {
                    data.Atals = portrait.Atals ?? string.Empty;
                    data.SpriteName = portrait.Sprite ?? string.Empty;
                }
            }
            else
            {
                data.Atals = MoneyListViewModel.AtlasPath;
                // The reward type's numeric value is reused directly as a money type.
                data.SpriteName = moneyListViewModel.GetMoneyTypeIcon((MONEY_TYPE)reward.Type);
            }
            var cell = child.GetComponent<ReuseEquipSlotCell>();
            if (cell != null) cell.SetCellData(data);
            UILabel label = null;
            if (child.LinkComponent("Label", ref label, false))
                label.text = RewardText(reward, defItem);
            // Runs for every active child; a child without a UIButton passes null.
            setClickAction(child.GetComponent<UIButton>(), reward);
        }
    }

    public static void SetButtonEnable(bool enable, UxElement<UIButton> button, string enableText, string disableText)
    {
        if (button.Value == null) return;
        button.Value.isEnabled = enable;
        var text = enable ? enableText : disableText;
        var label = button.Value.GetComponentInChildren<UILabel>();
        // Null or empty text leaves the label as it is, so only the enabled state changes.
        if (label != null && !string.IsNullOrEmpty(text)) label.text = text;
    }
}
