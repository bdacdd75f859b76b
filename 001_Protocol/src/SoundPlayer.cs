using UnityEngine;

// Plays a hit effect's sounds at an actor: the effect is spawned from the pool at the actor and its audio sources started.
public class SoundPlayer
{
    private const float LifeTime = 2f;
    private readonly IResourceFromPool _resourceFromPool;

    public SoundPlayer(IResourceFromPool resourceFromPool)
    {
        _resourceFromPool = resourceFromPool;
    }

    public void Play(GameObject effect, Transform at)
    {
        if (effect == null || !_resourceFromPool.TrySpawn(SpawnParam.Particle(effect.transform, LifeTime, at), out var instance)) return;
        foreach (var source in instance.GetComponentsInChildren<AudioSource>()) source.Play();
        _resourceFromPool.Despawn(PoolManager.PoolGroup.Particle, instance, LifeTime);
    }
}
