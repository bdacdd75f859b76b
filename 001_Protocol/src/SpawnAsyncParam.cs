/*
 * Bundles what a pool needs to spawn an object by path rather than by prefab. The two factories
 * fix the pool group, and only a particle can be given a lifetime; a game object always gets 0.
 */
using System;
using PathologicalGames;
using UnityEngine;

// A spawn request whose prefab may still have to load: OnFinish gets the instance once it is spawned.
public class SpawnAsyncParam : ISpawnParam
{
    public PoolManager.PoolGroup Type { get; }
    public string Path { get; }
    /// <summary>
    /// Always null here; the object is named only by Path.
    /// </summary>
    public Transform Prefab => null;
    public Transform Parent { get; }
    public InstanceHandler.InstantiateDelegate InstantDelegate { get; }
    public float LifeTime { get; }
    public Action<Transform> OnFinish { get; }

    private SpawnAsyncParam(PoolManager.PoolGroup type, string path, Action<Transform> onFinish, float lifeTime, Transform parent, InstanceHandler.InstantiateDelegate instantDelegate)
    {
        // A null callback is replaced with one that does nothing, so OnFinish can always be
        // invoked without a null check.
        Type = type; Path = path; OnFinish = onFinish ?? (_ => { }); LifeTime = lifeTime; Parent = parent; InstantDelegate = instantDelegate;
    }

    public static SpawnAsyncParam GameObject(string path, Action<Transform> onFinish, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null) =>
        new SpawnAsyncParam(PoolManager.PoolGroup.GameObject, path, onFinish, 0, parent, instantDelegate);

    public static SpawnAsyncParam Particle(string path, Action<Transform> onFinish, float lifeTime = 0, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null) =>
        new SpawnAsyncParam(PoolManager.PoolGroup.Particle, path, onFinish, lifeTime, parent, instantDelegate);
}
