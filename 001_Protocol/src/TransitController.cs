/*
 * Decides how a selected quest starts. Transform and fly quests that the main actor does not yet
 * meet raise a confirmation popup, and dungeon-clear quests chosen while on a world map raise a
 * dungeon-entry popup. OK on a transform or fly popup sends an exterior-process request for the
 * quest's ConditionID2. OK on the dungeon popup sends a touch-trigger request with EnterToMap
 * passed to SendMessageAck. Cancel on any of these popups runs the model's ClearSelectQuestID
 * command. When the auto-popup option is on, the AutoOk popup call is used.
 */
#define LOG

using UnityEngine;
using System;
using UniRx;
using UniRx.Diagnostics;
using Zenject;

public class TransitController : IDisposable
{
    private readonly ITransitModelSetter _model;
    private readonly MainActor _mainActor;
    private readonly IUnit _unit;
    private readonly IPopupMessageBoxModel _popupMessageBoxModel;
    private readonly IMessageDispatcher _messageDispatcher;
    private readonly DefMapTable _defMapTable;
    private readonly AccountController _accountController;
    private readonly SystemSettingAutoModel _autoOptionModel;
    /// <summary>
    /// Gains two subscriptions on every handled quest selection and releases them only in Dispose,
    /// so repeated selections keep adding to it.
    /// </summary>
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    /// <summary>
    /// The unit injected with Id "MAIN" supplies the MapNo for the world-map check and the Quid
    /// sent with exterior requests.
    /// </summary>
    public TransitController(ITransitModelSetter model, MainActor mainActor, [Inject(Id = "MAIN")] IUnit unit, IPopupMessageBoxModel popupMessageBoxModel, IMessageDispatcher messageDispatcher, DefMapTable defMapTable, AccountController accountController, SystemSettingAutoModel autoOptionModel)
    {
        _model = model;
        _mainActor = mainActor;
        _unit = unit;
        _popupMessageBoxModel = popupMessageBoxModel;
        _messageDispatcher = messageDispatcher;
        _defMapTable = defMapTable;
        _accountController = accountController;
        _autoOptionModel = autoOptionModel;
    }

    //変身・飛行={ サーバー送信 => ワールドマップへ遷移
    //ダンジョン = ワールドマップへ遷移
    public bool DoneSelectedQuest(IQuestInfo questInfo)
    {
        // 変身クエストだった
        if(questInfo.QuestType == Protocol.QUEST_TYPE.CONTACT_TRANSFORM)
        {
            // 変身状態ではない
            if(!_mainActor.IsTransform.Value){
                 // 変身確認用のポップアップウィンドウ
                ProcessCallPopupMessageBox(questInfo.ConditionID2, Protocol.EXTERIOR_TYPE.TRANSFORM, "TransformConfirmMessage");
                // True means the popup now owns the selection. An actor that is already
                // transformed falls out of the chain and gets false.
                return true;
            }
        }
        // 飛行クエストだった
        else if(questInfo.QuestType == Protocol.QUEST_TYPE.CONTACT_FLY)
        {
            // 飛行状態でない
            if(!_mainActor.Model.MoveableModel.IsFly)
            {
                // 飛行確認用のポップアップウィンドウ
                ProcessCallPopupMessageBox(questInfo.ConditionID2, Protocol.EXTERIOR_TYPE.RIDE, "RideConfirmMessage");
                // Same as the transform case. An actor that is already flying gets false.
                return true;
            }
        }
        // ダンジョンクリアだった
        else if(questInfo.QuestType == Protocol.QUEST_TYPE.DUNGEON_CLEAR && _defMapTable.IsWorldMap(_unit.MapNo))
        {
            // ポップアップウィンドウコールバック
            var isSelectOk = 
                Observable.Return(new { questInfo.ConditionID2, autoPopupOk = _autoOptionModel.AutoPopupOk.Value })
                    .Select(e =>
                    {
                        // ダンジョン オート の場合 Yes を自動的実行 
                        return CallDungeonEnterPopupMessageBox(e.autoPopupOk).Select(okCancel => new { okCancel, e.ConditionID2 });
                    })
                    .Switch()
                    .Publish()
                    .RefCount();

            // Publish plus RefCount lets this OK subscription and the cancel subscription below
            // share one popup call; without it each subscriber would open its own popup.
            isSelectOk
                .Where(e => e.okCancel)
                .Select(e => new Protocol.TouchTrigger_Req_() {_iTriggerNo = questInfo.ConditionID2})
                .Subscribe(e => {
                    // The trigger number is the quest's ConditionID2, and the account controller's
                    // EnterToMap is handed to SendMessageAck along with the request.
                    _messageDispatcher.SendMessageAck(Protocol.STREAM_TYPE.REQ_TOUCH_TRIGGER, ref e, _accountController.EnterToMap); 
                }
                ).AddTo(_disposables);

            // Cancelling the dungeon popup clears the selected quest ID instead of sending
            // anything.
            isSelectOk
                .Where(e => !e.okCancel)
                .SubscribeToCommand(_model.ClearSelectQuestID())
                .AddTo(_disposables);

            // This branch is reached only for DUNGEON_CLEAR on a world map. A dungeon-clear quest
            // elsewhere returns false.
            return true;
        }

        // False covers other quest types and transform or fly quests whose state is already met.
        return false;
    }

    // 変身・飛行用ポップアップウィンドウ
    private void ProcessCallPopupMessageBox(int conditionID2, Protocol.EXTERIOR_TYPE exteriorType, string textLocKey, Protocol.EXTERIOR_PROCESS_TYPE exteriorProcessType = Protocol.EXTERIOR_PROCESS_TYPE.STATE_CHANGE)
    {
        // ポップアップウィンドウコールバック
        var isSelectOk = 
            Observable.Return(new {conditionID2, autoPopupOk = _autoOptionModel.AutoPopupOk.Value})
                .Select(e => 
                {
                    // Switch flattens the popup's bool, and the anonymous pair carries
                    // conditionID2 forward so the OK branch can build its request from it.
                    return CallPopupMessageBox(e.autoPopupOk, textLocKey).Select(okCancel => new { okCancel, e.conditionID2 });
                })
                .Switch()
                .Publish()
                .RefCount();

        // Color index is fixed at 1. Both the process type (STATE_CHANGE unless a caller passes
        // another) and the exterior type go by ref with the request.
        isSelectOk
            .Where(e => e.okCancel)
            // 変身・飛行させる
            .Select(e => new Protocol.ExteriorState_() {_iExteriorNo = e.conditionID2, _byExteriorColorIndex = 1})
            .Subscribe(e => {_messageDispatcher.SendMessage(_unit.Quid, Protocol.STREAM_TYPE.REQ_EXTERIOR_PROCESS, ref exteriorProcessType, ref exteriorType, ref e);})
            .AddTo(_disposables);

        isSelectOk
            .Where(e => !e.okCancel)
            .SubscribeToCommand(_model.ClearSelectQuestID())
            .AddTo(_disposables);
    }

    /// <summary>
    /// Both popups use the NOTICE_TITLE title key and MBT_Both. isAuto picks the AutoOk call with
    /// 1.0f as its extra argument.
    /// </summary>
    private IObservable<bool> CallPopupMessageBox(bool isAuto, string textLocKey)
    {
        return isAuto 
        ? _popupMessageBoxModel.CallByLocalizeAutoOk("NOTICE_TITLE", textLocKey, PopupMessageBoxModel.MessageBoxType.MBT_Both, 1.0f)
        : _popupMessageBoxModel.CallByLocalize("NOTICE_TITLE", textLocKey, PopupMessageBoxModel.MessageBoxType.MBT_Both);
    }

    /// <summary>
    /// Same choice as CallPopupMessageBox, but with the "warning" title key and the fixed
    /// DungeonEnterMessage text key.
    /// </summary>
    private IObservable<bool> CallDungeonEnterPopupMessageBox(bool isAuto)
    {
        return isAuto
        ? _popupMessageBoxModel.CallByLocalizeAutoOk("warning", "DungeonEnterMessage", PopupMessageBoxModel.MessageBoxType.MBT_Both, 1.0f)
        : _popupMessageBoxModel.CallByLocalize("warning", "DungeonEnterMessage", PopupMessageBoxModel.MessageBoxType.MBT_Both);
    }

    public void Dispose()
    {
        // Ends every popup subscription made by DoneSelectedQuest, including any still waiting for
        // an answer.
        _disposables.Dispose();
    }
}
