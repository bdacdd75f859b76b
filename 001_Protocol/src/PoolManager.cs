/*
 * Wraps the PathologicalGames pool registry with one SpawnPool per PoolGroup, all created by
 * Initialize, which also routes pool instantiation through the Zenject container. Every Spawn
 * overload funnels into a SpawnInternal that looks up the group's pool by its enum name, spawns,
 * and passes prefab pools that appear only after the spawn to that group's PrefabPoolSettings.
 * When a custom instantiate delegate is passed, it replaces the shared static InstanceHandler
 * delegate for that call, and the container one is put back afterwards. Despawn overloads do
 * nothing when the group's pool is absent, and CreatePoolComplete fires once every pool exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PathologicalGames;
using UniRx;
using UnityEngine;
using Zenject;

public class PoolManager : IInitializable
{
    
    private readonly DiContainer _container;
    /// <summary>
    /// Static, so listeners need no PoolManager instance; a ReactiveCommand does not replay, so
    /// only subscriptions made before Initialize runs see the signal.
    /// </summary>
    private static readonly ReactiveCommand _createPoolComplete = new ReactiveCommand();
    public static IObservable<Unit> CreatePoolComplete => _createPoolComplete.AsObservable();

    // _pool 설정
    private readonly Dictionary<PoolGroup, PrefabPoolSettings> _prefabPoolSettings = new ()
    {
        { PoolGroup.GameObject, new PrefabPoolSettings(true, 0, 10) },
        { PoolGroup.UI, new PrefabPoolSettings(true, 0, 10) },
        { PoolGroup.Particle, new PrefabPoolSettings(true, 0, 10) },
        { PoolGroup.Audio, new PrefabPoolSettings(true, 0, 10) },
        { PoolGroup.ParticleCullDespawned, new PrefabPoolSettings(true, 1, 10) }
    };
    
    // pool group 목록
    public enum PoolGroup : byte
    {
        /// <summary>
        /// Each name becomes a SpawnPool key in CreateAllPools and TryGetPool looks pools up by
        /// ToString(), so renaming a value renames its pool; declaration order is also the order
        /// ContainsPoolGroup searches.
        /// </summary>
        GameObject,
        UI,
        Particle,
        Audio,
        ParticleCullDespawned
    }

    public PoolManager(DiContainer container)
    {
        _container = container;
    }
    
    public void Initialize()
    {
        // pool 관리자에서 오브젝트를 생성시 의존성 주입이 가능하도록 인터페이스에 글로벌 컨테이너 사용법 설정
        InstanceHandler.InstantiateDelegates = InstantiateFromGlobalContainer;
        
        // The default delegate is assigned before any pool exists, so instances made through
        // InstanceHandler from the start go through _container.
        CreateAllPools();
    }

    /// <summary>
    /// Installed as the default static instantiate delegate; _container.InstantiatePrefab builds
    /// the object and runs Zenject injection on it.
    /// </summary>
    private GameObject InstantiateFromGlobalContainer(GameObject go, Vector3 pos, Quaternion rot)
    {
        return _container.InstantiatePrefab(go);
    }

    private static void CreateAllPools()
    {
        // _pool 생성
        var names = Enum.GetNames(typeof(PoolGroup));
        // One pool per enum name, e.g. "UI" for PoolGroup.UI; the UI setup below indexes that pool
        // and relies on it already existing.
        Array.ForEach(names, name => PathologicalGames.PoolManager.Pools.Create(name));
        
        // UI _pool layer 설정
        PathologicalGames.PoolManager.Pools[PoolGroup.UI.ToString()].gameObject.layer = LayerMask.NameToLayer("UI");
        PathologicalGames.PoolManager.Pools[PoolGroup.UI.ToString()].gameObject.AddComponent<UIPanel>();
        // matchPoolScale is set only on the UI pool, so only UI spawns take on the pool's scale.
        PathologicalGames.PoolManager.Pools[PoolGroup.UI.ToString()].matchPoolScale = true;

        // Fires after all pools and the UI setup are finished, so listeners can spawn into any
        // group.
        _createPoolComplete.Execute();
    }

    /// <summary>
    /// Keys are enum names as created in CreateAllPools; every caller treats false as a silent
    /// no-op, a null spawn result or a false lookup.
    /// </summary>
    private static bool TryGetPool(PoolGroup poolGroup, out SpawnPool pool)
    {
        return PathologicalGames.PoolManager.Pools.TryGetValue(poolGroup.ToString(), out pool);
    }

    /// <summary>
    /// Throws KeyNotFoundException for a group with no entry; the initial table has every PoolGroup
    /// culling despawned instances at 10 per pass, with cullAbove 0 except ParticleCullDespawned at
    /// 1.
    /// </summary>
    private PrefabPoolSettings GetPrefabPoolSettings(PoolGroup group)
    {
        return _prefabPoolSettings[group];
    }

    /// <summary>
    /// Replaces the shared static delegate with the caller's, so pool instantiations use it until
    /// ClearInstanceDelegate runs.
    /// </summary>
    private static void SetInstanceDelegate(InstanceHandler.InstantiateDelegate instanceDelegate)
    {
        InstanceHandler.InstantiateDelegates = null;
        InstanceHandler.InstantiateDelegates = instanceDelegate;
    }
    
    /// <summary>
    /// Clears whatever delegate is set and restores InstantiateFromGlobalContainer, so later spawns
    /// without a custom delegate go through the container again.
    /// </summary>
    private void ClearInstanceDelegate()
    {
        InstanceHandler.InstantiateDelegates = null;
        InstanceHandler.InstantiateDelegates += InstantiateFromGlobalContainer;
    }

    #region GameObject _pool

    /// <summary>
    /// These overloads default to the origin and no rotation; they return null when the group has
    /// no pool.
    /// </summary>
    public Transform Spawn(PoolGroup group, GameObject go, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return SpawnInternal(group, go, Vector3.zero, Quaternion.identity, parent, instantDelegate);
    }

    public Transform Spawn(PoolGroup group, GameObject go, Vector3 pos, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return SpawnInternal(group, go, pos, Quaternion.identity, parent, instantDelegate);
    }

    public Transform Spawn(PoolGroup group, GameObject go, Vector3 pos, Quaternion rot, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return SpawnInternal(group, go, pos, rot, parent, instantDelegate);
    }

    /// <summary>
    /// Order matters: the custom delegate must be in place before pool.Spawn, which may
    /// instantiate, and is restored only after it.
    /// </summary>
    private Transform SpawnInternal(PoolGroup group, GameObject go, Vector3 pos, Quaternion rot, Transform parent, InstanceHandler.InstantiateDelegate instantDelegate)
    {
        // 커스텀 생성 delegate 적용
        if (instantDelegate.IsValid()) SetInstanceDelegate(instantDelegate);

        // _pool 싹 다 Get 해오기
        if (!TryGetPool(group, out var pool)) return null;
        
        // Prefab pool values are read before and after Spawn; each PrefabPool in the second read
        // that is missing from the first is handed the group's culling settings.
        var beforePrefabPools = pool.prefabPools.Values;
        
        var result = pool.Spawn(go, pos, rot, parent);

        var afterPrefabPools = pool.prefabPools.Values;
        
        afterPrefabPools.Except(beforePrefabPools).Each(p =>
        {
            // Settings are read at this point, so a ChagnePrefabPoolSettings call affects only
            // prefab pools passed to Set after it.
            GetPrefabPoolSettings(group).Set(p);
        });

        // 커스텀 생성 delegate 초기화
        if (instantDelegate.IsValid()) this.ClearInstanceDelegate();

        return result;
    }
    #endregion GameObject _pool
    
    #region 트렌스 폼 pool
    /// <summary>
    /// Same flow as the GameObject path but spawned from a Transform prefab, the form
    /// ResourceFromPool uses.
    /// </summary>
    public Transform Spawn(PoolGroup group, Transform tr, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return SpawnInternal(group, tr, Vector3.zero, Quaternion.identity, parent, instantDelegate);
    }

    public Transform Spawn(PoolGroup group, Transform tr, Vector3 pos, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return SpawnInternal(group, tr, pos, Quaternion.identity, parent, instantDelegate);
    }

    public Transform Spawn(PoolGroup group, Transform tr, Vector3 pos, Quaternion rot, Transform parent = null, InstanceHandler.InstantiateDelegate instantDelegate = null)
    {
        return SpawnInternal(group, tr, pos, rot, parent, instantDelegate);
    }
    
    private Transform SpawnInternal(PoolGroup group, Transform tr, Vector3 pos, Quaternion rot, Transform parent, InstanceHandler.InstantiateDelegate instantDelegate)
    {
        // 커스텀 생성 delegate 적용
        if (instantDelegate.IsValid()) SetInstanceDelegate(instantDelegate);

        // _pool 싹 다 Get 해오기
        if (!TryGetPool(group, out var pool)) return null;
        
        var beforePrefabPools = pool.prefabPools.Values;
        
        var result = pool.Spawn(tr, pos, rot, parent);

        var afterPrefabPools = pool.prefabPools.Values;
        
        afterPrefabPools.Except(beforePrefabPools).Each(p =>
        {
            GetPrefabPoolSettings(group).Set(p);
        });

        // 커스텀 생성 delegate 초기화
        if (instantDelegate.IsValid()) this.ClearInstanceDelegate();

        return result;
    }
    #endregion 트렌스폼 pool
    
    #region AudioSource pool
    // NOTE: AudioSource 전용 _pool
    public AudioSource Spawn(AudioSource source, Transform parent = null)
    {
        return SpawnInternal(source, Vector3.zero, Quaternion.identity, parent);
    }

    public AudioSource Spawn(AudioSource source, Vector3 pos, Transform parent = null)
    {
        return SpawnInternal(source, pos, Quaternion.identity, parent);
    }

    public AudioSource Spawn(AudioSource source, Vector3 pos, Quaternion rot, Transform parent = null)
    {
        return SpawnInternal(source, pos, rot, parent);
    }
    #endregion AudioSource pool
    
    #region ParticleSystem pool
    // NOTE: ParticleSystem 전용 _pool
    public ParticleSystem Spawn(ParticleSystem particle, Transform parent = null)
    {
        return SpawnInternal(particle, Vector3.zero, Quaternion.identity, parent);
    }

    public ParticleSystem Spawn(ParticleSystem particle, Vector3 pos, Transform parent = null)
    {
        return SpawnInternal(particle, pos, Quaternion.identity, parent);
    }

    public ParticleSystem Spawn(ParticleSystem particle, Vector3 pos, Quaternion rot, Transform parent = null)
    {
        return SpawnInternal(particle, pos, rot, parent);
    }
    #endregion ParticleSystem pool
    
    #region 공용

    /// <summary>
    /// Fixed to PoolGroup.Audio and never swaps the instantiate delegate, so the delegate set in
    /// Initialize is left in place.
    /// </summary>
    private AudioSource SpawnInternal(AudioSource source, Vector3 pos, Quaternion rot, Transform parent)
    {
        if (!TryGetPool(PoolGroup.Audio, out var pool)) return null;

        var beforePrefabPools = pool.prefabPools.Values;
        
        var result = pool.Spawn(source, pos, rot, parent);

        var afterPrefabPools = pool.prefabPools.Values;
        
        afterPrefabPools.Except(beforePrefabPools).Each(p =>
        { 
            GetPrefabPoolSettings(PoolGroup.Audio).Set(p);
        });

        return result;
    }

    /// <summary>
    /// Fixed to PoolGroup.Particle, so the ParticleCullDespawned pool cannot be reached through the
    /// ParticleSystem overloads.
    /// </summary>
    private ParticleSystem SpawnInternal(ParticleSystem particle, Vector3 pos, Quaternion rot, Transform parent)
    {
        if (!TryGetPool(PoolGroup.Particle, out var pool)) return null;

        var beforePrefabPools = pool.prefabPools.Values;
        
        var result = pool.Spawn(particle, pos, rot, parent);

        var afterPrefabPools = pool.prefabPools.Values;
        
        afterPrefabPools.Except(beforePrefabPools).Each(p =>
        {
            GetPrefabPoolSettings(PoolGroup.Particle).Set(p);
        });

        return result;
    }
    
    #endregion 공용
    

    #region despawn pool

    /// <summary>
    /// The seconds variants hand the delay to the SpawnPool; none of these overloads reports
    /// whether a pool was found.
    /// </summary>
    public void Despawn(PoolGroup group, GameObject go)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(go.transform);
    }

    public void Despawn(PoolGroup group, GameObject go, float seconds)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(go.transform, seconds);
    }

    public void Despawn(PoolGroup group, Transform tr)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(tr);
    }
    
    public void Despawn(PoolGroup group, Transform tr, Transform parent)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(tr, parent);
    }

    public void Despawn(PoolGroup group, Transform tr, float seconds)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(tr, seconds);
    }

    public void Despawn(PoolGroup group, Transform tr, float seconds, Transform parent)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(tr, seconds, parent);
    }

    /// <summary>
    /// Despawns with pool.transform as the parent, moving the instance back under the pool's own
    /// object rather than leaving it under its spawn parent.
    /// </summary>
    public void DespawnToPool(PoolGroup group, Transform tr)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(tr, pool.transform);
    }

    public void DespawnToPool(PoolGroup group, float seconds, Transform tr)
    {
        if (TryGetPool(group, out var pool))
            pool.Despawn(tr, seconds, pool.transform);
    }

    /// <summary>
    /// Audio and particle despawns mirror their spawns: fixed to the Audio or Particle group and
    /// acting on the component's transform.
    /// </summary>
    public void Despawn(AudioSource source)
    {
        if (TryGetPool(PoolGroup.Audio, out var pool))
            pool.Despawn(source.transform);
    }

    public void Despawn(AudioSource source, float seconds)
    {
        if (TryGetPool(PoolGroup.Audio, out var pool))
            pool.Despawn(source.transform, seconds);
    }

    public void Despawn(ParticleSystem particle)
    {
        if (TryGetPool(PoolGroup.Particle, out var pool))
            pool.Despawn(particle.transform);
    }

    public void Despawn(ParticleSystem particle, float seconds)
    {
        if (TryGetPool(PoolGroup.Particle, out var pool))
            pool.Despawn(particle.transform, seconds);
    }
    #endregion despawn pool

    /// <summary>
    /// prefabName is the PrefabPool key; ResourceFromPool passes the asset file name without
    /// extension, e.g. "Hit" for "Fx/Hit.prefab". prefab is null whenever false is returned.
    /// </summary>
    public bool ContainsPrefab(PoolGroup group, string prefabName, out Transform prefab)
    {
        if (TryGetPool(group, out var pool) && pool.prefabPools.TryGetValue(prefabName, out var prefabPool))
        {
            prefab = prefabPool.prefab;
            return true;
        }
        
        prefab = null;
        return false;
    }

    /// <summary>
    /// Reports the first group, in enum order, whose pool knows the transform through GetPrefab; on
    /// no match it returns false with GameObject as a placeholder, so check the result before
    /// reading outPoolGroup.
    /// </summary>
    public bool ContainsPoolGroup(Transform transform, out PoolGroup outPoolGroup)
    {
        foreach (PoolGroup poolGroup in Enum.GetValues(typeof(PoolGroup)))
        {
            if (!PathologicalGames.PoolManager.Pools.TryGetValue(poolGroup.ToString(), out var pool)) continue;
            
            var prefab = pool.GetPrefab(transform);
            if (prefab == null) continue;
            
            outPoolGroup = poolGroup;
            return true;
        }

        outPoolGroup = PoolGroup.GameObject;
        return false;
    }

    public void 
        ChagnePrefabPoolSettings(PoolGroup group, bool cullDespawned, int cullAbove = 50, int cullMaxPerPass = 10)
    {
        // Only groups already in the table are replaced, and this method does not touch prefab
        // pools that already exist.
        if (!_prefabPoolSettings.ContainsKey(group)) return;
        
        _prefabPoolSettings[group] = new PrefabPoolSettings(cullDespawned, cullAbove, cullMaxPerPass);
    }
}

/// <summary>
/// Immutable culling values that Set copies onto a PathologicalGames PrefabPool; one instance can
/// be applied to any number of pools.
/// </summary>
public class PrefabPoolSettings
{
    private readonly bool _cullDespawned;
    private readonly int _cullAbove;
    private readonly int _cullMaxPerPass;

    public PrefabPoolSettings(bool cullDespawned, int cullAbove = 50, int cullMaxPerPass = 10)
    {
        _cullDespawned = cullDespawned;
        _cullAbove = cullAbove;
        _cullMaxPerPass = cullMaxPerPass;
    }

    /// <summary>
    /// Overwrites all three culling fields on the given pool; a null pool throws
    /// NullReferenceException.
    /// </summary>
    public void Set(PrefabPool pool)
    {
        pool.cullDespawned = _cullDespawned;
        pool.cullAbove = _cullAbove;
        pool.cullMaxPerPass = _cullMaxPerPass;
    }
}
