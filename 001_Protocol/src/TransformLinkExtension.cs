using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public static class TransformLinkExtension
{
    public static bool LinkComponent<T>(this Transform parent, string path, ref T component, bool logError = true) where T : Component
    {
        var child = parent == null ? null : parent.Find(path);
        component = child == null ? null : child.GetComponent<T>();
        if (component == null && logError) Debug.LogError($"LinkComponent: no {typeof(T).Name} at '{path}'");
        return component != null;
    }

    public static bool LinkGameobject(this Transform parent, string path, ref GameObject go, bool logError = true)
    {
        var child = parent == null ? null : parent.Find(path);
        go = child == null ? null : child.gameObject;
        if (go == null && logError) Debug.LogError($"LinkGameobject: no object at '{path}'");
        return go != null;
    }

    // The button at the path runs the action on each click, while the parent lives.
    public static void LinkClick(this Transform parent, string path, Action onClick)
    {
        UIButton button = null;
        parent.LinkComponent(path, ref button);
        button.OnClickAsObservable().Subscribe(_ => onClick()).AddTo(parent.gameObject);
    }

    // The label at the path shows the text.
    public static void SetLabel(this Transform parent, string path, string text)
    {
        UILabel label = null;
        parent.LinkComponent(path, ref label);
        label.text = text;
    }

    // A label per row, named after its key; the parent's other children are hidden.
    public static void ShowRows(this Transform parent, IEnumerable<KeyValuePair<string, string>> rows)
    {
        foreach (Transform child in parent)
            child.gameObject.SetActive(false);
        foreach (var row in rows)
        {
            parent.SetLabel(row.Key, row.Value);
            parent.Find(row.Key).gameObject.SetActive(true);
        }
    }
}
