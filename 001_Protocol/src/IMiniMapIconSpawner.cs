/*
 * Spawns a minimap icon for an owner and class, reporting success, and despawns it by transform.
 */
using UnityEngine;

public interface IMiniMapIconSpawner
{
    bool TrySpawn(Transform owner, int classNo, bool isQuest, out MiniMapIconInfoMono info);
    void Despawn(Transform transform);
}
