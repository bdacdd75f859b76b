/*
 * Base class for resource services. Resources loading lives here, while asset loading, existence
 * checks and Init are left to subclasses. The combined helpers take the asset route when
 * IsExistAsset reports the asset and fall back to Resources otherwise.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public abstract class ResourceService : Bundle.IService
{
    /// <summary>
    /// Zenject fills this field after construction, so Timing is not yet set while a subclass
    /// constructor runs.
    /// </summary>
    [Zenject.Inject] private ITiming _timing;

    protected ITiming Timing => _timing;

    public T LoadResource<T>(string path) where T : Object
    {
        if (string.IsNullOrEmpty(path))
        {
            return null;
        }

        return Resources.Load<T>(path);
    }

    public bool TryLoadResource<T>(string path, out T res) where T : Object
    {
        res = LoadResource<T>(path);
        return null != res;
    }

    public bool TryLoadAsset<T>(string path, out T res) where T : Object
    {
        res = LoadAsset<T>(path);
        return null != res;
    }

    public bool TryLoadAssetOrResource<T>(string path, out T res) where T : Object
    {
        if (true == IsExistAsset(path))
        {
            return TryLoadAsset(path, out res);
        }

        return TryLoadResource<T>(path, out res);
    }

    public virtual float InitProgress => 1.0f;
    public abstract T LoadAsset<T>(string path) where T:Object;
    protected abstract bool IsExistAsset(string path);
    public abstract void LoadAssetAsync<T>(string path, Action<T, float> action) where T : Object;
    public abstract void Init();

    /// <summary>
    /// Example outcomes: an existing asset loads asynchronously, a Resources hit reports progress
    /// 1.0, and otherwise the action gets null with -1. A found resource with a null action falls
    /// through to the last line, which then does nothing.
    /// </summary>
    public void LoadAssetAsyncOrResource<T>(string path, Action<T, float> action) where T : Object
    {
        if (IsExistAsset(path))
        {
            LoadAssetAsync<T>(path, action);
            return;
        }

        if (TryLoadResource<T>(path, out T res) && null != action)
        {
            action(res, 1.0f);
            return;
        }

        action?.Invoke(null, -1f);
    }

    public abstract void LoadSceneAsync(string path, bool isAdditive, Action<float> action);
}
