/*
 * Subclasses give the prefab path, the parent and an optional child path under it, plus the hooks
 * that run after the frame loads and before it is destroyed. The constructor puts three
 * subscriptions into one CompositeDisposable: a model GameObject change loads the frame,
 * termination tears it down, and each LateUpdate moves it. The parameterless constructor
 * subscribes nothing and leaves PrefabService and UnityModel null.
 */
using System;
using UniRx;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

// A UI frame that belongs to one actor: loaded from its prefab under a UI root when the actor's model arrives, kept
// at the model's position each frame, and removed when the actor ends.
public abstract class ActorComponent : IActorController
{
    private readonly DiContainer _container;
    private readonly CompositeDisposable _disposables = new CompositeDisposable();

    protected ActorComponent() { }

    protected ActorComponent(DiContainer container, ITiming timing, ICamera camera, Bundle.IService service, IUnityModel uModel, ActorModel actorModel)
    {
        _container = container;
        PrefabService = service;
        UnityModel = uModel;
        uModel.DidChangeGameObject().Subscribe(_ => LoadFrame()).AddTo(_disposables);
        actorModel.WhenTerminate().Subscribe(_ => Terminate()).AddTo(_disposables);
        Observable.EveryLateUpdate().Subscribe(_ => Sync()).AddTo(_disposables);
    }

    /// <summary>
    /// Plain Unity instantiation by default; a subclass can switch to ZenjectInstantiator so that
    /// the copy gets its dependencies injected.
    /// </summary>
    protected Func<GameObject, GameObject> Instantiator { get; set; } = prefab => Object.Instantiate(prefab);
    protected Func<GameObject, GameObject> ZenjectInstantiator => prefab => _container.InstantiatePrefab(prefab);
    protected Bundle.IService PrefabService { get; }
    protected IUnityModel UnityModel { get; }
    public Transform FrameTransform { get; private set; }
    /// <summary>
    /// Added to the model's world position on every Sync; it is zero by default.
    /// </summary>
    protected Vector3 SyncOffset { get; set; }

    protected bool Visible
    {
        get => FrameTransform != null && FrameTransform.gameObject.activeSelf;
        set { if (FrameTransform != null) FrameTransform.gameObject.SetActive(value); }
    }

    protected abstract string HierarchyPath { get; }
    protected abstract Transform Parent { get; }
    protected abstract string PrefabPath { get; }
    protected abstract void OnFrameLoaded();
    protected abstract void OnFrameUnloaded();

    private void LoadFrame()
    {
        // A later GameObject change keeps the existing frame, so a frame loads at most once until
        // Terminate runs.
        if (FrameTransform != null) return;
        var frame = CreatePrefab(PrefabPath);
        if (frame == null) return;
        // An empty HierarchyPath puts the frame directly under Parent.
        var parent = string.IsNullOrEmpty(HierarchyPath) ? Parent : Parent.Find(HierarchyPath);
        FrameTransform = frame.transform;
        // Passing false keeps the prefab's local transform values instead of preserving its world
        // position.
        FrameTransform.SetParent(parent, false);
        OnFrameLoaded();
        // Sync runs at once, so the frame is placed before the next LateUpdate.
        Sync();
    }

    protected GameObject CreatePrefab(string path)
    {
        var prefab = PrefabService.LoadResource<GameObject>(path);
        return prefab == null ? null : Instantiator(prefab);
    }

    private void Sync()
    {
        if (FrameTransform != null && UnityModel.GameObject != null)
            FrameTransform.position = UnityModel.GameObject.transform.position + SyncOffset;
    }

    protected virtual void Terminate()
    {
        // The subscriptions end first, so no later LateUpdate or model change reaches the frame
        // while it is torn down.
        _disposables.Dispose();
        if (FrameTransform == null) return;
        OnFrameUnloaded();
        Object.Destroy(FrameTransform.gameObject);
        // Cleared so that Visible and Sync see no frame once it is destroyed.
        FrameTransform = null;
    }
}
