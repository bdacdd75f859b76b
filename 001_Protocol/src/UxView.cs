/*
 * Base view that owns a prefab frame. Making it visible loads the prefab from Resources under a
 * shared UIViews root, activates it and calls OnShow; hiding it calls OnHide, deactivates it and,
 * when the ViewInfo asks, destroys it on the next frame. Prefab info comes from the injected
 * dictionary keyed by the view's concrete type, or else defaults to the type's name. Subclasses
 * hook the frame and visibility callbacks and may run coroutines, which Dispose stops along with
 * the frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Mvc;
using UniRx;
using UnityEngine;
using Zenject;

public class UxView : IView, IDisposable
{
    /// <summary>
    /// Views whose UxId equals this put their frames under the project context, which outlives
    /// scenes; other views go under a scene-level root.
    /// </summary>
    const string GlobalUxId = "GLOBAL";

    DiContainer _container;
    ViewInfo _viewInfo;
    bool _visible;
    IDisposable _pendingUnload;
    /// <summary>
    /// Running coroutines are keyed by their enumerator, so StopCoroutine and termination can
    /// dispose them.
    /// </summary>
    readonly Dictionary<IEnumerator, IDisposable> _coroutines = new Dictionary<IEnumerator, IDisposable>();

    protected virtual string UxId { get { return null; } }
    protected Func<GameObject, GameObject> Instantiator { get; set; } = prefab => UnityEngine.Object.Instantiate(prefab);
    /// <summary>
    /// Subclasses may assign this to Instantiator so the container injects into the frame's
    /// components.
    /// </summary>
    protected Func<GameObject, GameObject> ZenjectInstantiator { get { return prefab => _container.InstantiatePrefab(prefab); } }
    public GameObject Frame { get; private set; }
    public Transform FrameTransform { get { return Frame == null ? null : Frame.transform; } }

    [Inject]
    void Construct(DiContainer container, [InjectOptional] Dictionary<Type, ViewInfo> viewPrefabPathDic)
    {
        _container = container;
        // Without a dictionary entry, the prefab path is the class name: a class named
        // InventoryView loads the Resources prefab at "InventoryView" and unloads it on hide.
        if (viewPrefabPathDic == null || !viewPrefabPathDic.TryGetValue(GetType(), out _viewInfo))
            _viewInfo = new ViewInfo(GetType().Name);
        // Runs after the container is stored, so subclasses can call Resolve inside
        // InitDependencies.
        InitDependencies();
    }

    protected virtual void InitDependencies() { }

    protected T Resolve<T>() { return _container.Resolve<T>(); }
    protected void Resolve<T>(ref T value) { value = _container.Resolve<T>(); }
    protected void Resolve<T>(out T value, bool unused = false) { value = _container.Resolve<T>(); }

    public bool Visible
    {
        get { return _visible; }
        set
        {
            // Setting the current value again does nothing, so no show or hide callback repeats.
            if (_visible == value) return;
            _visible = value;
            // Any change cancels a pending unload, so showing again before the next frame reuses
            // the old frame.
            _pendingUnload?.Dispose();
            if (value)
            {
                // A frame is created on the first show and again after an unload.
                if (Frame == null) LoadFrame();
                Frame.SetActive(true);
                OnShow();
            }
            else if (Frame != null)
            {
                OnHide();
                Frame.SetActive(false);
                // Destruction waits one frame, and a show before then cancels it above.
                if (_viewInfo.UnloadOnHide) _pendingUnload = Observable.NextFrame().Subscribe(_ => UnloadFrame());
            }
        }
    }

    void LoadFrame()
    {
        Frame = Instantiator(Resources.Load<GameObject>(_viewInfo.PrefabPath));
        Frame.name = GetType().Name;
        // Passing false keeps the prefab's local layout under the root instead of its world
        // placement.
        FrameTransform.SetParent(GetRoot(), false);
        // Frame is already set, so frame-loaded listeners can use it.
        NotifyFrame(true);
        OnFrameLoaded();
    }

    void UnloadFrame()
    {
        // Callbacks run while the frame still exists; Unity's Destroy takes effect only at the end
        // of the frame.
        OnFrameUnloaded();
        NotifyFrame(false);
        UnityEngine.Object.Destroy(Frame);
        Frame = null;
    }

    Transform GetRoot()
    {
        // Global views look for a UIViews child of the project context and others for a top-level
        // UIViews object, creating the root when it is absent.
        if (UxId == GlobalUxId)
        {
            var project = ProjectContext.Instance.transform;
            return project.Find("UIViews") ?? NewRoot(project);
        }
        var root = GameObject.Find("/UIViews");
        return root != null ? root.transform : NewRoot(null);
    }

    static Transform NewRoot(Transform parent)
    {
        var root = new GameObject("UIViews").transform;
        root.SetParent(parent, false);
        return root;
    }

    protected UIAnchor GetAnchor(UIAnchor.Side side)
    {
        // Returns the first anchor on the given side under the root, making one named
        // Anchor_<side> when none exists.
        var root = GetRoot();
        foreach (var anchor in root.GetComponentsInChildren<UIAnchor>())
            if (anchor.side == side) return anchor;
        var go = new GameObject("Anchor_" + side);
        go.transform.SetParent(root, false);
        var created = go.AddComponent<UIAnchor>();
        created.side = side;
        return created;
    }

    protected void StartCoroutine(IEnumerator routine)
    {
        // The completion callback removes the routine's entry once it finishes.
        _coroutines[routine] = Observable.FromCoroutine(_ => routine).Subscribe(_ => { }, () => _coroutines.Remove(routine));
    }

    protected void StopCoroutine(IEnumerator routine)
    {
        IDisposable running;
        // Null routines and routines no longer in the table are ignored.
        if (routine != null && _coroutines.TryGetValue(routine, out running))
        {
            _coroutines.Remove(routine);
            running.Dispose();
        }
    }

    internal virtual void NotifyFrame(bool loaded) { }
    protected virtual void OnFrameLoaded() { }
    protected virtual void OnFrameUnloaded() { }
    protected virtual void OnShow() { }
    protected virtual void OnHide() { }

    protected virtual void OnTerminate()
    {
        // Stops every running coroutine, then empties the table.
        foreach (var running in new List<IDisposable>(_coroutines.Values)) running.Dispose();
        _coroutines.Clear();
    }

    public void Dispose()
    {
        // Cancels a pending unload, destroys any frame at once, and clears visibility without
        // calling OnHide before OnTerminate runs.
        _pendingUnload?.Dispose();
        if (Frame != null) UnloadFrame();
        _visible = false;
        OnTerminate();
    }
}
