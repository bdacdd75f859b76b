// Stand-in for the Unity engine's scene management: loading a scene asks the host (Engine.SceneLoadRequested).
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene { public string name { get; internal set; } }

    public static class SceneManager
    {
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }
        // Run by the frame loop: a single load first destroys the scene's roots that are not kept with DontDestroyOnLoad.
        internal static void RunPending()
        {
            foreach (var p in pending.ToArray())
            {
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                    foreach (var g in Engine.objects.ToArray()) if (g.transform.parent is null && !g.dontDestroy) Engine.DestroyNow(g);
                Engine.RaiseSceneLoad(p.name);
                p.op.Complete();
                sceneLoaded?.Invoke(new Scene { name = p.name }, p.mode);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
