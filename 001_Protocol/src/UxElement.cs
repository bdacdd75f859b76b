/*
 * Finds a component at a fixed path under a parent when Link is called, and keeps it until
 * disposed.
 */
using System;
using UnityEngine;

public class UxElement<T> : IDisposable where T : Component
{
    readonly string _path;

    public T Value { get; private set; }

    public UxElement(string path)
    {
        _path = path;
    }

    public T Link(Transform parent)
    {
        T value = null;
        parent.LinkComponent(_path, ref value);
        // Caches the component that LinkComponent produced and returns it.
        return Value = value;
    }

    public void Dispose()
    {
        Value = null;
    }
}
