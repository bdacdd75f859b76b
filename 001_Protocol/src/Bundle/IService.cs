/*
 * Declares loading of Unity objects by path: direct loads that return the object or a success
 * flag, and asynchronous loads that report through a callback taking the object and a float.
 */
using System;
using Object = UnityEngine.Object;

namespace Bundle
{
    public interface IService
    {
        T LoadResource<T>(string path) where T : Object;
        bool TryLoadAsset<T>(string path, out T res) where T : Object;
        bool TryLoadAssetOrResource<T>(string path, out T res) where T : Object;
        void LoadAssetAsync<T>(string path, Action<T, float> action) where T : Object;
        void LoadAssetAsyncOrResource<T>(string path, Action<T, float> action) where T : Object;
    }
}
