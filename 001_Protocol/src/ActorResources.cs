using System;
using System.Collections.Generic;
using System.Linq;
using Network;
using Protocol;
using UniRx;
using UnityEngine;
using Zenject;

// The actors on the map by quid. Spawning a unit builds its actor in a container of its own, where its unit, models
// and controllers are bound, then loads its model. When its scene goes, its actors end with it.
public class ActorResources : IActorResources, IFactory<UIModelActor>, IDisposable
{
    private readonly DiContainer _container;
    private readonly Dictionary<long, IActor> _actors = new Dictionary<long, IActor>();
    private readonly System.Reactive.Subjects.Subject<IActor> _whenRelevant = new System.Reactive.Subjects.Subject<IActor>();
    private readonly System.Reactive.Subjects.Subject<IActor> _whenIrrelevant = new System.Reactive.Subjects.Subject<IActor>();

    public ActorResources(DiContainer container)
    {
        _container = container;
    }

    public IActor MainActor { get; private set; }

    public IActor Find(long quid) => _actors.TryGetValue(quid, out var actor) ? actor : null;
    public IActor Find(Transform transform) => _actors.Values.FirstOrDefault(a => a.Model?.GameObject != null && a.Model.GameObject.transform == transform);
    public bool TryFind(long quid, out IActor actor) => _actors.TryGetValue(quid, out actor);
    public List<long> GetActorQuidList() => _actors.Keys.ToList();
    public IObservable<IActor> WhenRelevant() => _whenRelevant;
    public IObservable<IActor> WhenIrrelevant() => _whenIrrelevant;

    public IActor Remove(long quid)
    {
        if (!_actors.TryGetValue(quid, out var actor)) return null;
        _actors.Remove(quid);
        if (ReferenceEquals(actor, MainActor)) MainActor = null;
        _whenIrrelevant.OnNext(actor);
        return actor;
    }

    // Each actor is removed, then ended at once, so that its model goes back to the pool with the scene.
    public void Dispose()
    {
        foreach (var quid in GetActorQuidList())
            Remove(quid)?.Terminate(0f);
    }

    // The main actor; the end of each path it is given (a tap, a guide's or a quest's walk) is sent as the unit's move.
    public MainActor SpawnMainActor()
    {
        var actor = (MainActor)(MainActor = Spawn(_container.ResolveId<IUnit>("MAIN"), ActorType.MAIN_ACTOR));
        var messageDispatcher = _container.Resolve<IMessageDispatcher>();
        actor.Points.Where(p => p != null && p.Length > 0).Subscribe(p =>
        {
            var position = new UnitPosition_ { _kPos = p[p.Length - 1] };
            messageDispatcher.SendMessage(actor.ActorUnit.Quid, STREAM_TYPE.REQ_UNIT_MOVE, ref position);
        });
        return actor;
    }

    public IActor Spawn(IUnit unit) => Spawn(unit, unit.UnitType == UNIT_TYPE.MONSTER ? ActorType.MONSTER : ActorType.NET_ACTOR);

    public VehicleActor SpawnVehicle(Unit_Monster unit) => (VehicleActor)Spawn(unit, ActorType.MONSTER, true);

    // A model actor for the UI, kept off the map: its caller sets its class and initializes it.
    public UIModelActor Create()
    {
        var c = Bind(new UnitBase { UnitType = UNIT_TYPE.PC }, ActorType.NET_ACTOR, false, true);
        var actor = c.Resolve<UIModelActor>();
        c.Resolve<ActorInitializer>().Initialize();
        return actor;
    }

    // Builds the actor of the unit's type where the unit stands, registers it, loads its model through the pool and,
    // once loaded, sends the model toward the unit's destination.
    private IActor Spawn(IUnit unit, ActorType type, bool isVehicle = false)
    {
        Remove(unit.Quid)?.Terminate(0f);
        var c = Bind(unit, type, isVehicle, false);
        var actor = c.Resolve<IActor>();
        _actors[unit.Quid] = actor;
        c.Resolve<ActorInitializer>().Initialize();
        c.Resolve<ActorModel>().ObserveLoaded().Subscribe(_ => actor.Model.MoveableModel.DestPosition = unit.DestMapPos);
        actor.Initialize(unit.CurrMapPos, unit.CurrMapDir);
        _whenRelevant.OnNext(actor);
        return actor;
    }

    // The actor's own container: its unit, models, and the controllers of its type.
    private DiContainer Bind(IUnit unit, ActorType type, bool isVehicle, bool isUIModel)
    {
        var c = _container.CreateSubContainer();
        c.Bind<IUnit>().FromInstance(unit);
        c.Bind<ActorModel>().FromInstance(new ActorModel(type));
        c.Bind<InputModel>().AsSingle();
        c.Bind<IUnityModel>().To<UnityModel>().AsSingle();
        c.Bind<IUnityModelController>().To<UnityModelSetter>().AsSingle();
        c.BindFactory<Transform, MoveableModel, MoveableModel.Factory>().FromFactory<MoveableModelFactory>();
        c.BindFactory<Transform, RuntimeAnimatorController, IAnimatorModel, AnimatorModel.Factory>().FromFactory<AnimatorModelFactory>();
        c.Bind<IGetter<IModelData, RuntimeAnimatorController>>().To<RuntimeAnimatorGetter>().AsSingle();
        c.Bind<ModelDataSetter>().AsSingle();
        c.Bind<ActorInitializer>().AsSingle();
        c.Bind<SoundPlayer>().AsSingle();
        c.Bind<TargetingModel>().AsSingle();
        c.Bind<IRiderModel, RiderModel>().To<RiderModel>().AsSingle();
        c.BindFactory<Unit_Monster, VehicleActor, VehicleActor.Factory>().FromFactory<VehicleActorFactory>();
        c.Bind<IActorController>().To<NetMoveableController>().AsSingle();
        c.Bind<IActorController>().To<NetActionController>().AsSingle();
        c.Bind<IActorController>().To<TargetingController>().AsSingle();
        c.Bind<IActorController>().To<TransformController>().AsSingle();
        // The map scene's HUD roots and minimap bring the panels and icon that follow each actor on it.
        // A campfire is a world object whose class counts visits (a row in the enter counts).
        var isCampFire = unit.UnitType == UNIT_TYPE.WORLD_OBJECT && _container.TryResolve<DefEnterCount>()?.FindData(unit.ClassNo) != null;
        if (isCampFire) c.Bind<IActorController>().To<CampFireWorldObjController>().AsSingle();
        if (!isUIModel && _container.TryResolve<NamePanelUiRootComponent>() != null)
        {
            // Each actor's chat bubble: what it says is set on its own name panel model.
            c.BindInterfacesAndSelfTo<NamePanelModel>().AsSingle();
            if (isCampFire) c.Bind<IActorController>().To<CampFireNamePanelController>().AsSingle();
            else c.Bind<IActorController>().To<NamePanelController>().AsSingle();
        }
        if (!isUIModel && _container.TryResolve<DamagePanelUiRootComponent>() != null)
        {
            c.Bind<IActorController>().To<DamagePanelController>().AsSingle();
            if (type == ActorType.MAIN_ACTOR) c.Bind<IDamageTextSetting>().To<MainActorDamageTextSetting>().AsSingle();
            else c.Bind<IDamageTextSetting>().To<DamageTextSetting>().AsSingle();
        }
        var iconSpawner = unit.UnitType == UNIT_TYPE.NPC ? typeof(NPCMiniMapIconSpawner) : unit.UnitType == UNIT_TYPE.MONSTER ? typeof(MonsterMiniMapIconSpawner)
            : unit.UnitType == UNIT_TYPE.WORLD_OBJECT ? typeof(WorldObjectMiniMapIconSpawner) : null;
        // A vehicle shows on the minimap as its rider does, with no icon of its own.
        if (!isUIModel && !isVehicle && iconSpawner != null && _container.TryResolve<MiniMapIconModel>() != null)
        {
            c.Bind<IMiniMapIconSpawner>().FromMethod(x => (IMiniMapIconSpawner)x.Container.Instantiate(iconSpawner)).AsSingle();
            c.Bind<IActorController>().To<MiniMapIconController>().AsSingle();
        }
        c.Bind<IFactory<GameObject, PartsEquipService>>().To<PartsEquipServiceFactory>().AsSingle();
        if (type == ActorType.MONSTER)
        {
            c.Bind<IModelInitializer>().To<MonsterModelInitializer>().AsSingle();
            if (isVehicle)
            {
                c.Bind<IActor, VehicleActor>().To<VehicleActor>().AsSingle();
                c.Bind<IVehicle>().To<Vehicle>().AsSingle();
            }
            else
            {
                c.Bind<IActor, MonsterActor>().To<MonsterActor>().AsSingle();
                c.Bind<IHangable>().To<Hangable>().AsSingle();
            }
        }
        else if (isUIModel)
        {
            c.Bind<IActor, UIModelActor>().To<UIModelActor>().AsSingle();
            c.Bind<IRider>().To<UIModelActorRider>().AsSingle();
            c.Bind<IModelInitializer>().To<NetModelInitializer>().AsSingle();
        }
        else
        {
            c.Bind<ITakeHangable>().To<TakeHangable>().AsSingle();
            c.Bind<IRider>().To<Rider>().AsSingle();
            if (type == ActorType.MAIN_ACTOR)
            {
                c.Bind<IActor, MainActor>().To<MainActor>().AsSingle();
                c.Bind<TimeLineRemoteModel>().AsSingle();
                c.Bind<IActorController>().To<TimeLineRemoteController>().AsSingle();
                c.Bind<IActorController>().To<InstantZoneCheckController>().AsSingle();
                c.Bind<INavigationMoveModel>().To<NavigationMoveModel>().AsSingle();
                c.Bind<IActorController, INavigationMovable>().To<NavigationMoveController>().AsSingle();
                c.Bind<IModelInitializer>().To<MainModelInitializer>().AsSingle();
            }
            else
            {
                c.Bind<IActor, NetActor>().To<NetActor>().AsSingle();
                if (unit.UnitType != UNIT_TYPE.NPC) c.Bind<IModelInitializer>().To<NetModelInitializer>().AsSingle();
                else
                {
                    c.Bind<IModelInitializer>().To<NPCModelInitializer>().AsSingle();
                    c.Bind<IActorController>().To<LookAtMainActorController>().AsSingle();
                }
            }
        }
        return c;
    }
}
