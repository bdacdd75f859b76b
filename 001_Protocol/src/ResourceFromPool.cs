/*
 * Resolves a prefab for a spawn request and feeds it to PoolManager, using the bundle service only
 * when no prefab pool already holds that file name. Synchronous TrySpawn chooses the prefab in
 * order: the param's own Prefab when Path is empty, then an existing prefab pool keyed by the
 * path's file name, then a blocking load. SpawnAsync checks the pool, otherwise loads
 * asynchronously, and reports through OnFinish. Spawns under a parent get their local transform
 * reset, and the despawn helpers forward to PoolManager with a fixed or given group.
 */
using System;
using System.IO;
using UnityEngine;
using Zenject;

public class ResourceFromPool : IResourceFromPool
{
    private readonly Bundle.IService _prefabService;
    private readonly PoolManager _poolManager;
    
    public ResourceFromPool(Bundle.IService prefabService, PoolManager poolManager, [Inject(Id = "MAIN")] IUnit unit, [InjectOptional]DefMapTable defMap)
    {
        _prefabService = prefabService;
        _poolManager = poolManager;
        
        // On a dungeon map (nonzero MapNo that defMap reports as a dungeon), GameObject-group
        // prefab pools set up later cull above 4; MapNo 0 or no DefMapTable binding keeps the
        // default.
        if(unit.MapNo != 0 && null != defMap && defMap.IsDungeon(unit.MapNo))
            _poolManager.ChagnePrefabPoolSettings(PoolManager.PoolGroup.GameObject, true, 4, 10);
    }

    public bool TrySpawn(ISpawnParam param, out Transform res)
    {
        // 1. _pool에 있는지 확인
        if (TryGetPrefabFromPool(param, out var prefab))
        {
            return TrySpawn(prefab, param, out res);
        }

        res = null;
        return false;
    }

    private bool TryGetPrefabFromPool(ISpawnParam param, out Transform prefab)
    {
        // 경로가 비어있으면 prefab 반환. (사운드등은 범용적인 Transform 필드에서 값을 가져오게 해야함.)
        if (param.Path.IsNullOrEmpty())
        {
            prefab = param.Prefab;
            return true;
        }
        
        
        // The pool key is the file name alone, e.g. "UI/Popup/Shop.prefab" gives "Shop", so
        // same-named assets in different folders resolve to one prefab pool.
        if (_poolManager.ContainsPrefab(param.Type, Path.GetFileNameWithoutExtension(param.Path), out prefab))
            return true;
        
        // 2. 메모리에 없으면 파일에서 찾기
        if (TryLoadAssetOrResource(param.Path, out var loadedPrefab))
        {
            prefab = loadedPrefab.transform;
            return true;
        }

        return false;
    }

    public bool TrySpawn(Transform prefab, ISpawnParam param, out Transform res)
    {
        // 3. _pool에서 생성
        res = _poolManager.Spawn(param.Type, prefab, param.Parent, param.InstantDelegate);
        
        // With a parent, the instance is reset to zero local position, identity rotation and unit
        // scale so it sits exactly on the parent.
        if (param.Parent != null) InitLocalTransform(res);

        return res != null;
    }

    private static void InitLocalTransform(Transform res)
    {
        res.localPosition = Vector3.zero;
        res.localRotation = Quaternion.identity;
        res.localScale = Vector3.one;
    }

    public bool TrySpawnAndGetComponent<T>(ISpawnParam param, out T component) where T : Component
    {
        // Stays null unless both the spawn and the component lookup succeed.
        component = null;

        if (TrySpawn(param, out var res))
            if (res.TryGetComponent(ref component))
                return true;

        return false;
    }

    public void SpawnAsync(SpawnAsyncParam param)
    {
        // 로컬 _pool에 있을 경우
        if (_poolManager.ContainsPrefab(param.Type, Path.GetFileNameWithoutExtension(param.Path), out var loaded))
        {
            Spawn(loaded, param);
            return;
        }

        // On a pool miss the asset loads asynchronously, and nothing is spawned until the callback
        // runs.
        _prefabService.LoadAssetAsyncOrResource<GameObject>(param.Path, (asset, _) =>
        {
            OnProgressLoadAsset(asset, param);
        });
    }

    private void OnProgressLoadAsset(GameObject asset, SpawnAsyncParam param)
    { 
        // A null asset ends here without calling OnFinish; the pool is then checked again, so a
        // prefab pool registered under the same file name during the load is used instead of the
        // loaded asset.
        if (asset == null) return;

        // 로컬 _pool에 있을 경우
        if (_poolManager.ContainsPrefab(param.Type, Path.GetFileNameWithoutExtension(param.Path), out var loaded))
        {
            Spawn(loaded, param);
            return;
        }

        Spawn(asset.transform, param);
    }

    private void Spawn(Transform prefab, SpawnAsyncParam param)
    {
        if (TrySpawn(prefab, param, out var loaded))
        {
            // 지정한 lifeTime 후 _pool로 despawn
            if (param.LifeTime > 0) _poolManager.DespawnToPool(param.Type, param.LifeTime, loaded);

            // callback
            param.OnFinish(loaded);    
        }
    }

    private bool TryLoadAssetOrResource(string prefabPath, out GameObject asset)
    {
        return _prefabService.TryLoadAssetOrResource(prefabPath, out asset);
    }
    
    public void Despawn(PoolManager.PoolGroup poolGroup, Transform resource)
    {
        _poolManager.Despawn(poolGroup, resource);
    }

    public void DespawnToPool(PoolManager.PoolGroup poolGroup, Transform resource)
    {
        _poolManager.DespawnToPool(poolGroup, resource);
    }

    public void Despawn(PoolManager.PoolGroup poolGroup, Transform resource, float second)
    {
        _poolManager.Despawn(poolGroup, resource, second);
    }
    
    public void DespawnUI(Transform resource)
    {
        _poolManager.Despawn(PoolManager.PoolGroup.UI, resource);
    }

    public void DespawnUIToPool(Transform resource)
    {
        _poolManager.DespawnToPool(PoolManager.PoolGroup.UI, resource);
    }

    /// <summary>
    /// Unlike DespawnUI, this reparents the instance under the Audio pool's own object.
    /// </summary>
    public void DespawnAudio(Transform resource)
    {
        _poolManager.DespawnToPool(PoolManager.PoolGroup.Audio, resource);
    }
}
