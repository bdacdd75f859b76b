using UniRx;
using UnityEngine;
using Zenject;

/// <summary>
/// The tutorial guide over the quest tracker: while a tutorial runs, its Guide shows the
/// tutorial's text from the language table, and its OK button ends the tutorial; its Blocker
/// takes the touches on the rest of the screen.
/// </summary>
public class MissionTutorialGuideView : UxView<IMissionViewModelSetter>
{
    [Inject] TutorialGuideModel _tutorialGuideModel = null;

    protected override void OnFrameLoaded()
    {
        var guide = FrameTransform.Find("Guide");
        _tutorialGuideModel.TutorialType.Subscribe(type =>
        {
            guide.gameObject.SetActive(type != DefAchieveTutorial.TUTORIAL_TYPE.None);
            guide.SetLabel("Text", Localization.Get("Tutorial_" + type));
        }).AddTo(Frame);
        guide.LinkClick("ButtonOk", () => _tutorialGuideModel.OnFinishTutorial().Execute(_tutorialGuideModel.TutorialType.Value));
        // The blocker over the screen lets a touch through only inside the OK button's bounds.
        BoundsInOutCheckerMono blocker = null;
        guide.LinkComponent("Blocker", ref blocker);
        blocker.StartCheckCollider(guide.Find("ButtonOk").GetComponent<Collider2D>());
    }
}
