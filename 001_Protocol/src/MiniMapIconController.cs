/*
 * Keeps one unit's minimap icon in step with relevance and quests. When the actor with this unit's
 * quid becomes relevant and has a GameObject, an icon is requested from the spawner, flagged as
 * quest if any current quest targets the unit's class, and registered in the shared
 * MiniMapIconModel. Irrelevance or termination unregisters and despawns it. Adding or removing a
 * quest sets or clears the quest mark on every registered icon whose ClassNo equals the quest's
 * ConditionActorID.
 */
using System;
using System.Linq;
using PathologicalGames;
using UniRx;
using UnityEngine;
using Zenject;

public class MiniMapIconController : IActorController {
    private readonly MiniMapIconModel _iconModel;

    private readonly IUnityModel _uModel;

    private readonly IUnit _myUnit;
    private readonly QuestModel _questModel;
    private readonly IMiniMapIconSpawner _miniMapIconSpawner;

    private readonly CompositeDisposable _disposables
            = new CompositeDisposable();

    public MiniMapIconController(MiniMapIconModel iconModel, IActorResources actorResources, IUnityModel uModel, IUnit myUnit, [Inject(Id = "MAIN")] QuestModel questModel, ActorModel actorModel, IMiniMapIconSpawner miniMapIconSpawner) {
        _iconModel = iconModel;

        _uModel = uModel;

        _myUnit = myUnit;

        _questModel = questModel;

        _miniMapIconSpawner = miniMapIconSpawner;

        // Only events for the actor that shares this unit's quid, and only while a GameObject
        // exists.
        actorResources.WhenRelevant().NotNull(a => a.ActorUnit)
            .Where(a => a.ActorUnit.Quid == _myUnit.Quid)
            .NotNull(_ => _uModel.GameObject)
            .Subscribe(_ => OnActorRelevant())
            .AddTo(_disposables);

        actorResources.WhenIrrelevant().NotNull(a => a.ActorUnit)
            .Where(a => a.ActorUnit.Quid == _myUnit.Quid)
            .NotNull(_ => _uModel.GameObject)
            .Subscribe(_ => RemoveIconInfo(_uModel.GameObject))
            .AddTo(_disposables);

        _questModel.QuestDic.ObserveAdd()
                 .Select(e => e.Value.ConditionActorID)
                 .SelectMany(id => _iconModel.MiniMapIconInfos.Values.Where(e => e.ClassNo == id))
                 .Subscribe(m => m.SetQuestIcon())
                 .AddTo(_disposables);

        _questModel.QuestDic.ObserveRemove()
                 .Select(e => e.Value.ConditionActorID)
                 .SelectMany(id => _iconModel.MiniMapIconInfos.Values.Where(e => e.ClassNo == id))
                 .Subscribe(m => m.ClearQuestIcon())
                 .AddTo(_disposables);

        actorModel.WhenTerminate().Subscribe(_ => Terminate())
            .AddTo(_disposables);
    }

    private void OnActorRelevant() {
        MiniMapIconInfoMono info;
        if (_miniMapIconSpawner.TrySpawn(_uModel.GameObject.transform, _myUnit.ClassNo, IsQuest(), out info)) {
            _iconModel.AddMiniMapIconInfo(info);
        }
    }

    private bool IsQuest() {
        // True when any current quest's ConditionActorID equals this unit's ClassNo.
        return _questModel.QuestDic.Values.Any(q => q.ConditionActorID == _myUnit.ClassNo);
    }

    private void RemoveIconInfo(GameObject modelGameObject) {
        if (modelGameObject == null) {
            return;
        }
        MiniMapIconInfoMono info;
        if (_iconModel.TryGetIconInfo(modelGameObject.transform, out info)) {
            // The entry is removed from the model even when the stored info is null; only a
            // non-null icon is returned to the spawner.
            _iconModel.RemoveMiniMapIconInfo(modelGameObject.transform);
            if (info != null) {
                _miniMapIconSpawner.Despawn(info.transform);
            }
        }
    }

    private void Terminate() {
        // Subscriptions end first, so no relevance event can spawn a new icon after the current
        // one is removed.
        _disposables.Dispose();
        RemoveIconInfo(_uModel.GameObject);
    }
}
