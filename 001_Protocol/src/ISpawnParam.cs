/*
 * What a pool spawn needs: pool group, path, prefab, parent and an instantiate delegate.
 */
using PathologicalGames;
using UnityEngine;

public interface ISpawnParam
{
    PoolManager.PoolGroup Type { get; }
    string Path { get; }
    Transform Prefab { get; }
    Transform Parent { get; }
    InstanceHandler.InstantiateDelegate InstantDelegate { get; }
}
