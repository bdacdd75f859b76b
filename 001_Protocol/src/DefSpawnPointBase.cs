/*
 * Base list table of the spawn point kinds. Its rows hold a map, a position, a regen type and a
 * radius, and TryFindData scans them all for an index and map pair.
 */
using System.Collections.Generic;
using System.Linq;
using Table;
using UnityEngine;

/// <summary>
/// Spawn points of one kind across maps. A point is found by its index within its map.
/// </summary>
public abstract class DefSpawnPointBase : ListTable<DefSpawnPointBase.Data>
{
    public enum REGEN_ACTIVE_TYPE
    {
        NONE = 0,
        STATIC,
        DYNAMIC,
    }

    protected DefSpawnPointBase(IEnumerable<IData> datas) : base(datas)
    {
    }

    public bool TryFindData(int index, int mapIndex, out Data data)
    {
        // This is a linear scan: when a pair repeats, the first row wins, and no match gives null
        // and false.
        data = this.FirstOrDefault(d => d.Index == index && d.MapIndex == mapIndex);
        return data != null;
    }

    [System.Serializable]
    public class Data : IData
    {
        public int Index { get; private set; }
        public int MapIndex { get; private set; }
        public float X { get; private set; }
        public float Y { get; private set; }
        public float Z { get; private set; }
        /// <summary>
        /// Built from X, Y and Z on each read.
        /// </summary>
        public Vector3 POS => new Vector3(X, Y, Z);
        public REGEN_ACTIVE_TYPE RegenActiveType { get; private set; }
        public float InstantZoneRadius { get; private set; }
    }
}
