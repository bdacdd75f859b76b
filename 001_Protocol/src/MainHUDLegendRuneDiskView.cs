using UniRx;

/// <summary>
/// The rune disk panel: the selected rune disk skill with the unit's level of it, which follows the
/// unit's learned skills, so a bloom shows once the server has answered; the bloom button asks to
/// bloom it.
/// </summary>
public class MainHUDLegendRuneDiskView : UxView<MainHUDLegendRuneDiskViewModel>
{
    private readonly UxElement<UIButton> _closeButton = new UxElement<UIButton>("Button_Close");
    private readonly UxElement<UIButton> _bloomButton = new UxElement<UIButton>("Button_Bloom");
    private readonly UxElement<UILabel> _selectedLabel = new UxElement<UILabel>("SelectedLabel");
    private readonly CompositeDisposable _disposableFrame = new CompositeDisposable();

    [Zenject.Inject(Id = "MAIN")] private IUnit _unit = null;

    protected override void OnFrameLoaded()
    {
        base.OnFrameLoaded();
        if (_closeButton.Link(FrameTransform))
            EventDelegate.Set(_closeButton.Value.onClick, () => Resolve<ContentsSelectModel>().SetContents(CONTENTS_TYPE.NONE));
        if (_bloomButton.Link(FrameTransform))
            EventDelegate.Set(_bloomButton.Value.onClick, () => Model.OnClickBloom.Execute());
        if (!_selectedLabel.Link(FrameTransform))
            return;

        var learnedSkillModel = _unit.LearnedSkillModel;
        Model.SelectRuneDiskItem.Select(_ => Unit.Default)
            .Merge(learnedSkillModel.WhenSetLearnedSkill)
            .Merge(learnedSkillModel.WhenAddLearnedSkill.Select(_ => Unit.Default))
            .Merge(learnedSkillModel.WhenChangedLearnedSkill.Select(_ => Unit.Default))
            .Subscribe(_ => _selectedLabel.Value.text = Model.SelectRuneDiskItem.Value == 0 ? string.Empty
                : StrBuilder.AppendFormatThis("{0} Lv{1}", Model.SelectRuneDiskItem.Value, learnedSkillModel.LearnedSkillLv(Model.SelectRuneDiskItem.Value)))
            .AddTo(_disposableFrame);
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
