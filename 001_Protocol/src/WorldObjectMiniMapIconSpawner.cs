/*
 * Spawns world-object minimap icons from the UI pool, taking the object type from the class
 * table's object entry and using QUEST as the quest type. Despawn hands icons back through
 * DespawnUI.
 */
using UnityEngine;

public class WorldObjectMiniMapIconSpawner : IMiniMapIconSpawner {
    private const string MinimapIconPath = "UI/MiniMapIcons/WorldObjectIcon";

    private readonly IResourceFromPool _resourceFromPool;

    private readonly DefClassTable _defClassTable;

    public WorldObjectMiniMapIconSpawner(IResourceFromPool resourceFromPool, DefClassTable defClassTable) {
        _resourceFromPool = resourceFromPool;

        _defClassTable = defClassTable;
    }

    public bool TrySpawn(Transform owner, int classNo, bool isQuest, out MiniMapIconInfoMono info) {
        WORLD_OBJ_TYPE worldObjType;
        // The result reports only whether the pool produced an icon. Init runs only when the class
        // also has an object entry.
        if (TrySpawnIconInfo(MinimapIconPath, out info)&& TryGetObjType(classNo, out worldObjType)) {
            info.Init(owner, classNo, isQuest, worldObjType, WORLD_OBJ_TYPE.QUEST, new WORLD_OBJ_TYPEComparer());
        }
        return info != null;
    }

    private bool TryGetObjType(int classNo, out WORLD_OBJ_TYPE objType) {
        DefClassTable.Object.Data worldObjectData;
        if (_defClassTable.TryGetData(classNo, out worldObjectData)) {
            objType = worldObjectData.OBJ_TYPE;
            return true;
        }
        // With no object entry, the type is NONE and false is returned.
        objType = WORLD_OBJ_TYPE.NONE;
        return false;
    }

    private bool TrySpawnIconInfo(string iconPath, out MiniMapIconInfoMono iconInfo) {
        return _resourceFromPool.TrySpawnAndGetComponent(SpawnParam.UI(iconPath), out iconInfo);
    }

    public void Despawn(Transform transform) {
        _resourceFromPool.DespawnUI(transform);
    }
}
