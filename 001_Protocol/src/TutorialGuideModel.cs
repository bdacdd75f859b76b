/*
 * Shared tutorial and guide state: the guide's content types, the running tutorial and its step,
 * starting at NONE, None and 0. It also holds commands to cancel a tutorial or to announce that
 * one finished.
 */
using UniRx;

public class TutorialGuideModel
{
    readonly ReactiveCommand _cancelTutorial = new ReactiveCommand();
    readonly ReactiveCommand<DefAchieveTutorial.TUTORIAL_TYPE> _finishTutorial = new ReactiveCommand<DefAchieveTutorial.TUTORIAL_TYPE>();

    public ReactiveProperty<CONTENTS_TYPE> GuideType { get; } = new ReactiveProperty<CONTENTS_TYPE>(CONTENTS_TYPE.NONE);
    public ReactiveProperty<CONTENTS_TYPE> GuideMenuType { get; } = new ReactiveProperty<CONTENTS_TYPE>(CONTENTS_TYPE.NONE);
    public ReactiveProperty<DefAchieveTutorial.TUTORIAL_TYPE> TutorialType { get; } = new ReactiveProperty<DefAchieveTutorial.TUTORIAL_TYPE>(DefAchieveTutorial.TUTORIAL_TYPE.None);
    public ReactiveProperty<int> TutorialSeq { get; } = new ReactiveProperty<int>(0);

    /// <summary>
    /// Each call hands out the same command instance.
    /// </summary>
    public ReactiveCommand CancelTutorial() => _cancelTutorial;
    public ReactiveCommand<DefAchieveTutorial.TUTORIAL_TYPE> OnFinishTutorial() => _finishTutorial;
}
