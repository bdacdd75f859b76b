/*
 * A pool event receiver whose spawn and despawn handlers do nothing; Null is its shared instance.
 */
using UnityEngine;

public class PoolEventReceiver : IPoolEventReceiver
{
    public static readonly IPoolEventReceiver Null = new PoolEventReceiver();

    public void OnSpawned(GameObject gameObject) { }
    public void OnDespawned(GameObject gameObject) { }
}
