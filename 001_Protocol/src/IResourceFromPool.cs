/*
 * Spawns pooled resources from an ISpawnParam directly, as a component, or asynchronously. It
 * despawns them by pool group, optionally after a delay, or as UI.
 */
using UnityEngine;

public interface IResourceFromPool
{
    bool TrySpawn(ISpawnParam param, out Transform res);
    bool TrySpawnAndGetComponent<T>(ISpawnParam param, out T component) where T : Component;
    void SpawnAsync(SpawnAsyncParam param);
    void Despawn(PoolManager.PoolGroup poolGroup, Transform resource);
    void Despawn(PoolManager.PoolGroup poolGroup, Transform resource, float second);
    void DespawnUI(Transform resource);
    void DespawnUIToPool(Transform resource);
}
