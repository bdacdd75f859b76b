using System.Collections.Generic;
using Table;

/// <summary>
/// Map rows by map number, and what kind of map a number is.
/// </summary>
public class DefMapTable
{
    public enum MAP_TYPE
    {
        NONE = 0,
        START,
        WORLD,
        DUNGEON,
    }

    private readonly Map _map;

    public DefMapTable(Map map)
    {
        _map = map;
    }

    public bool TryGetValue(int mapNo, out IMapData data)
    {
        Map.Data mapData;
        var result = _map.TryGetValue(mapNo, out mapData);
        data = mapData;
        return result;
    }

    /// <summary>
    /// An unknown map number is none of the three kinds.
    /// </summary>
    public bool IsDungeon(int mapNo) => GetMapType(mapNo) == MAP_TYPE.DUNGEON;

    /// <summary>
    /// The starting map is a world map too.
    /// </summary>
    public bool IsWorldMap(int mapNo) => GetMapType(mapNo) == MAP_TYPE.WORLD || IsStartingMap(mapNo);

    public bool IsStartingMap(int mapNo) => GetMapType(mapNo) == MAP_TYPE.START;

    private MAP_TYPE GetMapType(int mapNo)
    {
        Map.Data data;
        return _map.TryGetValue(mapNo, out data) ? data.MAP_TYPE : MAP_TYPE.NONE;
    }

    public class Map : DictionaryTable<Map.Data>
    {
        public Map(IEnumerable<IData> datas) : base(datas)
        {
        }

        [System.Serializable]
        public class Data : IData, IMapData
        {
            public int Index { get; private set; }
            public string MAP_NAME { get; private set; }
            public MAP_TYPE MAP_TYPE { get; private set; }
        }
    }
}
