/*
 * Places its registered widgets left to right in rows, wrapping to a new row below once the next
 * widget would pass MaxWidth. RemoveAll also destroys their objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIStack : MonoBehaviour
{
    readonly List<UIWidget> _children = new List<UIWidget>();
    UIWidget _widget;

    // The widest line, as the chat prefabs set it.
    public int MaxWidth = 600;

    public UIWidget Widget { get { return _widget != null ? _widget : (_widget = GetComponent<UIWidget>()); } }

    public UIWidget.Pivot Pivot
    {
        get { return Widget.pivot; }
        set { Widget.pivot = value; }
    }

    public void AddChild(UIWidget child)
    {
        _children.Add(child);
    }

    public void RemoveChild(UIWidget child, bool reposition)
    {
        _children.Remove(child);
        if (reposition) Reposition();
    }

    public void RemoveAll()
    {
        foreach (var child in _children)
            if (child != null) Destroy(child.gameObject);
        _children.Clear();
    }

    public void Reposition()
    {
        float x = 0, y = 0, lineHeight = 0;
        foreach (var child in _children)
        {
            if (child == null) continue;
            // A widget wider than MaxWidth still goes alone at the start of a row, and a MaxWidth
            // of 0 or less never wraps. For example, at 600 with widths 250, 250 and 200, the
            // third starts a new row, lowered by the taller of the first two.
            if (MaxWidth > 0 && x > 0 && x + child.width > MaxWidth)
            {
                x = 0;
                y -= lineHeight;
                lineHeight = 0;
            }
            child.transform.localPosition = new Vector3(x, y, 0);
            x += child.width;
            lineHeight = Mathf.Max(lineHeight, child.height);
        }
    }
}
