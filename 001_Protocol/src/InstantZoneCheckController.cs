/*
 * Keeps a list of dynamic-regen spawn points that are destinations of the quests in QuestDic. Once
 * a model is loaded, it measures the actor's distance to each point every second and writes the
 * result into four InputModel properties. Quests that are added or removed update the list, and
 * quests already present are added at construction. A point leaves the list only when no other
 * quest targets it, and it is then reported as outside and left. Inside/outside uses five times
 * the zone radius with a five-unit gap, and enter/leave uses the radius itself. Termination
 * disposes all subscriptions and nulls the four properties.
 */
using System;
using System.Collections.Generic;
using UniRx;
using Zenject;

/// <summary>
/// 現在いるインスタントゾーンにActorがいるかを判定するController
/// QuestModelの中のQuestInfo.DestMapIndexとDestPositionIndexで
/// DefSpawnPointから距離を取得してInputModelに通知
/// </summary>
public class InstantZoneCheckController : IActorController {
    private readonly QuestModel _questModel;
    /// <summary>
    /// Holds each dynamic spawn point at most once, even when several quests share a destination.
    /// </summary>
    private readonly List<DefSpawnPointBase.Data> _checkZones = new List<DefSpawnPointBase.Data>();
    private readonly CompositeDisposable _disposables = new CompositeDisposable();
    private readonly InputModel _inputModel;
    private MoveableModel _moveableModel;
    private IUnityModel _uModel;
    private readonly DefSpawnPoint _defSpawnPoint;
    private IDisposable _updateDisposable;

    public InstantZoneCheckController(
        IUnityModel uModel,
        DefSpawnPoint defSpawnPoint,
        InputModel inputModel,
        [Inject(Id = "MAIN")] QuestModel questModel, ActorModel actorModel) {
        _defSpawnPoint = defSpawnPoint;

        _questModel = questModel;
        //クエストを受けた時

        _questModel.QuestDic.ObserveAdd()
                 .Select(e => e.Value)
                 .Subscribe(AddCheckInstanceZone)
                 .AddTo(_disposables);

        //クエストが完了した時
        _questModel.QuestDic.ObserveRemove()
                 .Select(e => e.Value)
                 .Subscribe(RemoveCheckInstanceZone)
                 .AddTo(_disposables);
        _inputModel = inputModel;

        // ObserveAdd only reports later additions, so quests already in the dictionary are
        // registered here.
        foreach (var qInfo in _questModel.QuestDic) {
            AddCheckInstanceZone(qInfo.Value);
        }

        _uModel = uModel;

        // Each GameObject change rebinds the moveable model and starts a one-second polling
        // interval that lasts until termination.
        _uModel.DidChangeGameObject().Subscribe(InitializeModel).AddTo(_disposables);
        actorModel.WhenTerminate().Subscribe(_ => Terminate()).AddTo(_disposables);
    }

    public void Initialize(IActor actor) {
    }

    private void Terminate() {
        if (_updateDisposable != null) {
            _updateDisposable.Dispose();
            _updateDisposable = null;
        }
        _moveableModel = null;
        _disposables.Dispose();
        // Nulling all four properties leaves listeners with no zone after this actor ends.
        _inputModel.OutsideInstanceZone.Value = null;
        _inputModel.InsideInstanceZone.Value = null;
        _inputModel.LeaveInstanceZone.Value = null;
        _inputModel.EnterInstanceZone.Value = null;
        _uModel = null;
    }

    private void InitializeModel(IUnityModel uModel) {
        _moveableModel = uModel.MoveableModel as MoveableModel;
        Observable.Interval(TimeSpan.FromSeconds(1d))
                 .Subscribe(_ => Update())
                 .AddTo(_disposables);
    }

    private void AddCheckInstanceZone(IQuestInfo questInfo) {
        DefSpawnPointBase.Data data;
        if (_defSpawnPoint.TryFindData(questInfo.DestPositionIndex,
            questInfo.DestMapIndex,
            out data)) {
            // Only DYNAMIC regen points are tracked, and the Contains check stops a second quest
            // from adding the same point again.
            if (data.RegenActiveType == DefSpawnPointBase.REGEN_ACTIVE_TYPE.DYNAMIC && !_checkZones.Contains(data)) {
                _checkZones.Add(data);
            }
        }
    }

    private void RemoveCheckInstanceZone(IQuestInfo questInfo) {
        DefSpawnPointBase.Data data;
        if (_defSpawnPoint.TryFindData(questInfo.DestPositionIndex,
            questInfo.DestMapIndex,
            out data)) {
            // The point stays in the list while another quest still resolves to the same spawn
            // data.
            if (data.RegenActiveType == DefSpawnPointBase.REGEN_ACTIVE_TYPE.DYNAMIC && _checkZones.Contains(data)
                && !IsZoneUsedByOtherQuest(questInfo, data)) {
                _checkZones.Remove(data);
                // The point is reported as outside and left once it is dropped, so listeners do
                // not keep an inside or enter value.
                _inputModel.OutsideInstanceZone.Value = data;
                _inputModel.InsideInstanceZone.Value = null;
                _inputModel.LeaveInstanceZone.Value = data;
                _inputModel.EnterInstanceZone.Value = null;
            }
        }
    }

    private bool IsZoneUsedByOtherQuest(IQuestInfo removed, DefSpawnPointBase.Data data) {
        foreach (var q in _questModel.QuestDic) {
            DefSpawnPointBase.Data other;
            // The removed quest is skipped by reference, and the other quests' spawn data is
            // compared with Equals.
            if (!ReferenceEquals(q.Value, removed)
                && _defSpawnPoint.TryFindData(q.Value.DestPositionIndex, q.Value.DestMapIndex, out other)
                && Equals(other, data)) {
                return true;
            }
        }
        return false;
    }

    private void Update() {
        // There is no model before the first GameObject change or after termination.
        if (_moveableModel == null) {
            return;
        }
        // All points write to the same four properties, so when several points are tracked the
        // last one in the list that hits a branch wins the tick.
        foreach (var data in _checkZones) {
            var dist = (data.POS - _moveableModel.Position).magnitude;
            // With radius 4, a distance below 20 is inside and above 25 is outside. Between 20 and
            // 25 neither branch runs, so the previous value holds.
            if (dist < data.InstantZoneRadius * 5) {
                _inputModel.InsideInstanceZone.Value = data;
                _inputModel.OutsideInstanceZone.Value = null;
            } else if (dist > data.InstantZoneRadius * 5 + 5) {
                _inputModel.OutsideInstanceZone.Value = data;
                _inputModel.InsideInstanceZone.Value = null;
            }
            // Enter/leave has no gap, and at exactly the radius neither branch changes anything.
            if (dist < data.InstantZoneRadius) {
                _inputModel.EnterInstanceZone.Value = data;
                _inputModel.LeaveInstanceZone.Value = null;
            } else if (dist > data.InstantZoneRadius) {
                _inputModel.LeaveInstanceZone.Value = data;
                _inputModel.EnterInstanceZone.Value = null;
            }
        }
    }
}
