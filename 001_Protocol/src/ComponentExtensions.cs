using UnityEngine;

public static class ComponentExtensions
{
    public static bool TryGetComponent<T>(this Component component, ref T result) where T : Component
    {
        result = component.GetComponent<T>();
        return result != null;
    }
}
