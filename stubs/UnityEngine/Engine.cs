// Stand-in for the Unity engine's player loop: the host calls RunFrame once a frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static event Action<string> SceneLoadRequested;
        public static event Action Updated, LateUpdated;

        public static void RunFrame(float deltaTime = 1f / 30f)
        {
            // Time moves by the host's step each frame, unlike Unity, which measures real time
            // between frames.
            Time.unscaledDeltaTime = deltaTime; Time.deltaTime = deltaTime * Time.timeScale;
            Time.unscaledTime += deltaTime; Time.time += Time.deltaTime; Time.realtimeSinceStartup += deltaTime; Time.frameCount++;
            SceneManagement.SceneManager.RunPending();
            // Physics steps once a frame and no FixedUpdate is ever called, unlike Unity, which
            // steps physics and calls FixedUpdate on a fixed timestep.
            Physics.Step();
            var list = behaviours.ToArray();
            foreach (var b in list) if (b.isActiveAndEnabled && !b.started) { b.started = true; if (Call(b, "Start", null) is System.Collections.IEnumerator e) b.StartCoroutine(e); }
            foreach (var b in list) if (b.isActiveAndEnabled && b.started) Call(b, "Update", null);
            Updated?.Invoke();
            foreach (var b in list) if (b.go is not null && b.go.activeInHierarchy) { b.RunInvokes(); b.RunRoutines(); }
            foreach (var b in list) if (b.isActiveAndEnabled && b.started) Call(b, "LateUpdate", null);
            LateUpdated?.Invoke();
            // Only these messages are sent and nothing is drawn; Unity would render each camera
            // between them.
            foreach (var c in Camera.allCameras.OrderBy(c => c.depth))
                foreach (var m in new[] { "OnPreRender", "OnPostRender" })
                    foreach (var b in c.go.components.OfType<MonoBehaviour>().ToArray()) if (b.isActiveAndEnabled) Call(b, m, null);
            foreach (var d in destroyQueue.ToArray()) if (d.at <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.obj); }
        }

        internal static void RaiseSceneLoad(string name) => SceneLoadRequested?.Invoke(name);

        static MethodInfo Find(Type type, string name, Type arg)
        {
            var key = (type, name + "/" + arg);
            if (methods.TryGetValue(key, out var m)) return m;
            for (var t = type; m is null && t is not null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name && !x.IsGenericMethodDefinition &&
                    (arg is null ? x.GetParameters().Length == 0 : x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsAssignableFrom(arg)));
            return methods[key] = m;
        }

        internal static object Call(MonoBehaviour b, string name, object arg)
        {
            var m = (arg is null ? null : Find(b.GetType(), name, arg.GetType())) ?? Find(b.GetType(), name, null);
            if (m is null) return null;
            try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); return null; }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) Refresh(mb);
            foreach (var t in go._transform.children.ToArray()) Refresh(t.go);
        }
        internal static void Refresh(MonoBehaviour b)
        {
            if (b.destroyed || b.go is null) return;
            var active = b.go.activeInHierarchy;
            if (active && !b.awoken) { b.awoken = true; Call(b, "Awake", null); }
            var on = active && b.enabled && !b.destroyed;
            if (on != b.enabledCalled) { b.enabledCalled = on; Call(b, on ? "OnEnable" : "OnDisable", null); }
            if (!active) b.StopAllCoroutines();
        }
        internal static void Activate(Object o) { var g = o is Component c ? c.go : o as GameObject; if (g is not null) Refresh(g); }

        internal static void DestroyNow(Object o)
        {
            if (!Object.Alive(o)) return;
            if (o is Transform t) o = t.go;
            if (o is GameObject g)
            {
                foreach (var c in g._transform.children.ToArray()) DestroyNow(c.go);
                foreach (var c in g.components.ToArray()) if (!(c is Transform)) DestroyNow(c);
                g.destroyed = g._transform.destroyed = true;
                g._transform._parent?.children.Remove(g._transform); g._transform._parent = null;
                objects.Remove(g);
                return;
            }
            if (o is MonoBehaviour b)
            {
                if (b.enabledCalled) { b.enabledCalled = false; Call(b, "OnDisable", null); }
                if (b.awoken) Call(b, "OnDestroy", null);
                b.StopAllCoroutines(); b.invokes.Clear(); behaviours.Remove(b);
            }
            if (o is Component k) k.go?.components.Remove(k);
            o.destroyed = true;
        }

        internal static T Clone<T>(T original, Transform parent, bool worldPositionStays = false, bool activate = true) where T : Object
        {
            if (original is null) throw new ArgumentException("The Object you want to instantiate is null.");
            var map = new Dictionary<Object, Object>();
            Object result;
            if (original is GameObject g) result = CloneTree(g, map);
            else if (original is Component c) { CloneTree(c.go, map); result = map[c]; }
            else { var o = (Object)Fresh(original); result = o; }
            var rg = result as GameObject ?? (result as Component)?.go;
            if (rg is not null)
            {
                rg._name = (original is Component oc ? oc.go._name : original._name) + "(Clone)";
                foreach (var k in map.Values.OfType<Component>()) Repoint(k, map);
                if (parent is not null) rg._transform.SetParent(parent, worldPositionStays);
                if (activate) Refresh(rg);
            }
            else result._name = original._name + "(Clone)";
            return (T)result;
        }
        static object Fresh(Object o) { var c = (Object)MemberwiseCloneOf(o); c.id = Object.NextId(); c.destroyed = c.dontDestroy = false; return c; }
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
        static object MemberwiseCloneOf(object o) => memberwise.Invoke(o, null);

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var g = new GameObject(true) { _name = src._name, active = src.active, blank = src.blank, layer = src.layer, tag = src.tag };
            map[src] = g;
            foreach (var c in src.components)
            {
                var k = c is MonoBehaviour ? CloneBehaviour(c) : (Component)MemberwiseCloneOf(c);
                k.id = Object.NextId(); k.destroyed = false; k.Cloned();
                map[c] = k;
                k.go = g; g.components.Add(k);
                if (k is Transform tt) g._transform = tt;
                if (k is MonoBehaviour m2) behaviours.Add(m2);
            }
            objects.Add(g);
            foreach (var ch in src._transform.children)
            {
                var cg = CloneTree(ch.go, map);
                cg._transform._parent = g._transform; g._transform.children.Add(cg._transform);
            }
            return g;
        }
        // As the engine does: the copy is built fresh and takes the original's plain values, references to
        // engine objects and copies of its lists; other state (disposables, events) starts anew.
        static Component CloneBehaviour(Component c)
        {
            // Unlike Unity, which copies only serialized fields, every field is copied here,
            // private and non-serialized ones too; List<T> fields get a new list holding the same
            // items.
            var k = (Component)Activator.CreateInstance(c.GetType(), true);
            for (var t = c.GetType(); t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    var v = f.GetValue(c);
                    if (v is System.Collections.IList && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                        f.SetValue(k, Activator.CreateInstance(v.GetType(), v));
                    else if (v == null || f.FieldType.IsValueType || v is string || v is Object || v is Array)
                        f.SetValue(k, v);
                    else if (Serialized(f, v, c)) f.SetValue(k, MemberwiseCloneOf(v));
                }
            return k;
        }

        // As a prefab saved in the editor would have them: each serialized field of a game component on a blank prefab that is
        // left empty gets a blank object named after the field (a child for a game object or a component), an array none of its
        // items, and a serializable class an instance wired alike. A type already being wired further up is left empty, so cycles end.
        [ThreadStatic] static HashSet<Type> wiring;
        static bool Serialized(FieldInfo f) => !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
        internal static void Wire(object o, GameObject owner)
        {
            var type = o.GetType();
            if (type.Assembly == typeof(Engine).Assembly || !(wiring ??= new HashSet<Type>()).Add(type)) return;
            try
            {
                for (var t = type; t is not null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    {
                        var ft = f.FieldType;
                        if (!Serialized(f) || ft.IsAbstract || wiring.Contains(ft)
                            || f.GetValue(o) is not null || f.GetCustomAttributes(true).Any(a => a.GetType().Namespace == "Zenject")) continue;
                        object v = null;
                        if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
                        {
                            var child = owner._transform.Find(f.Name).go;
                            v = ft == typeof(GameObject) ? child : child.GetComponent(ft);
                        }
                        else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                        else if (typeof(Object).IsAssignableFrom(ft)) { var a = (Object)Activator.CreateInstance(ft, true); a._name = f.Name; v = a; }
                        else if (ft.IsClass && ft.IsDefined(typeof(SerializableAttribute), false) && ft.Assembly == type.Assembly && ft.GetConstructor(Type.EmptyTypes) is not null) { v = Activator.CreateInstance(ft); Wire(v, owner); }
                        if (v is not null) f.SetValue(o, v);
                    }
            }
            finally { wiring.Remove(type); }
        }

        // A serializable class of the game held by a component is copied with it, as the engine's serialization does.
        static bool Serialized(FieldInfo f, object v, object owner) => Serialized(f) && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && v.GetType().Assembly == owner.GetType().Assembly && v.GetType().Assembly != typeof(Engine).Assembly;

        static void Repoint(object k, Dictionary<Object, Object> map)
        {
            for (var t = k.GetType(); t is not null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(k) is Object v && map.TryGetValue(v, out var n)) f.SetValue(k, n);
                    else if (k is Component && !f.FieldType.IsValueType && f.GetValue(k) is { } s && Serialized(f, s, k)) Repoint(s, map);
        }
    }
}
