using System;
using UniRx;
using UnityEngine;

public static class ActorExtensions
{
    // A Unity object counts only while it is not destroyed (IsNull sees that); anything else while it is not null.
    public static bool IsValid(this object target) => !target.IsNull();

    public static IObservable<T> NotNull<T, TValue>(this IObservable<T> source, Func<T, TValue> selector) => source.Where(e => e.IsValid() && selector(e).IsValid());

    public static T AddOrGetComponent<T>(this GameObject gameObject) where T : Component
    {
        var component = gameObject.GetComponent<T>();
        return component != null ? component : gameObject.AddComponent<T>();
    }

    public static bool TryGetComponent<T>(this Component component, ref T result) where T : Component
    {
        result = component.GetComponent<T>();
        return result != null;
    }

    public static void ChangeLayersRecursively(this Transform transform, int layer)
    {
        transform.gameObject.layer = layer;
        foreach (Transform child in transform) child.ChangeLayersRecursively(layer);
    }
}
