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
}
