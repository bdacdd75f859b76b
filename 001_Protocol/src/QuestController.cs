/*
 * Turns each server quest change into add, remove or update commands by comparing the previous and
 * new modify info, and keeps the main QuestModel dictionary in step. Adds build an IQuestInfo
 * through the factory. Removes dispose the stored info first. Updates set progress and notify the
 * model unless the change is marked skip. Separate subscriptions log quest start and end to
 * Firebase Analytics and Tapjoy for every add or remove command, including ones the model filters
 * out. The dictionary is cleared when the scene manager is about to go to the login scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Firebase.Analytics;
using TapjoyUnity;
using UniRx;
using Zenject;

public class QuestController : IDisposable
{
    private readonly ReactiveCommand<Protocol.Changed_Quest_> _addQuestPacket = new ReactiveCommand<Protocol.Changed_Quest_>();
    private readonly ReactiveCommand<int> _removeQuestPacket = new ReactiveCommand<int>();
    private readonly ReactiveCommand<Protocol.Changed_Quest_> _updateQuestPacket = new ReactiveCommand<Protocol.Changed_Quest_>();

    private readonly QuestInfo.Factory _questInfoFactory;
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private readonly List<Parameter> _fireBaseParameters = new List<Parameter>();

    public QuestController(
        [Inject(Id = "MAIN")] QuestModel model,
        TransitController transitController,
        QuestInfo.Factory questInfoFactory,
        UnitySceneManager unitySceneManager
    )
    {
        _model = model;
        _transitController = transitController;
        _questInfoFactory = questInfoFactory;

        // 로그인 씬으로 이동할 때, 퀘스트 정보를 초기화한다.
        unitySceneManager.WillGotoLoginScene()
            .Subscribe(_ => { model.QuestDic.Clear(); })
            .AddTo(_disposables);

        // IsAddQuest checks the id against the model's current dictionary. Rejected adds never
        // reach the factory.
        _addQuestPacket
            .Where(e => QuestModel.IsAddQuest(model.QuestDic, e._kModifyInfo_New._iQuestId))
            .Select(GetQuestInfo)
            .Subscribe(model.AddQuest)
            .AddTo(_disposables);

        // Ids failing HasQuestId are dropped; otherwise the stored info is disposed before
        // RemoveQuest runs.
        _removeQuestPacket
            .Where(e => HasQuestId(model.QuestDic, e))
            .Do(e => { model.QuestDic[e].SafeDispose(); })
            .Subscribe(model.RemoveQuest)
            .AddTo(_disposables);

        // Skipped changes and unknown ids do nothing. Otherwise progress is set before
        // WhenUpdateQuest fires, so listeners see the new value.
        _updateQuestPacket
            .Where(e => !e._bIsSkip)
            .Where(e => HasQuestId(model.QuestDic, e._kModifyInfo_New._iQuestId))
            .Subscribe(e =>
            {
                model.QuestDic[e._kModifyInfo_New._iQuestId].SetProgress(e._kModifyInfo_New._kProgressValue
                    ._iProgressValue);

                model.WhenUpdateQuest().Execute(model.QuestDic[e._kModifyInfo_New._iQuestId]);
            })
            .AddTo(_disposables);

        // GetQuestInfo runs again for this subscription, so each add command creates a second info
        // through the factory, used here only for the logged id and type.
        _addQuestPacket
            .Select(GetQuestInfo)
            .Subscribe(e =>
            {
                _fireBaseParameters.Clear();
                _fireBaseParameters.Add(new Parameter("QUEST_ID", e.Value.QuestID));
                _fireBaseParameters.Add(new Parameter("QUEST_TYPE", e.Value.QuestType.ToString()));
                FirebaseAnalytics.LogEvent("QUEST_START", _fireBaseParameters.ToArray());
                
                Tapjoy.TrackEvent("Quest", "Start", e.Value.QuestID);
            })
            .AddTo(_disposables);

        // Logs an end for every removed id, including ones not in the dictionary.
        _removeQuestPacket
            .Subscribe(e =>
            {
                FirebaseAnalytics.LogEvent("QUEST_END", "QUEST_ID", e);
                Tapjoy.TrackEvent("Quest", "Complete", e);
            })
            .AddTo(_disposables);
    }

    private KeyValuePair<int, IQuestInfo> GetQuestInfo(Protocol.Changed_Quest_ kEvent)
    {
        var key = kEvent._kModifyInfo_New._iQuestId;
        var value = _questInfoFactory.Create(key, kEvent._kModifyInfo_New._kProgressValue, kEvent._bAutoPlaying,
            kEvent._bIsSkip);

        return new KeyValuePair<int, IQuestInfo>(key, value);
    }

    private static bool HasQuestId(IDictionary<int, IQuestInfo> questDic, int questID)
    {
        // An id must pass IsGreater(0) and be a key in the dictionary.
        return questID.IsGreater(0) && questDic.ContainsKey(questID);
    }

    public void Update(Protocol.Changed_Quest_ updateQuest)
    {
        var curr = updateQuest._kModifyInfo_New;
        var pre = updateQuest._kModifyInfo_Prev;

        // 퀘 제거
        if (!pre.IsEmpty() && curr.IsEmpty())
        {
            _removeQuestPacket.Execute(pre._iQuestId);
        }

        // 퀘 갱신
        if (!pre.IsEmpty() && !curr.IsEmpty())
        {
            // Previous id 7 and new id 7 gives an update. Previous 7 and new 9 removes 7 first,
            // then adds 9.
            if (pre._iQuestId == curr._iQuestId)
            {
                _updateQuestPacket.Execute(updateQuest);
            }
            else
            {
                _removeQuestPacket.Execute(updateQuest._kModifyInfo_Prev._iQuestId);
                _addQuestPacket.Execute(updateQuest);
            }
        }

        // 퀘 추가
        if (pre.IsEmpty() && !curr.IsEmpty())
        {
            _addQuestPacket.Execute(updateQuest);
        }
    }

    /// <summary>
    ///     타입에 맞는 다음 행동을 수행한다.
    /// </summary>
    public bool DoneSelectedQuest()
    {
        // Uses the model's current selected id, so it returns false when that id isn't in the
        // dictionary.
        return DoneQuest(_model.SelectQuestId.Value);
    }

    /// <summary>
    ///     타입에 맞는 다음 행동을 수행한다.
    /// </summary>
    public bool DoneQuest(int questId)
    {
        // An unknown id returns false with no side effects.
        if (!_model.QuestDic.TryGetValue(questId, out IQuestInfo info))
            return false;

        // 접촉 퀘스트 종료 후 처리
        if (info.IsDoneContact())
        {
            _model.WhenDonedContact().Execute(info);
            return true;
        }

        // Quests other than finished contacts go to the transit controller, and its result is
        // returned.
        return _transitController.DoneSelectedQuest(info);
    }

    #region IDisposable Support

    private readonly QuestModel _model;
    private readonly TransitController _transitController;

    public void Dispose()
    {
        // Disposes the three commands, then every subscription collected in _disposables.
        _addQuestPacket.SafeDispose();
        _removeQuestPacket.SafeDispose();
        _updateQuestPacket.SafeDispose();
        _disposables.Dispose();
    }

    #endregion
}
