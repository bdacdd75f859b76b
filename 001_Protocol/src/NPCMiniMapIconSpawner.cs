/*
 * Spawns NPC minimap icons from the UI pool with NOR as the normal type and QUEST as the quest
 * type. No class lookup is done, so every spawned icon is initialized.
 */
using UnityEngine;

public class NPCMiniMapIconSpawner : IMiniMapIconSpawner {
    private const string MinimapIconPath = "UI/MiniMapIcons/NPCIcon";

    private readonly IResourceFromPool _resourceFromPool;

    public NPCMiniMapIconSpawner(IResourceFromPool resourceFromPool) {
        _resourceFromPool = resourceFromPool;
    }

    public bool TrySpawn(Transform owner, int classNo, bool isQuest, out MiniMapIconInfoMono info) {
        if (TrySpawnIconInfo(MinimapIconPath, out info)) {
            info.Init(owner, classNo, isQuest, NPC_TYPE.NOR, NPC_TYPE.QUEST, new NPC_TYPEComparer());
        }
        // True only when the pool produced an icon.
        return info != null;
    }

    private bool TrySpawnIconInfo(string iconPath, out MiniMapIconInfoMono iconInfo) {
        return _resourceFromPool.TrySpawnAndGetComponent(SpawnParam.UI(iconPath), out iconInfo);
    }

    public void Despawn(Transform transform) {
        _resourceFromPool.DespawnUI(transform);
    }
}
