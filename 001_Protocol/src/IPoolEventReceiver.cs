/*
 * Callbacks for a pooled GameObject being spawned and despawned.
 */
using UnityEngine;

public interface IPoolEventReceiver
{
    void OnSpawned(GameObject gameObject);
    void OnDespawned(GameObject gameObject);
}
