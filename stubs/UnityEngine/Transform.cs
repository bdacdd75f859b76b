// Stand-in for the Unity engine's Transform: parent/children, Find by path, local and world placement.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Keeps a parent/child tree with local position, rotation and scale, and gets world values by
    /// walking up through the parents. Find on a blank object, such as Resources gives, creates
    /// each missing child as a blank object rather than returning null as Unity does, so lookups on
    /// loaded prefabs reach a child.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition { get; set; }
        public Quaternion localRotation { get; set; } = Quaternion.identity;
        public Vector3 localScale { get; set; } = Vector3.one;
        internal Transform() { }
        internal override void Cloned() { _parent = null; children = new List<Transform>(); }

        public Transform parent { get => _parent; set => SetParent(value); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            var was = go.activeInHierarchy; Vector3 wp = position, ws = lossyScale; var wr = rotation;
            _parent?.children.Remove(this); _parent = p; p?.children.Add(this);
            if (worldPositionStays) { position = wp; rotation = wr; var ps = p is null ? Vector3.one : p.lossyScale; localScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
            if (was != go.activeInHierarchy) Engine.Refresh(go);
        }
        static float Div(float a, float b) => b == 0 ? a : a / b;
        public Transform root { get { var t = this; while (t._parent is not null) t = t._parent; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        internal string Path() => _parent is null ? name : _parent.Path() + "/" + name;

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/', System.StringSplitOptions.RemoveEmptyEntries))
            {
                var next = t.children.Find(c => c.name == part);
                if (next is null)
                {
                    if (!go.blank) return null;
                    var g = new GameObject(part) { blank = true, layer = go.layer };
                    next = g._transform; next.SetParent(t, false);
                }
                t = next;
            }
            return t;
        }

        public Vector3 position { get => _parent is null ? localPosition : _parent.TransformPoint(localPosition); set => localPosition = _parent is null ? value : _parent.InverseTransformPoint(value); }
        public Quaternion rotation { get => _parent is null ? localRotation : _parent.rotation * localRotation; set => localRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => _parent is null ? localScale : Vector3.Scale(_parent.lossyScale, localScale);
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 TransformPoint(Vector3 p) { var v = localRotation * Vector3.Scale(localScale, p) + localPosition; return _parent is null ? v : _parent.TransformPoint(v); }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var v = Quaternion.Inverse(localRotation) * ((_parent is null ? p : _parent.InverseTransformPoint(p)) - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
        public void SetAsFirstSibling() { if (_parent is null) return; _parent.children.Remove(this); _parent.children.Insert(0, this); }
    }
}
