using System;
using UniRx;
using Zenject;

// Lets the loading panel wait while effects spawned in the cull-despawned particle pool are still out, and tells it
// when the last of them has gone back to the pool.
public class CullDespawnedPoolBridge : ITickable
{
    private readonly ReactiveCommand _whenCompleteLoad = new ReactiveCommand();
    private bool _wasLoading;

    public bool IsLoading => PathologicalGames.PoolManager.Pools.TryGetValue(PoolManager.PoolGroup.ParticleCullDespawned.ToString(), out var pool) && pool.Count > 0;

    public IObservable<Unit> WhenCompleteLoad => _whenCompleteLoad;

    public void Tick()
    {
        var loading = IsLoading;
        if (_wasLoading && !loading) _whenCompleteLoad.Execute();
        _wasLoading = loading;
    }
}
