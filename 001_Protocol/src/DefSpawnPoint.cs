/// <summary>
/// Finds a spawn point of any kind by its index within a map.
/// </summary>
public class DefSpawnPoint
{
    private readonly DefSpawnPointBase[] _tables;

    public DefSpawnPoint(DefMonsterSpawnPoint monster, DefMonsterGroupSpawnPoint monsterGroup, DefNpcSpawnPoint npc, DefObjectSpawnPoint obj)
    {
        _tables = new DefSpawnPointBase[] { monster, monsterGroup, npc, obj };
    }

    /// <summary>
    /// The kinds are searched in constructor order and the first match wins.
    /// </summary>
    public bool TryFindData(int index, int mapIndex, out DefSpawnPointBase.Data data)
    {
        foreach (var table in _tables)
        {
            if (table.TryFindData(index, mapIndex, out data))
                return true;
        }
        data = null;
        return false;
    }
}
