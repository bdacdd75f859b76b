// Stand-in for NGUI's layout helpers (UIRoot, UIGrid, UITable, UIScrollView, UIWrapContent, NGUITools, NGUIMath): children are placed by plain rules.
using System.Collections.Generic;
using UnityEngine;

// The roots of the UI, which NGUI's messages to the whole UI (a language change) are broadcast to.
public class UIRoot : MonoBehaviour
{
    public static List<UIRoot> list = new List<UIRoot>();
    void OnEnable() => list.Add(this);
    void OnDisable() => list.Remove(this);
    public static void Broadcast(string funcName) { foreach (var root in list.ToArray()) root.BroadcastMessage(funcName, SendMessageOptions.DontRequireReceiver); }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f, cellHeight = 200f;
    public int maxPerLine;
    public bool repositionNow;

    public List<Transform> GetChildList()
    {
        var list = new List<Transform>();
        foreach (Transform t in transform) list.Add(t);
        return list;
    }

    public Transform GetChild(int index)
    {
        var list = GetChildList();
        return index >= 0 && index < list.Count ? list[index] : null;
    }

    public void Reposition()
    {
        int i = 0;
        foreach (var t in GetChildList())
        {
            if (!t.gameObject.activeSelf) continue;
            int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
            t.localPosition = new Vector3(x * cellWidth, -y * cellHeight, t.localPosition.z);
            i++;
        }
    }

    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
}

public class UITable : MonoBehaviour
{
    public Vector2 padding;
    public bool repositionNow;

    public void Reposition()
    {
        float y = 0f;
        foreach (Transform t in transform)
        {
            if (!t.gameObject.activeSelf) continue;
            var b = NGUIMath.CalculateRelativeWidgetBounds(t);
            t.localPosition = new Vector3(padding.x - b.min.x, y - padding.y - b.max.y, t.localPosition.z);
            y -= b.size.y + padding.y * 2f;
        }
    }

    void Update() { if (repositionNow) { repositionNow = false; Reposition(); } }
}

public class UIScrollView : MonoBehaviour
{
    Vector2 mDragAmount;
    public UIPanel panel => GetComponent<UIPanel>();
    public void ResetPosition() => SetDragAmount(0f, 0f, false);
    /// <summary>
    /// Only the clamped amount is stored here, no content moves and updateScrollbars is ignored,
    /// whereas NGUI's scroll view moves the panel to that point.
    /// </summary>
    public void SetDragAmount(float x, float y, bool updateScrollbars) => mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
}

public class UIWrapContent : MonoBehaviour
{
    public delegate void OnInitializeItem(GameObject go, int wrapIndex, int realIndex);
    public OnInitializeItem onInitializeItem;
    public int itemSize = 100, minIndex, maxIndex;

    /// <summary>
    /// Children go in one fixed column from the top, ignoring scroll position and
    /// minIndex/maxIndex, with realIndex -i for the i-th child; NGUI's version places items by the
    /// scroll view's position.
    /// </summary>
    public void SortBasedOnScrollMovement()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            var t = transform.GetChild(i);
            t.localPosition = new Vector3(0f, -i * itemSize, 0f);
            onInitializeItem?.Invoke(t.gameObject, i, -i);
        }
    }
}

public static class NGUITools
{
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        var go = Object.Instantiate(prefab, parent.transform, false);
        go.layer = parent.layer;
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        return go;
    }

    public static void DestroyChildren(Transform t)
    {
        foreach (Transform child in t)
        {
            child.SetParent(null);
            Object.Destroy(child.gameObject);
        }
    }

    public static BoxCollider2D AddWidgetCollider(GameObject go)
    {
        if (!go.TryGetComponent(out BoxCollider2D box)) box = go.AddComponent<BoxCollider2D>();
        if (go.TryGetComponent(out UIWidget w)) { w.autoResizeBoxCollider = true; w.ResizeCollider(); }
        return box;
    }
}

public static class NGUIMath
{
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo)
    {
        bool any = false;
        var b = new Bounds(Vector3.zero, Vector3.zero);
        foreach (var w in relativeTo.GetComponentsInChildren<UIWidget>())
        {
            var po = w.pivotOffset;
            var p = relativeTo.InverseTransformPoint(w.transform.position);
            var min = new Vector3(p.x - po.x * w.width, p.y - po.y * w.height, p.z);
            var max = new Vector3(min.x + w.width, min.y + w.height, p.z);
            if (!any) { b = new Bounds(min, Vector3.zero); any = true; }
            else b.Encapsulate(min);
            b.Encapsulate(max);
        }
        return b;
    }
}
