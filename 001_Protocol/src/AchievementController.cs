using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;
using UniRx;
using Zenject;

// A tutorial's achievement is its Achievement/TutorialCategory row: a finished tutorial asks the server to
// record that row's number, and it is unlocked once the server has (at map entry, or by the ACHIEVEMENT change of a notice).
public class AchievementController : IDisposable
{
    readonly Dictionary<int, long> _achievements;
    readonly DefAchieveTutorial _defAchieveTutorial;
    readonly IDisposable _finish;

    public AchievementController(TutorialGuideModel tutorialGuideModel, DefAchieveTutorial defAchieveTutorial, [Inject(Id = "MAIN")] IUnit unit, IMessageDispatcher messageDispatcher)
    {
        _achievements = ((UnitBase) unit).Achievements;
        _defAchieveTutorial = defAchieveTutorial;
        _finish = tutorialGuideModel.OnFinishTutorial().Select(AchievementNo).Where(no => no != 0).Subscribe(no =>
        {
            var process = ACHIEVEMENT_PROCESS_TYPE.ACHIEVEMENT_ACTIVATE;
            messageDispatcher.SendMessage(unit.Quid, STREAM_TYPE.REQ_ACHIEVEMENT_PROCESS, ref process, ref no);
        });
    }

    public bool IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE type) => _achievements.ContainsKey(AchievementNo(type));

    public void Update(ref Changed_Achievement_ changed) => _achievements[changed._iAchievementNo] = changed._iValue_New;

    int AchievementNo(DefAchieveTutorial.TUTORIAL_TYPE type) => _defAchieveTutorial.Values.FirstOrDefault(d => d.TutorialType == type)?.Index ?? 0;

    public void Dispose() => _finish.Dispose();
}
