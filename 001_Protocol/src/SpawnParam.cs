/*
 * Holds one immutable spawn request, built only through static factories, two per PoolGroup. Each
 * pair takes either an asset path, leaving Prefab null, or a prefab Transform, setting Path to
 * string.Empty, and an empty Path is how ResourceFromPool.TrySpawn tells the two apart. Only the
 * Particle and ParticleCullDespawned factories take a lifetime; the others fix it at 0.
 */
using System;
using PathologicalGames;
using UnityEngine;

public class SpawnParam : ISpawnParam
{
    /// <summary>
    /// Read-only views over readonly fields, so a request cannot change after creation and can be
    /// reused across spawns.
    /// </summary>
    public PoolManager.PoolGroup Type => _type;
    public string Path => _path;
    public Transform Prefab => _prefab;
    public float LifeTime => _lifeTime;
    public Transform Parent => _parent;
    public InstanceHandler.InstantiateDelegate InstantDelegate => _instantDelegate;

    private readonly PoolManager.PoolGroup _type;
    private readonly string _path;
    private readonly Transform _prefab;
    private readonly float _lifeTime;
    private readonly Transform _parent;
    private readonly InstanceHandler.InstantiateDelegate _instantDelegate;
    
    /// <summary>
    /// The defaults describe a request with no lifetime, no parent and no custom instantiate
    /// delegate.
    /// </summary>
    private SpawnParam(PoolManager.PoolGroup type, string path, Transform prefab, float lifeTime = 0, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        _type = type;
        _path = path;
        _prefab = prefab;
        _lifeTime = lifeTime;
        _parent = parent;
        _instantDelegate = instantDelegate;
    }

    public static SpawnParam GameObject(string path, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.GameObject, path, null, 0, parent, instantDelegate);
    }
    
    /// <summary>
    /// Because Path is empty, TryGetPrefabFromPool returns this prefab directly, with no pool
    /// lookup or load.
    /// </summary>
    public static SpawnParam GameObject(Transform prefab, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.GameObject, string.Empty, prefab, 0, parent, instantDelegate);
    }
    
    public static SpawnParam UI(string path, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.UI, path, null, 0, parent, instantDelegate);
    }
    
    public static SpawnParam UI(Transform prefab, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.UI, string.Empty, prefab, 0, parent, instantDelegate);
    }
    
    /// <summary>
    /// Path-based factories leave Prefab null, so the synchronous spawn succeeds only if the file
    /// name is pooled or the path loads.
    /// </summary>
    public static SpawnParam Particle(string path, float lifeTime = 0, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.Particle, path, null, lifeTime, parent, instantDelegate);
    }
    
    public static SpawnParam Particle(Transform prefab, float liftTime = 0, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.Particle, string.Empty, prefab, liftTime, parent, instantDelegate);
    }
    
    /// <summary>
    /// Targets the ParticleCullDespawned pool, whose initial culling setting keeps cullAbove at 1
    /// instead of 0.
    /// </summary>
    public static SpawnParam ParticleCullDespawned(string path, float lifeTime = 0, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.ParticleCullDespawned, path, null, lifeTime, parent, instantDelegate);
    }
    
    public static SpawnParam ParticleCullDespawned(Transform prefab, float liftTime = 0, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.ParticleCullDespawned, string.Empty, prefab, liftTime, parent, instantDelegate);
    }

    /// <summary>
    /// Audio requests go to the Audio pool and accept no lifetime.
    /// </summary>
    public static SpawnParam Audio(string path, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.Audio, path, null, 0, parent, instantDelegate);
    }
    
    public static SpawnParam Audio(Transform prefab, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return new SpawnParam(PoolManager.PoolGroup.Audio, string.Empty, prefab, 0, parent, instantDelegate);
    }
}
