/*
 * Starts and ends first-time tutorial guides by writing the model's TutorialType. Trigger streams
 * for the first ride quest on a starting map, the first auto attack, the first manual item-use
 * quest and the first visible speed-up button are merged. They set TutorialType unless auto guide
 * skip is on, and each stream checks its achievement on every emission and completes once that
 * achievement is unlocked. SetQuestTutorial sets the daily and sub quest guides directly. A merged
 * stream of finish conditions resets the guide fields. Every non-None TutorialType sets
 * TutorialSeq to 1 and logs a Firebase begin event, and a change back to None logs a completion
 * event.
 */
#define LOG
using UniRx;
using System;
using UniRx.Diagnostics;
using Firebase.Analytics;
using Zenject;

public class TutorialGuideController : IDisposable
{
    /// <summary>
    /// The FirstRide guide starts only when the main quest has exactly this ID and the unit is on a
    /// starting map.
    /// </summary>
    const int RideGuideQuestID = 810000003;
    /// <summary>
    /// Seconds after TutorialType becomes SpeedUp before the speed-up guide is reset. The Delay
    /// runs from the moment the type is set.
    /// </summary>
    const float SpeedUpTimeOutSecond = 5f;
    
    private readonly TutorialGuideModel _model;
    private readonly AchievementController _achievementController;
    private readonly SystemSettingAutoModel _autoOptionModel;
    /// <summary>
    /// All constructor subscriptions, including the Firebase logging ones, live here until Dispose.
    /// </summary>
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public TutorialGuideController(
        // Modelとのbind用
        TutorialGuideModel model,
        MainActor mainActor,
        AchievementController achievementController,
        [Inject(Id = "MAIN")]QuestModel questModel,
        DefMapTable defMapTable,
        [Inject(Id = "MAIN")]IUnit unit,
        QuestUseModel questUseModel,
        TransformActionViewModel transformActionViewModel,
        UnlockContentsViewModel unlockContentsViewModel,
        SystemSettingAutoModel autoOptionModel
    )
    {
        _model = model;
        _achievementController = achievementController;
        _autoOptionModel = autoOptionModel;
        // The FirstAutoAttack trigger is built from this model's WhenFirstAutoAttack and fires
        // only on true values.
        var autoAttackModel = mainActor.AutoAttackModel.ThrowIfNull(nameof(AutoAttackModel));
        // ALL OPENからのチュートリアル開始
        unlockContentsViewModel.OnClickTutorial
            .Subscribe(info => { 
                 // A tutorial click from the unlock view sets all three fields directly and does
                 // not pass through the auto guide skip check used by the merged triggers.
                 model.GuideType.Value = info.ContentsType; 
                 model.GuideMenuType.Value = info.ParentContentsType; 
                 model.TutorialType.Value = info.TutorialType;
            })
            .AddTo(_disposables);

        //初めて騎乗可能クエストを受注
        var onBeginFirstRide =
            questModel.MainQuest
                .TakeWhile(_ => !achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.FirstRide))
                .Where(e => e.QuestID == RideGuideQuestID && defMapTable.IsStartingMap(unit.MapNo))
                .Select(_ => DefAchieveTutorial.TUTORIAL_TYPE.FirstRide);
        //初めて自動攻撃状態
        var onBeginFirstAutoAttack =
            autoAttackModel.WhenFirstAutoAttack()
                .Where(b => b)
                .TakeWhile(_ => !achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.AutoAttack))
                .Select(_ => DefAchieveTutorial.TUTORIAL_TYPE.AutoAttack);
        //初めてアイテム使用クエストを受注
        var onBeginFirstQuestItem = questUseModel.Visible
            .TakeWhile(_ => !achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.QuestItemUse))
            .Where(v => v.Visible)
            .WithLatestFrom(questModel.MainQuest, (_, q) => q)
            .Where(IsManualUseQuest)
            .Take(1)
            .Select(_ => DefAchieveTutorial.TUTORIAL_TYPE.QuestItemUse);
        //初めてスピードアップボタン押下
        var onBeginFirstSpeedUp = transformActionViewModel.Visible
            .TakeWhile(_ => !achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.SpeedUp))
            .Where(e => e.Visible)
            .Take(1)
            .Select(_ => DefAchieveTutorial.TUTORIAL_TYPE.SpeedUp);
        //初めてデイリークエストを受注
        //初めてサブクエストを受注
        var onBeginOthers = Observable.Never<DefAchieveTutorial.TUTORIAL_TYPE>();

        // TUTORIAL開始信号配信
        Observable.Merge(onBeginFirstRide, onBeginFirstAutoAttack, onBeginFirstQuestItem, onBeginFirstSpeedUp, onBeginOthers)
            .Where(_ => !IsAutoGuideSkip())
            .SubscribeToProperty(model.TutorialType)
            .AddTo(_disposables);

        // クエストアイテム使用監視
        var castWhenManual = questUseModel.Visible
            .TakeWhile(_ => !achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.QuestItemUse))
            .Where(e => !e.Visible)
            .AsUnitObservable()
            .Merge(questUseModel.WhenCastStart);

        // アイテム使用ガイド進行中にキャンセルされた場合の対策
        var otherFinishWhenManual = castWhenManual
            .WithLatestFrom(model.TutorialType, (_, t) => t == DefAchieveTutorial.TUTORIAL_TYPE.QuestItemUse)
            .Where(e => e)
            .Take(1)
            .AsUnitObservable();

        //スピードアップボタン押下から規定時間後
        //ガイド進行中にスピードアップボタン押下可能状態に切り替わったとき、切り替わった時刻から規定時間タイムアップ
        var otherFinishWhenSpeedUp = model.TutorialType
            .TakeWhile(_ => !achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.SpeedUp))
            .Where(t => t == DefAchieveTutorial.TUTORIAL_TYPE.SpeedUp)
            .Delay(TimeSpan.FromSeconds(SpeedUpTimeOutSecond))
            .Take(1)
            .AsUnitObservable();

        // チュートリアルを正常終了/キャンセルの場合は状態を初期化
        Observable.Merge(
                otherFinishWhenManual, 
                otherFinishWhenSpeedUp, 
                model.CancelTutorial(), 
                model.OnFinishTutorial().AsUnitObservable() 
            )
            .Subscribe(_ => {
                // Reached on model cancel, model finish, the 5 second speed-up timeout, or while
                // the item-use guide is active and the quest-use view hides or a cast starts. The
                // last two finish streams take only one value each.
                model.GuideType.Value = default(CONTENTS_TYPE);　
                model.GuideMenuType.Value = default(CONTENTS_TYPE);　
                // Setting None here is what the Pairwise logger below reads as completion.
                model.TutorialType.Value = DefAchieveTutorial.TUTORIAL_TYPE.None;
            })
            .AddTo(_disposables); 
        
        // チュートリアル開始・完了のログ
        _model.TutorialType
            .Where(e => e != DefAchieveTutorial.TUTORIAL_TYPE.None)
            .Subscribe(_ => _model.TutorialSeq.Value = 1)
            .AddTo(_disposables);
            
        // Fires for every non-None value, so setting a new type while another guide is active logs
        // a second begin.
        _model.TutorialType
            .Where(e => e != DefAchieveTutorial.TUTORIAL_TYPE.None)
            .Subscribe(e => FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialBegin, "TUTORIAL_TYPE", e.ToString()))
            .AddTo(_disposables);

        // Pairwise needs a previous value. Example: SpeedUp then None logs complete with
        // "SpeedUp", while None then SpeedUp logs nothing here.
        _model.TutorialType
            .Pairwise()
            .Where(e => e.Previous != DefAchieveTutorial.TUTORIAL_TYPE.None && e.Current == DefAchieveTutorial.TUTORIAL_TYPE.None)
            .Subscribe(e => FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventTutorialComplete, "TUTORIAL_TYPE", e.Previous.ToString()))
            .AddTo(_disposables);    
    }

    /// <summary>
    /// A use quest counts as manual when ConditionID4.IsGreater(0) holds. The item-use trigger
    /// takes the latest main quest at the moment the quest-use view becomes visible.
    /// </summary>
    private static bool IsManualUseQuest(IQuestInfo questInfo)
    {
        return questInfo.QuestType == Protocol.QUEST_TYPE.USE 
            && questInfo.ConditionID4.IsGreater(0);
    }

    private bool IsAutoGuideSkip()
    {
        // Read on each trigger emission, so changing the option affects later triggers without
        // rebuilding the streams.
        return _autoOptionModel.AutoGuideSkip.Value;
    }

    public void SetQuestTutorial(Protocol.QUEST_CATEGORY category)
    {        
        // Only MISSION_DAILY and SUB are handled, and other categories change nothing. These paths
        // skip the auto guide skip check.
        if(category == Protocol.QUEST_CATEGORY.MISSION_DAILY)
        {
            //初めてデイリークエストを受注
            if(!_achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.QuestDaily))
            {
                // Written straight to TutorialType, so the begin log and the TutorialSeq reset
                // still run.
                _model.TutorialType.Value = DefAchieveTutorial.TUTORIAL_TYPE.QuestDaily;
            }
        }
        else if(category == Protocol.QUEST_CATEGORY.SUB)
        {
            //初めてサブクエストを受注
            if(!_achievementController.IsUnlockAchievement(DefAchieveTutorial.TUTORIAL_TYPE.QuestSub))
            {
                _model.TutorialType.Value = DefAchieveTutorial.TUTORIAL_TYPE.QuestSub;
            }
        }
    }

    public void Dispose()
    {
        // Stops every trigger, reset and logging subscription set up in the constructor.
        _disposables.Dispose();
    }
}
