/*
 * Spawns monster minimap icons from the UI pool and initializes them with the monster's unit size
 * from the class table, with QUEST as the quest value. Spawn-point icons use SPAWNPOINT for both
 * values and class number 0. Despawn hands the icon back through DespawnUIToPool.
 */
using UnityEngine;

public class MonsterMiniMapIconSpawner : IMiniMapIconSpawner {
    private const string MinimapIconPath = "UI/MiniMapIcons/MonsterIcon";

    private readonly IResourceFromPool _resourceFromPool;

    private readonly DefClassTable _defClassTable;

    public MonsterMiniMapIconSpawner(IResourceFromPool resourceFromPool, DefClassTable defClassTable) {
        _resourceFromPool = resourceFromPool;

        _defClassTable = defClassTable;
    }

    public bool TrySpawn(Transform owner, int classNo, bool isQuest, out MiniMapIconInfoMono info) {
        UNIT_SIZE monsterSize;
        // The result reports only whether the pool produced an icon. Init runs only when the class
        // also has a monster entry.
        if (TrySpawnIconInfo(MinimapIconPath, out info)&& TryGetUnitSize(classNo, out monsterSize)) {
            info.Init(owner, classNo, isQuest, monsterSize, UNIT_SIZE.QUEST, new UNIT_SIZEComparer());
        }
        return info != null;
    }

    public bool TrySpawnSpawnPoint(Transform owner, out MiniMapIconInfoMono info) {
        if (TrySpawnIconInfo(MinimapIconPath, out info)) {
            // Spawn points carry no class and are never marked as quest.
            info.Init(owner, 0, false, UNIT_SIZE.SPAWNPOINT, UNIT_SIZE.SPAWNPOINT, new UNIT_SIZEComparer());
        }
        return info != null;
    }

    private bool TryGetUnitSize(int classNo, out UNIT_SIZE unitSize) {
        DefClassTable.Monster.Data monsterData;
        if (_defClassTable.TryGetData(classNo, out monsterData)) {
            unitSize = monsterData.Unit_Size;
            return true;
        }
        // With no monster entry, the size is NONE and false is returned.
        unitSize = UNIT_SIZE.NONE;
        return false;
    }

    private bool TrySpawnIconInfo(string iconPath, out MiniMapIconInfoMono iconInfo) {
        return _resourceFromPool.TrySpawnAndGetComponent(SpawnParam.UI(iconPath), out iconInfo);
    }

    public void Despawn(Transform transform) {
        _resourceFromPool.DespawnUIToPool(transform);
    }
}
