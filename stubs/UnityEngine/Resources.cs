// Stand-in for the Unity engine's Resources and Application: no asset files, a path gives a blank prefab; the host sets dataPath.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    /// <summary>
    /// Loads with no asset files: a path yields a cached blank prefab or an object of the type
    /// asked for, where Unity returns null for a missing asset.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
        public static Object Load(string path, Type systemTypeInstance)
        {
            var t = systemTypeInstance;
            if (t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
            {
                if (!cache.TryGetValue((path, typeof(GameObject)), out var o))
                {
                    var g = new GameObject(System.IO.Path.GetFileName(path)) { blank = true, asset = true };
                    Engine.objects.Remove(g);
                    cache[(path, typeof(GameObject))] = o = g;
                }
                return t == typeof(Object) || t == typeof(GameObject) ? o : ((GameObject)o).GetComponent(t);
            }
            if (t.IsAbstract) return null;
            if (!cache.TryGetValue((path, t), out var a)) cache[(path, t)] = a = (Object)Activator.CreateInstance(t, true);
            a._name = System.IO.Path.GetFileName(path);
            return a;
        }
    }

    public static class Application
    {
        public static string dataPath { get; set; } = Path.Combine(AppContext.BaseDirectory, "Data");
    }
}
