/*
 * Asks the player whether to move to another map when a newly selected quest leads off the current
 * world map, and starts the move on confirm. Selections with id 0, with a cinematic entry, made
 * off a world map, or whose destination is the current map are dropped. Otherwise the first map
 * trigger aimed at the destination opens a yes/no popup. One shared answer stream feeds two
 * subscribers: confirm clears the selected quest controller and sends a touch-trigger request, and
 * cancel clears the selected quest id.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using UniRx;
using Zenject;
using Protocol;

public class QuestMapMoveController : IDisposable
{
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    public QuestMapMoveController([Inject(Id = "MAIN")] QuestModel model
        , [Inject(Id = "MAIN")] IUnit unit
        , DefMapTable mapTable
        , IPopupMessageBoxModel popupMessageBoxModel
        , DefMapTriggerTable mapTriggerTable
        , IMessageDispatcher messageDispatcher
        , AccountController accountController
        , SelectedQuestController selectedQuestController
        , DefQuestCinematicTable defQuestCinematic)
    {
        // Switch keeps only the answer to the latest popup, and Publish().RefCount() lets both
        // subscribers below share one popup per selection. For example, quest 5 with DestMapIndex
        // 12, seen from map 3, picks the first trigger whose TargetMapID is 12 and carries that
        // trigger's Index.
        var moveOk = model.SelectQuestId
            .Where(qID => qID != 0)
            .Where(qID => defQuestCinematic.All(d => d.QuestId != qID))
            .Where(_ => mapTable.IsWorldMap(unit.MapNo))
            .Where(qID => model.QuestDic.ContainsKey(qID))
            .Select(qID => model.QuestDic[qID].DestMapIndex)
            .Where(destMapIndex => destMapIndex != unit.MapNo)
            .Select(destMapIndex => mapTriggerTable.Values.FirstOrDefault(tt => tt.TargetMapID == destMapIndex))
            .Where(mapData => mapData != null)
            .Select(mapData => popupMessageBoxModel.Call(Localization.Get("NOTICE_TITLE"), GetMapMovePopupMessage(mapData.TargetMapID), PopupMessageBoxModel.MessageBoxType.MBT_Both).Select(ok => new { ok, mapIdx = mapData.Index }))
            .Switch()
            .Publish()
            .RefCount();
        
        moveOk
            .Where(e=>e.ok)
            .Do(_=>selectedQuestController.Clear())
            .Subscribe(e =>
            {
                var pkt = new Protocol.TouchTrigger_Req_
                {
                    _iTriggerNo = e.mapIdx,
                    _kForceQuid = 0L
                };

                messageDispatcher.SendMessageAck(STREAM_TYPE.REQ_TOUCH_TRIGGER, ref pkt, accountController.EnterToMap);
            })
            .AddTo(_disposables);

        //맵무브창을 티켓버튼에서 클릭하고 취소했을때도 선택퀘스트아이디가 저장되는문제 수정함.
        moveOk
            .Where(e=>!e.ok)
            .Subscribe(_=>model.ClearSelectedQuestID())
            .AddTo(_disposables);
    }

    [NotNull]
    private string GetMapMovePopupMessage(int mapIdx)
    {
        // The map index, turned into a string, is itself used as the localization key for the map
        // name inserted into the question.
        return
            string.Format(Localization.Get("CHARACTER_MOVE_TO_OTHER_MAP_POSTIVE_ASK"), Localization.Get(mapIdx.ToString()));
    }

    public void Dispose()
    {
        _disposables.Dispose();
    }
}
