/*
 * Takes a new character through two right quiz answers, which show the ride guide, and then
 * through the transform and ride quests from the mission list. The test ends by pressing and
 * releasing the VR button to switch the camera mode.
 */
using UnityEngine;
using Xunit;

// Riding from the start: the level that opens the first ride and transform quests, the ride's guide, the transform quest's
// transform, the ride quest's mount and the VR camera button.
public partial class StartTests
{
    [Fact]
    public void TheFirstRideQuestShowsItsGuideTheTransformQuestTransformsAndTheRideQuestMountsTheFlyingRideWhoseVrButtonSwitchesTheCamera()
    {
        EnterNewCharacter("rider", "Rider");
        const string guide = "UIViews/MissionTutorialGuideView/Guide/Text";
        Run("click UIViews/MainHudMenuView/Button_Quiz");
        Run("click UIViews/QuizView/Button_Start");
        Until(() => Text("UIViews/QuizView/Quiz/QuestionLabel") is { Length: > 0 });
        // Two right answers are enough here; the guide appears without the rest of the quiz.
        foreach (var (answer, progress) in new[] { (1, "1/2 (4)"), (2, "2/3 (4)") })
        {
            Run("click UIViews/QuizView/Quiz/AnswerGrid/Answer_" + answer);
            Until(() => Text("UIViews/QuizView/ProgressLabel") == progress);
        }
        // Text is null while the guide object is absent, so this waits for the guide to show.
        Until(() => Text(guide) != null);
        Assert.StartsWith("You can ride now", Text(guide));
        // Run splits on the first two spaces only, so "640 360" reaches the click as a single
        // third part.
        Run("click UIViews/MissionTutorialGuideView/Guide/Blocker/OutCollider 640 360");
        Until(() => Text(guide) == null);

        Run("click UIViews/MainHudMenuView/Button_Back");
        var actor = Program.Scene.Container.Resolve<MainActor>();
        Run("click UIViews/MissionView/Quests/810000004");
        Until(() => Text("ProjectContext/UIViews/PopupMessageBoxView/Text") == "Transform now?");
        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonOk");
        // The transform is confirmed by the flag and by the model object's name, "4(Clone)".
        Until(() => actor.IsTransform.Value && actor.Model.GameObject.name == "4(Clone)");

        Run("click UIViews/MissionView/Quests/810000003");
        Until(() => Text("ProjectContext/UIViews/PopupMessageBoxView/Text") == "Mount now?");
        // The VR button is hidden until the unit mounts.
        Assert.Null(Shown("UIViews/CameraVRView/CameraMode_VR"));
        Run("click ProjectContext/UIViews/PopupMessageBoxView/ButtonOk");
        Until(() => actor.IsRide && Shown("UIViews/CameraVRView/CameraMode_VR") != null);
        Assert.True(actor.Model.MoveableModel.IsFly);

        var camera = Program.Scene.Container.Resolve<ICamera>();
        var vr = Shown("UIViews/CameraVRView/CameraMode_VR");
        // Holding the VR button down gives the gyroscope mode, and releasing it returns the camera
        // to Quarter.
        UICamera.Press(vr, true);
        Assert.Equal(CameraMode.ThirdPersonTraceAndGyroscope, camera.CameraMode);
        UICamera.Press(vr, false);
        Assert.Equal(CameraMode.Quarter, camera.CameraMode);
    }
}
