/*
 * Turns a class id into a model prefab path and spawns it from the pool, either synchronously or
 * asynchronously. When the model arrives it replaces the unit's current model. _loading holds the
 * newest request and _terminated is set once the actor ends, and OnLoaded checks both so that only
 * the latest load of a live actor is kept. After the swap it sets the layer, injects the actor
 * identifier, runs the initializer and reports LoadComplete to the actor model.
 */
using Protocol;
using UniRx;
using UnityEngine;
using Zenject;

// Loads the model of the unit's class through the pool and hands it to the unity model, its initializer and the actor model.
public class ModelDataSetter
{
    /// <summary>
    /// The prefab path is "Model/" followed by the model id, so id 1203 gives "Model/1203".
    /// </summary>
    private sealed record ModelData(int ModelId, string PrefabPath) : IModelData;

    private readonly DiContainer _container;
    private readonly IUnit _unit;
    private readonly IClassModelTable _classModelTable;
    private readonly IUnityModel _unityModel;
    private readonly IUnityModelController _unityModelController;
    private readonly IModelInitializer _modelInitializer;
    private readonly IResourceFromPool _resourceFromPool;
    private readonly ActorModel _actorModel;
    private readonly DefItem.Transform _defTransform;
    private ModelDataInfo _loading;
    private bool _terminated;

    public ModelDataSetter(DiContainer container, IUnit unit, IClassModelTable classModelTable, IUnityModel unityModel, IUnityModelController unityModelController,
        [InjectOptional] IModelInitializer modelInitializer, IResourceFromPool resourceFromPool, ActorModel actorModel, DefItem.Transform defTransform)
    {
        _container = container;
        _unit = unit;
        _classModelTable = classModelTable;
        _unityModel = unityModel;
        _unityModelController = unityModelController;
        // Without a bound initializer the Null one stands in, so OnLoaded calls Initialize without
        // a null check.
        _modelInitializer = modelInitializer ?? ModelInitializer.Null;
        _resourceFromPool = resourceFromPool;
        _actorModel = actorModel;
        _defTransform = defTransform;
        actorModel.WhenTerminate().Subscribe(_ => _terminated = true);
    }

    public void SetModelData(Vector3 initPos, float initRotY, bool isSyncLoad)
    {
        Load(CameraController.GetClassId(_unit, _defTransform), initPos, initRotY, isSyncLoad);
    }

    public void SetModelDataByClassID(int classId, Vector3 initPos, float initRotY)
    {
        Load(classId, initPos, initRotY, false);
    }

    private void Load(int classId, Vector3 initPos, float initRotY, bool isSyncLoad)
    {
        if (!_classModelTable.TryGetClassData(classId, out var classData))
        {
            Debug.LogError("ModelDataSetter no class data : " + classId);
            return;
        }
        // Writing _loading here makes every earlier pending request stale, and each callback keeps
        // its own info for the reference check in OnLoaded.
        var info = _loading = new ModelDataInfo(new ModelData(classData.ModelId, "Model/" + classData.ModelId), initPos, initRotY, isSyncLoad);
        var path = info.ModelData.PrefabPath;
        if (isSyncLoad)
        {
            // If TrySpawn fails, nothing is loaded and the current model stays.
            if (_resourceFromPool.TrySpawn(SpawnParam.GameObject(path), out var res)) OnLoaded(info, res);
            return;
        }
        _resourceFromPool.SpawnAsync(SpawnAsyncParam.GameObject(path, res => OnLoaded(info, res)));
    }

    private void OnLoaded(ModelDataInfo info, Transform model)
    {
        // A later request or the actor's end makes this load stale, and its object goes back to the pool.
        if (_terminated || !ReferenceEquals(info, _loading))
        {
            _resourceFromPool.Despawn(PoolManager.PoolGroup.GameObject, model);
            return;
        }
        var old = _unityModel.GameObject;
        if (old != null)
        {
            // WillChange is raised before the old model is despawned, and DidChange only after the
            // new one is set up, so listeners see the swap as one step.
            _unityModel.WillChange();
            _unityModelController.Despawn(old.transform);
        }
        model.gameObject.layer = LayerMask.NameToLayer(Layer(_actorModel.ActorType, _unit.UnitType));
        _unityModelController.Action(model.gameObject, info.ModelData);
        var identifier = model.gameObject.AddOrGetComponent<ActorIdentifier>();
        _container.Inject(identifier);
        _modelInitializer.Initialize(_unit.UnitType == UNIT_TYPE.PC, info.InitPos, info.InitRotY);
        _unityModel.DidChange();
        _actorModel.LoadComplete();
    }

    /// <summary>
    /// The NPC and world object unit types decide first; otherwise the actor type picks the layer,
    /// with Default for any other, so a PC main actor lands on MainPlayer.
    /// </summary>
    private static string Layer(ActorType type, UNIT_TYPE unitType) =>
        unitType == UNIT_TYPE.NPC ? "NPC" : unitType == UNIT_TYPE.WORLD_OBJECT ? "WorldObject"
        : type == ActorType.MAIN_ACTOR ? "MainPlayer" : type == ActorType.MONSTER ? "Monster" : type == ActorType.NET_ACTOR ? "NetPlayer" : "Default";
}
