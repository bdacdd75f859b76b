/*
 * Keeps the model's selected quest id, which the main character auto-plays, and reports it to the
 * server. A quest picked in the mission view must pass a chain of checks; a check that fails shows
 * a message or opens a screen and clears the selection. A newly added auto-playing quest is also
 * selected while auto-next is on and no guide or tutorial runs. Each non-zero selection and each
 * explicit clear is sent to the server as an auto-play quest process request. Closing the quest
 * dialog, transit, a dungeon, auto attack on a world map and the unlock window each clear it.
 */
using Protocol;
using Zenject;
using System;
using System.Linq;
using Model;
using UniRx;
using UnityEngine;

public class SelectedQuestController : IDisposable
{
    private readonly SystemMessageService _systemMessageService;
    private readonly ContentsSelectModel _contentsSelectModel;
    private readonly DefQuestTable _defQuestTable;
    private readonly QuestChapterInfoViewModel _questChapterInfoViewModel;
    private readonly UnlockContentsViewModel _unlockContentsViewModel;
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public SelectedQuestController([Inject(Id = "MAIN")] QuestModel model, [Inject(Id = "MAIN")] IUnit unit
        , IMissionViewModel missionViewModel
        , DefQuestTable defQuestTable
        , SystemMessageService systemMessageService
        , ContentsSelectModel contentsSelectModel
        , MainActor mainActor
        , SystemSettingAutoModel autoOptionModel
        , TutorialGuideModel tutorialGuideModel
        , QuestDialogViewModel questDialogViewModel
        , QuestChapterInfoViewModel questChapterInfoViewModel
        , ITransitModel transitModel
        , IMessageDispatcher messageDispatcher
        , DefMapTable defMapTable
        , AutoAttackModel autoAttackModel
        , UnlockContentsViewModel unlockContentsViewModel)
    {
        _systemMessageService = systemMessageService;
        _contentsSelectModel = contentsSelectModel;
        _defQuestTable = defQuestTable;
        _questChapterInfoViewModel = questChapterInfoViewModel;
        _unlockContentsViewModel = unlockContentsViewModel;

        // Check order decides which message the player sees, since the first failing check reports
        // and stops the chain.
        var selectByViewModel = missionViewModel.SelectedQuestID
            .Where(qID => qID != 0)
            .Where(qID => DoNotSitDown(model, mainActor))
            .Where(qID => IsCorrectQuest(model, qID, defQuestTable))
            .Select(qID =>
            {
                DefQuestTable.Data defQuestData;
                defQuestTable.TryGetValue(qID, out defQuestData);
                IQuestInfo questInfo;
                model.TryGetQuestInfo(qID, out questInfo);

                return new {QuestID = qID, defQuestData = defQuestData, questInfo = questInfo};
            })
            .Where(e => e.questInfo != null)
            .Where(e => IsCorrectQuestTitle(model, e.defQuestData))
            .Where(e => IsRideAndContactFly(model, mainActor, e.questInfo))
            .Where(e =>!IsRebirthCallQuest(model, unit, e.questInfo))
            .Where(e => IsCorrentQuestLv(model, unit, e.defQuestData.Req_Level))
            .Where(e => IsFinishQuestDaily(model, e.questInfo))
            .Select(e => e.QuestID);

        var selectByQuestDicUpdated = model.QuestDic.ObserveAdd()
            .Select(add => new {add = add.Value, isAuto = autoOptionModel.AutoNextQuest.Value, guide = tutorialGuideModel.GuideType.Value, tutorial = tutorialGuideModel.TutorialType.Value})
            .Where(e => IsSelectQuest(e.isAuto, e.guide, e.tutorial))
            .Where(e => IsQuestChapterShow(model, e.add))
            .Where(e => e.add.IsAutoPlaying == true)
            .Select(e => e.add.QuestID);

        // Both sources write straight into SelectQuestId, so the latest from either wins.
        Observable.Merge(selectByQuestDicUpdated, selectByViewModel)
            .SubscribeToProperty(model.SelectQuestId)
            .AddTo(_disposables);

        // Observable.Return fires once on subscription, so a controller built while the unit is on
        // a dungeon map clears the selection right away.
        var clear = Observable.Merge(questDialogViewModel.OnClose
                .Where(_ => model.SelectQuestId.Value != 0)
                .AsUnitObservable()
            , transitModel.ClearSelectQuestID()
            , Observable.Return(true)
                .Where(_ => defMapTable.IsDungeon(unit.MapNo)).AsUnitObservable()
            , autoAttackModel.WhenAutoAttack()
                .Where(b => b)
                .Where(_ => defMapTable.IsWorldMap(unit.MapNo))
                .Where(_ => model.SelectQuestId.Value != 0)
                .AsUnitObservable());

        model.ObserveClearSelecteQuestID()
            .Select(_ => 0)
            .SubscribeToProperty(model.SelectQuestId)
            .AddTo(_disposables);

        // Changes to 0 are filtered out here, so a zero is only sent when an explicit clear is
        // observed.
        model.SelectQuestId
            .Where(qID => qID != 0)
            .Merge(model.ObserveClearSelecteQuestID()
                .Select(_ => 0))
            .Subscribe(qID =>
            {
                var bType = QUEST_PROCESS_TYPE.AUTO_PLAY_ID;
                messageDispatcher.SendMessage(unit.Quid, STREAM_TYPE.REQ_QUEST_PROCESS, ref bType, ref qID);
            })
            .AddTo(_disposables);

        // Subscribed after the clear's own subscribers, so the clear on entering a dungeon, which
        // fires at once, reaches them.
        clear
            .Subscribe(_ => model.ClearSelectedQuestID())
            .AddTo(_disposables);

        //콘텐츠 해금 창이 뜨면, 초기화
        unlockContentsViewModel.OnPushUnlockContents
            .Subscribe(_ => model.ClearSelectedQuestID())
            .AddTo(_disposables);
    }

    /// <summary>
    /// Like the other check methods, this has side effects inside a Where: on failure it clears the
    /// selection and queues a message.
    /// </summary>
    private bool DoNotSitDown(QuestModel questModel, IRider mainActor)
    {
        if (mainActor.IsSitDown == false) {
            return true;
        }

        questModel.ClearSelectedQuestID();
        _systemMessageService.Enqueue(Localization.Get("CAN_NOT_QUEST_SITDOWN"), true);
        return false;
    }

    private bool IsCorrectQuest(QuestModel questModel, int questID, DefQuestTable defQuestTable)
    {
        if (defQuestTable.ContainsKey(questID))
        {
            return true;
        }
       
        _systemMessageService.Enqueue(Localization.Get("IncorrectQuest_Title"), true);
        questModel.ClearSelectedQuestID();
        return false;
    }

    private bool IsCorrectQuestTitle(QuestModel questModel, DefQuestTable.Data qData)
    {
        if (qData != null)
        {
            return true;
        }
        
        _systemMessageService.Enqueue(Localization.Get("IncorrectQuest_Title"), true);
        questModel.ClearSelectedQuestID();
        return false;
    }

    /// <summary>
    /// While riding, only CONTACT_FLY quests may proceed.
    /// </summary>
    private bool IsRideAndContactFly(QuestModel questModel, IRider mainActor, IQuestInfo questInfo)
    {
        if (mainActor.IsRide == false)
        {
            return true;
        }

        if (mainActor.IsRide && questInfo.QuestType == QUEST_TYPE.CONTACT_FLY)
        {
            return true;
        }

        _systemMessageService.Enqueue(Localization.Get("CAN_NOT_PROCESSING_QUEST"), true);
        questModel.ClearSelectedQuestID();
        return false;
    }

    /// <summary>
    /// Returns true only when the pick is turned into a rebirth prompt. Example: level 200 (200 %
    /// 100 is 0) and a quest needing 210 executes the rebirth button and clears; level 150 returns
    /// false at once.
    /// </summary>
    private bool IsRebirthCallQuest(QuestModel questModel, IUnit unit, IQuestInfo questInfo)
    {
        if (questInfo == null || unit == null)
        {
            return false;
        }

        if (unit.Level == 0 || unit.Level % 100 > 0)
        {
            return false;
        }

        DefQuestTable.Data questData;
        if (_defQuestTable.TryGetValue(questInfo.QuestID, out questData) == true)
        {
            if (unit.Level < questData.Req_Level)
            {
                _unlockContentsViewModel.OnClickButtonRebirth.Execute();
                questModel.ClearSelectedQuestID();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Inclusive: a level equal to reqLv passes; otherwise the required level is formatted into the
    /// limit message.
    /// </summary>
    private bool IsCorrentQuestLv(QuestModel questModel, IUnit unit, int reqLv)
    {
        if (unit.Level >= reqLv)
        {
            return true;
        }
        
        _systemMessageService.Enqueue(string.Format(Localization.Get("QuestLvLimit2_Title"),reqLv), true);
        questModel.ClearSelectedQuestID();
        return false;
    }

    /// <summary>
    /// Non-daily quests always pass; a daily with progress 5 of condition 5 opens the daily mission
    /// contents instead.
    /// </summary>
    private bool IsFinishQuestDaily(QuestModel questModel, IQuestInfo questInfo)
    {
        if (questInfo.QuestCategory != QUEST_CATEGORY.MISSION_DAILY ||
            questInfo.ProgressValue.Value < questInfo.ConditionValue)
        {
            return true;
        }
       
        _contentsSelectModel.SetContents(CONTENTS_TYPE.MISSION_DAILY);

        questModel.ClearSelectedQuestID();
        return false;
    }

    /// <summary>
    /// All three must hold: auto-next on, no guide contents and no tutorial.
    /// </summary>
    private static bool IsSelectQuest(bool isAutoQuest, CONTENTS_TYPE guideType, DefAchieveTutorial.TUTORIAL_TYPE tutorialType)
    {
        return isAutoQuest && guideType == CONTENTS_TYPE.NONE &&
               tutorialType == DefAchieveTutorial.TUTORIAL_TYPE.None;
    }
    
    /// <summary>
    /// Shows the chapter info instead of selecting when the quest starts a new chapter. Example:
    /// chapter 3 with a pre-quest in chapter 2, or a pre-quest missing from the table, shows
    /// chapter 3 and clears; ChapterIDX 0 or less always passes.
    /// </summary>
    private bool IsQuestChapterShow(QuestModel questModel, IQuestInfo questInfo)
    {
        if (questInfo.ChapterIDX <= 0)
        {
            return true;
        }
        
        DefQuestTable.Data questData;
        _defQuestTable.TryGetValue(questInfo.PreQuestID, out questData);
        
        if(questData != null && questInfo.ChapterIDX == questData.ChapterIDX)
        {
            return true;
        }

        _questChapterInfoViewModel.ShowChapterInfo(questInfo.ChapterIDX);
        questModel.ClearSelectedQuestID();
        return false;
    }

    /// <summary>
    /// Unlike Dispose, Clear leaves the composite usable for later additions.
    /// </summary>
    public void Clear()
    {
        _disposables.Clear();
    }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
