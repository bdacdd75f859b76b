// Stand-in for the Unity engine's Object, GameObject and Component: a real hierarchy with Unity's null semantics.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        static int nextId;
        internal int id = NextId();
        internal static int NextId() => ++nextId;
        internal bool destroyed, dontDestroy;
        internal string _name = "";
        public string name { get => this is Component c && c.go is not null ? c.go._name : _name; set { if (this is Component c && c.go is not null) c.go._name = value; else _name = value; } }
        public int GetInstanceID() => id;
        internal static bool Alive(Object o) => o is not null && !o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || !Alive(a) && !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : o is null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Instantiate(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => Engine.Clone(original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            var c = Engine.Clone(original, parent, false, false);
            var t = c is GameObject g ? g.transform : (c as Component)?.transform;
            if (t is not null) { t.position = position; t.rotation = rotation; }
            Engine.Activate(c);
            return c;
        }
        public static Object Instantiate(Object original) => Instantiate<Object>(original);
        public static Object Instantiate(Object original, Transform parent) => Instantiate<Object>(original, parent);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Instantiate<Object>(original, position, rotation);
        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t) { if (Alive(obj)) Engine.destroyQueue.Add((obj, Time.time + t)); }
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        /// <summary>
        /// The flag is ignored here, so assets are destroyed either way. Unity refuses to destroy
        /// an asset unless allowDestroyingAssets is true.
        /// </summary>
        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets) => Engine.DestroyNow(obj);
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        public static void DontDestroyOnLoad(Object target) { var g = target is Component c ? c.go : target as GameObject; if (g is not null) g.transform.root.gameObject.dontDestroy = true; }
    }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal Transform _transform;
        internal bool active = true, blank, asset;
        /// <summary>
        /// Any int is kept here. Unity only accepts layers 0 to 31 and logs an error otherwise.
        /// </summary>
        public int layer { get; set; }
        /// <summary>
        /// Any string is accepted here. In Unity, setting a tag that the project has not defined
        /// raises an error.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public GameObject() : this("New Game Object") { }
        public GameObject(string name) { _name = name; Attach(new Transform()); Engine.objects.Add(this); }
        public GameObject(string name, params Type[] components) : this(name) { foreach (var t in components) AddComponent(t); }
        internal GameObject(bool bare) { }
        public Transform transform => _transform;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && active && (_transform._parent is null ? !asset : _transform._parent.go.activeInHierarchy);
        public void SetActive(bool value)
        {
            if (active == value) return;
            var was = activeInHierarchy; active = value;
            if (was != activeInHierarchy) Engine.Refresh(this);
        }

        internal Component Attach(Component c, bool wire = false)
        {
            c.go = this; components.Add(c);
            if (c is Transform t) _transform = t;
            // Refresh runs as soon as the behaviour is attached. In a blank object, Wire runs
            // first, so the fields the prefab would set are already filled when Refresh is
            // reached.
            if (c is MonoBehaviour mb) { if (wire) Engine.Wire(mb, this); Engine.behaviours.Add(mb); Engine.Refresh(mb); }
            return c;
        }
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        /// <summary>
        /// Adding a Transform here attaches a second one and makes it the object's transform. Unity
        /// refuses a second Transform and returns null.
        /// </summary>
        public Component AddComponent(Type type) => Attach((Component)Activator.CreateInstance(type, true));
        // A component that a blank prefab holds comes with the fields its prefab would wire.
        Component AddBlank(Type type) => Attach((Component)Activator.CreateInstance(type, true), true);
        bool CanAdd(Type t) => blank && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsInterface && t != typeof(Transform) && !t.ContainsGenericParameters;

        public Component GetComponent(Type type) => (Component)components.FirstOrDefault(type.IsInstanceOfType) ?? (CanAdd(type) ? AddBlank(type) : null);
        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        // A blank object answers as GetComponent does: with the component its prefab would hold.
        public bool TryGetComponent<T>(out T component) { component = blank ? GetComponent<T>() : components.OfType<T>().FirstOrDefault(); return component != null; }
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy) yield break;
            yield return this;
            foreach (var c in _transform.children.ToArray()) foreach (var g in c.go.Tree(includeInactive)) yield return g;
        }
        public Component GetComponentInChildren(Type type, bool includeInactive = false) =>
            (Component)Tree(includeInactive).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType) ?? (CanAdd(type) ? AddBlank(type) : null);
        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        { foreach (var c in components.OfType<MonoBehaviour>().ToArray()) Engine.Call(c, methodName, value); }
        public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        { foreach (var g in Tree(false).ToArray()) g.SendMessage(methodName, parameter, options); }
        public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);

        public static GameObject Find(string name)
        {
            if (name.StartsWith("/")) return Engine.objects.FirstOrDefault(g => g.activeInHierarchy && g._transform.Path() == name.Substring(1));
            foreach (var g in Engine.objects) if (g.activeInHierarchy && g._transform._parent is null && g.name == name) return g;
            foreach (var g in Engine.objects) if (g.activeInHierarchy && (name.Contains('/') ? g._transform.Path().EndsWith(name) : g.name == name)) return g;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal virtual void Cloned() { }
        public GameObject gameObject => go;
        public Transform transform => go?._transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public Component GetComponent(Type type) => go.GetComponent(type);
        public T GetComponent<T>() => go.GetComponent<T>();
        public bool TryGetComponent<T>(out T component) => go.TryGetComponent(out component);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
        public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.SendMessage(methodName, value, options);
        public void SendMessage(string methodName, SendMessageOptions options) => go.SendMessage(methodName, null, options);
        public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => go.BroadcastMessage(methodName, parameter, options);
        public void BroadcastMessage(string methodName, SendMessageOptions options) => go.BroadcastMessage(methodName, null, options);
    }

    public class Behaviour : Component
    {
        bool _enabled = true;
        public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; if (this is MonoBehaviour mb && go is not null) Engine.Refresh(mb); } }
        public bool isActiveAndEnabled => _enabled && go is not null && go.activeInHierarchy;
    }
}
