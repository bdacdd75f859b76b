using System;
using System.Collections.Generic;
using UniRx;

// A tutorial's achievement unlocks when the tutorial guide reports that tutorial finished.
public class AchievementController : IDisposable
{
    readonly HashSet<DefAchieveTutorial.TUTORIAL_TYPE> _unlocked = new HashSet<DefAchieveTutorial.TUTORIAL_TYPE>();
    readonly IDisposable _finish;

    public AchievementController(TutorialGuideModel tutorialGuideModel)
    {
        _finish = tutorialGuideModel.OnFinishTutorial().Subscribe(type => _unlocked.Add(type));
    }

    public bool IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE type) => _unlocked.Contains(type);

    public void Dispose() => _finish.Dispose();
}
