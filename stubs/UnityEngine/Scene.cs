// Stand-in for the Unity engine's scene management: loading a scene asks the host (Engine.SceneLoadRequested).
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        public string name { get; internal set; }
        public int buildIndex { get; internal set; }
        public bool isLoaded => name is not null;
        public bool IsValid() => name is not null;
        public GameObject[] GetRootGameObjects() { return Engine.objects.Where(g => g.transform.parent is null && !g.asset && !g.dontDestroy).ToArray(); }
    }

    public static class SceneManager
    {
        static Scene active;
        static readonly List<(string name, LoadSceneMode mode, AsyncOperation op)> pending = new List<(string, LoadSceneMode, AsyncOperation)>();
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;
        public static int sceneCount => active.isLoaded ? 1 : 0;
        public static Scene GetActiveScene() => active;
        public static void LoadScene(string sceneName, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(sceneName, mode);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            pending.Add((sceneName, mode, op));
            return op;
        }
        internal static void RunPending()
        {
            foreach (var p in pending.ToArray())
            {
                if (!p.op.allowSceneActivation) continue;
                pending.Remove(p);
                if (p.mode == LoadSceneMode.Single)
                {
                    foreach (var g in Engine.objects.ToArray()) if (g.transform.parent is null && !g.asset && !g.dontDestroy) Engine.DestroyNow(g);
                    if (active.isLoaded) sceneUnloaded?.Invoke(active);
                    active = new Scene { name = p.name };
                }
                Engine.RaiseSceneLoad(p.name);
                p.op.Complete();
                sceneLoaded?.Invoke(new Scene { name = p.name }, p.mode);
            }
        }
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
}
