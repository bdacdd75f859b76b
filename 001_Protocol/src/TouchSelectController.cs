/*
 * Turns screen touches into targeting or movement for the main actor, or for the observer actor
 * when there is none. A touch ray is first tested against the NPC, monster and world object
 * layers; a hit sets the talk, attack or input target and ends the touch. Otherwise the touch
 * becomes a move. During auto attack, ground touched near an enemy restarts auto attack, and
 * elsewhere cancels it before moving. Horizontal, vertical and depth deltas are stored in reactive
 * properties and exposed as observables.
 */
using System;
using System.Linq;
using Protocol;
using Zenject;
using JetBrains.Annotations;
using Model;
using UniRx;
using UnityEngine;

public class TouchSelectController : IToucheEvent, IDisposable
{
    private const int TouchDistance = 3;

    private readonly ReactiveCommand<Vector2> _touched = new ReactiveCommand<Vector2>();
    private readonly ReactiveProperty<float> _horizontal = new ReactiveProperty<float>();
    private readonly ReactiveProperty<float> _vertical = new ReactiveProperty<float>();
    private readonly ReactiveProperty<float> _depth = new ReactiveProperty<float>();
    private readonly IActorResources _actorResources;
    private readonly TargetingModel _mainActorTargetingModel;
    private readonly Actor _mainActor;
    private readonly INavigationMovable _navigationMovable;
    private readonly IBehaviourTreeModel _behaviourTreeModel;
    private readonly SystemMessageService _systemMessageService;
    private readonly QuestModel _questModel;

    /// <summary>
    /// One bit per layer, so raycasts and overlap tests below only hit these three layers.
    /// </summary>
    private readonly int _touchLayerMask = 1 << LayerMask.NameToLayer("NPC") |
                                           1 << LayerMask.NameToLayer("Monster") |
                                           1 << LayerMask.NameToLayer("WorldObject");

    public TouchSelectController(IActorResources actorResources
        , IBehaviourTreeModel behaviourTreeModel
        , SystemMessageService systemMessageService
        , [Inject(Id = "MAIN")] TargetingModel mainActorTargetingModel
        , [Inject(Id = "MAIN")] QuestModel questModel
        , [InjectOptional, CanBeNull] MainActor mainActor
        , [InjectOptional, CanBeNull] ObserverActor observerActor)
    {
        _actorResources = actorResources;
        _behaviourTreeModel = behaviourTreeModel;
        _systemMessageService = systemMessageService;
        _mainActorTargetingModel = mainActorTargetingModel;
        _questModel = questModel;

        // Either actor fills both roles; with neither injected, Touched returns at the first
        // check.
        _navigationMovable = mainActor ?? (INavigationMovable) observerActor;
        _mainActor = mainActor ?? (Actor) observerActor;
    }

    public IObservable<Vector2> ObservableTouched()
    {
        return _touched.AsObservable();
    }

    public IObservable<float> ObserveHorizontal()
    {
        return _horizontal.AsObservable();
    }

    public IObservable<float> ObserveVertical()
    {
        return _vertical.AsObservable();
    }

    public IObservable<float> ObserveDepth()
    {
        return _depth.AsObservable();
    }

    public void Touched(Vector2 touchPosition)
    {
        var ray = Camera.main.ScreenPointToRay(touchPosition);

        // Touches are ignored with no movable model, while flying or while sitting.
        if (_mainActor == null || _mainActor.Model == null || _mainActor.Model.MoveableModel == null)
        {
            return;
        }

        if (_mainActor.Model.MoveableModel.IsFly)
        {
            return;
        }

        var rider = _mainActor as IRider;

        if (rider != null && rider.IsSitDown)
        {
            return;
        }

        if (TouchedNPC(ray))
        {
            return;
        }

        if (_navigationMovable == null)
        {
            return;
        }

        Vector3 hitPoint;
        float maxDistance;

        // The ground is raycast up to 400 units, then colliders within 5 units of the hit point
        // are searched for an enemy of the main actor's unit.
        if (_behaviourTreeModel.BehaviourTreeType == BehaviourTreeType.BT_AUTO_ATTACK &&
            World.Raycast(ray.origin, ray.direction, 400f, out hitPoint, out maxDistance))
        {
            var touchEnemies = Physics.OverlapSphere(hitPoint, 5f, _touchLayerMask);

            // NotNull drops colliders whose game object has no ActorIdentifier.
            var actorIdentifiers = touchEnemies.Select(e => e.gameObject.GetComponent<ActorIdentifier>()).NotNull();

            var touchEnemy = actorIdentifiers
                .Select(e => e.Resolve<IUnit>())
                .FirstOrDefault(e => e.IsEnemy(_mainActor.ActorUnit));

            var isExistUnit = touchEnemy != null;

            if (isExistUnit)
            {
                // Moves toward the touch and restarts auto attack, and returns without raising the
                // touched event.
                _navigationMovable.Touched(touchPosition);
                _behaviourTreeModel.ForceReStartAutoAttack();
                return;
            }
            else
            {
                _systemMessageService.Enqueue(Localization.Get("CANCEL_AUTO_ATTACK"), true);
                _behaviourTreeModel.CancelAutoProcess();
                _mainActor.InputModel.ReserveDefaultAttackCancel();
                _mainActor.InputModel.ReserveSkillAndRuneDiskCancel();
            }
        }
        // Reached for plain moves and after an auto attack was cancelled, and only this path
        // raises the touched event.
        _navigationMovable.Touched(touchPosition);
        _touched.Execute(touchPosition);
    }

    private bool TouchedNPC(Ray ray)
    {
        RaycastHit hit;

        // Any hit on the masked layers consumes the touch, even for a unit type the switch does
        // not handle.
        if (IsTouchedNPCorWorldObject(ray, out hit))
        {
            var mainActorLocal = _actorResources.MainActor;

            var actorLocal = _actorResources.Find(hit.transform);
            
            // Invalid actors return false, so the touch falls through to a move.
            if (IsValidMainAndNPC(mainActorLocal, actorLocal) == false)
            {
                return false;
            }
            
            switch (actorLocal.ActorUnit.UnitType)
            {
                case UNIT_TYPE.NPC:
                    mainActorLocal.ActorUnit.QuestModel.OrdinaryTalkActorQuid.Value = actorLocal.ActorUnit.Quid;
                    // The class number is reset to 0 when an NPC is touched directly.
                    mainActorLocal.ActorUnit.QuestModel.OrdinaryTalkActorClassNo.Value = 0;
                    break;

                case UNIT_TYPE.MONSTER:
                    _mainActorTargetingModel.TargetQuid.Value = actorLocal.ActorUnit.Quid;
                    break;

                case UNIT_TYPE.WORLD_OBJECT: 
                    mainActorLocal.InputModel.TargetQuid.Value = actorLocal.ActorUnit.Quid;
                    break;
            }
            return true;
        }

        // A touch that hits no target cancels a running auto quest and clears the selected quest
        // before the caller moves.
        if (_behaviourTreeModel.BehaviourTreeType == BehaviourTreeType.BT_AUTO_QUEST)
        {
            _systemMessageService.Enqueue(Localization.Get("CANCEL_AUTO_QUEST"), true);
            _behaviourTreeModel.CancelAutoProcess();
            _questModel.ClearSelectedQuestID();
        }

        return false;
    }

    private static bool IsValidMainAndNPC(IActor mainActor, IActor npcActor)
    {
        return mainActor.IsValid() && npcActor.IsValid();
    }

    private bool IsTouchedNPCorWorldObject(Ray ray, out RaycastHit hitInfo)
    {
        // float.MaxValue makes the ray's length unlimited; the layer mask alone limits what it can
        // hit.
        return Physics.Raycast(ray, out hitInfo, float.MaxValue,
            _touchLayerMask);
    }
    
    /// <summary>
    /// isManual is not used by any of the three delta setters.
    /// </summary>
    public void Depth(float delta, bool isManual)
    {
        _depth.Value = delta;
    }

    public void Horizontal(float delta, bool isManual)
    {
        _horizontal.Value = delta;
    }

    public void Vertical(float delta, bool isManual)
    {
        _vertical.Value = delta;
    }

    public void Dispose()
    {
        _horizontal.Dispose();
        _vertical.Dispose();
        _depth.Dispose();
    }
}
