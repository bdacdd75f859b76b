/*
 * Attaches a spawned GameObject to an actor's IUnityModel. Action records the old object's layer,
 * swaps in the new object and creates or retargets the movement and animator models. It then
 * reapplies the recorded layer and hooks the pool spawn and despawn events to the receiver.
 * Optional injected parts fall back to Null objects, so calls on them need no checks. When the
 * actor terminates, Destory clears the models and returns the current object to the pool. Null
 * gives a setter that does nothing.
 */
using Network;
using UniRx;
using UnityEngine;
using Zenject;

public class UnityModelSetter : IUnityModelController
{
    public static IUnityModelController Null = new NullUnityModelSetter();

    private readonly IUnityModel _uModel;
    private readonly IResourceFromPool _resourceFromPool;
    private readonly MoveableModel.Factory _moveableModelFactory;
    private readonly AnimatorModel.Factory _animatorModelFactory;
    private readonly IGetter<IModelData, RuntimeAnimatorController> _runtimeAnimatorGetter;
    private readonly IPoolEventReceiver _poolEventReceiver;
    private readonly CompositeDisposable _poolEventDisposables
        = new CompositeDisposable();

    /// <summary>
    /// -1 marks that there was no previous GameObject whose layer should carry over.
    /// </summary>
    private int _prevLayer = -1;

    public UnityModelSetter(
        IUnityModel uModel,
        MoveableModel.Factory moveableModelFactory,
        IResourceFromPool resourceFromPool,
        ActorModel actorModel,
        [InjectOptional] AnimatorModel.Factory animatorModelFactory,
        [InjectOptional] IGetter<IModelData, RuntimeAnimatorController> runtimeAnimatorGetter,
        [InjectOptional] IPoolEventReceiver poolEventReceiver)
    {
        _uModel = uModel;
        _resourceFromPool = resourceFromPool;
        _moveableModelFactory = moveableModelFactory;
        _animatorModelFactory = animatorModelFactory;
        _runtimeAnimatorGetter = runtimeAnimatorGetter ?? RuntimeAnimatorGetter.Null;
        _poolEventReceiver = poolEventReceiver ?? PoolEventReceiver.Null;

        actorModel.WhenTerminate().Subscribe(_ => Destory());
    }

    public void Action(GameObject gameObject,
        IModelData modelData)
    {
        // This must run before the GameObject is replaced, since it reads the layer of the old
        // object.
        StorePrevLayer();

        _uModel.GameObject = gameObject;

        // The MoveableModel is created once and then retargeted, so the same instance and its
        // fields persist across model swaps.
        if (_uModel.MoveableModel == null)
        {
            _uModel.MoveableModel = _moveableModelFactory.Create(gameObject.transform);
        }
        else
        {
            _uModel.MoveableModel.SetTransform(gameObject.transform);
        }

        SetAnimatorModel(gameObject, modelData);

        SetPrevLayerMask();

        InitPoolEvent(gameObject.transform);
    }

    private void SetAnimatorModel(GameObject gameObject,
        IModelData modelData)
    {
        // Without an animator factory the actor gets AnimatorModel.Null.
        if (_animatorModelFactory == null)
        {
            _uModel.AnimatorModel = AnimatorModel.Null;
            return;
        }

        if (_uModel.AnimatorModel == null || _uModel.AnimatorModel == AnimatorModel.Null)
        {
            _uModel.AnimatorModel =
                _animatorModelFactory.Create(gameObject.transform, _runtimeAnimatorGetter.Get(modelData));
        }
        else
        {
            // On later swaps the existing AnimatorModel is reused with the new object's first
            // child Animator; if there is no Animator, the actor gets Null.
            var animator = gameObject.transform.GetComponentInChildren<Animator>();
            if (animator == null)
            {
                _uModel.AnimatorModel = AnimatorModel.Null;
                return;
            }

            _uModel.AnimatorModel.SetAnimator(animator);
        }
    }

    private void StorePrevLayer()
    {
        _prevLayer = -1;

        if (_uModel != null && _uModel.GameObject != null)
        {
            _prevLayer = _uModel.GameObject.layer;
        }
    }

    private void SetPrevLayerMask()
    {
        // For example, a first Action has no old object, so _prevLayer stays -1 and the new object
        // keeps its own layers.
        if (Equals(_prevLayer, -1))
        {
            return;
        }

        // The layer goes to the root and to every object holding a SkinnedMeshRenderer or
        // MeshRenderer, not to other children.
        _uModel.GameObject.layer = _prevLayer;

        var skinnedMeshRenderers = _uModel.GameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
        skinnedMeshRenderers.Each(e => e.gameObject.layer = _prevLayer);

        var meshRenderers = _uModel.GameObject.GetComponentsInChildren<MeshRenderer>();
        meshRenderers.Each(e => e.gameObject.layer = _prevLayer);
    }

    private void InitPoolEvent(Transform tr)
    {
        // The new object is reported as spawned at once; earlier pool subscriptions are then
        // dropped so only the current transform's events reach the receiver.
        _poolEventReceiver.OnSpawned(tr.gameObject);
        _poolEventDisposables.Clear();

        tr.OnSpawnedAsObservable().Subscribe(_poolEventReceiver.OnSpawned)
            .AddTo(_poolEventDisposables);

        tr.OnDespawnedAsObservable().Subscribe(_poolEventReceiver.OnDespawned)
            .AddTo(_poolEventDisposables);
    }

    public void Despawn(Transform tr)
    {
        // The receiver hears of the despawn before the transform goes back to the GameObject pool
        // group.
        _poolEventReceiver.OnDespawned(tr.gameObject);
        _resourceFromPool.Despawn(PoolManager.PoolGroup.GameObject, tr);
    }

    public void Destory()
    {
        _uModel.MoveableModel = null;
        _uModel.AnimatorModel = null;

        if (_uModel.GameObject != null)
        {
            Despawn(_uModel.GameObject.transform);
        }

        _poolEventDisposables.Dispose();
    }

    private class NullUnityModelSetter : IUnityModelController
    {
        public void Action(GameObject gameObject, IModelData modelData)
        {
        }

        public void Destory()
        {
        }

        public void Despawn(Transform tr)
        {
        }
    }
}
