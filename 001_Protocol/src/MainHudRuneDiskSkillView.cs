using System.Linq;
using Protocol;
using UniRx;
using UnityEngine;

/// <summary>
/// The rune-disk skill screen: one button per rune-disk skill of the skill table, with the unit's
/// level of it and the cost of its next bloom (the level needed, gold and item); a button selects
/// the skill, and the bloom button asks to bloom the selected one. The levels follow the unit's
/// learned skills, so a bloom shows once the server has answered.
/// </summary>
public class MainHudRuneDiskSkillView : UxView<MainHudRuneDiskSkillViewModel>
{
    private const string _skillButtonPathFormat = "SkillList/Grid/Skill_{0}";
    private const string _labelPath = "Label";

    private readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");
    private readonly UxElement<UIButton> _bloomButton = new UxElement<UIButton>("Button_Bloom");
    private readonly UxElement<UILabel> _selectedLabel = new UxElement<UILabel>("SelectedLabel");
    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();

    private DefSkillTable _defSkillTable;
    private DefSkillTable.Skill _defSkill;
    private LearnedSkillModel _learnedSkillModel;
    [Zenject.Inject(Id = "MAIN")] private IUnit _unit = null;
    [Zenject.Inject] private DefItem _defItem = null;

    protected override void InitDependencies()
    {
        base.InitDependencies();
        Resolve(out _defSkillTable);
        Resolve(out _defSkill);
    }

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        _learnedSkillModel = _unit.LearnedSkillModel;
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Resolve<ContentsSelectModel>().SetContents(CONTENTS_TYPE.NONE));
        if (_bloomButton.Link(FrameTransform))
        {
            EventDelegate.Set(_bloomButton.Value.onClick, Model.OnRuneDiskUpgradeClick);
            Model.WhenSelectRuneDiskSkillNo.Subscribe(e => _bloomButton.Value.isEnabled = e != 0).AddTo(_disposableFrame);
        }
        _selectedLabel.Link(FrameTransform);

        Model.WhenSelectRuneDiskSkillNo.Select(_ => Unit.Default)
            .Merge(_learnedSkillModel.WhenSetLearnedSkill)
            .Merge(_learnedSkillModel.WhenAddLearnedSkill.Select(_ => Unit.Default))
            .Merge(_learnedSkillModel.WhenChangedLearnedSkill.Select(_ => Unit.Default))
            .Subscribe(_ => Refresh()).AddTo(_disposableFrame);
    }

    private void Refresh()
    {
        foreach (var skill in _defSkill.Values.Where(e => e.Skill_Type == SKILL_TYPE.RUNE_DISK))
        {
            UIButton button = null;
            if (!FrameTransform.LinkComponent(string.Format(_skillButtonPathFormat, skill.Index), ref button))
                continue;
            var skillNo = skill.Index;
            EventDelegate.Set(button.onClick, () => Model.SetSelectRuneDiskSkillNo(skillNo));
            UILabel label = null;
            if (button.transform.LinkComponent(_labelPath, ref label))
                label.text = Describe(skillNo);
        }

        if (_selectedLabel.Value != null)
            _selectedLabel.Value.text = Model.SelectRuneDiskSkillNo == 0 ? string.Empty : Describe(Model.SelectRuneDiskSkillNo);
    }

    // "skill Lv level": and the next bloom's cost when the table has one.
    private string Describe(int skillNo)
    {
        var level = _learnedSkillModel.LearnedSkillLv(skillNo);
        var cost = _defSkillTable.FindLevelUpCostData(skillNo, level + 1);
        var text = StrBuilder.AppendFormatThis("{0} Lv{1}", skillNo, level);
        return cost == null ? text : text + StrBuilder.AppendFormatThis(" > Lv{0}: Lv{1} {2}G {3} x{4}", level + 1, cost.Need_Level, cost.Need_Money, _defItem.GetName(cost.Req_Item_Id), cost.Req_Item_Count);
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
