/*
 * An equality comparer for DUNGEON_TYPE keys, using plain == and the enum's int value as the hash.
 */
using System.Collections.Generic;
using Protocol;

public class DungeonTypeEqualityComparer : IEqualityComparer<DUNGEON_TYPE>
{
    public bool Equals(DUNGEON_TYPE x, DUNGEON_TYPE y) => x == y;
    public int GetHashCode(DUNGEON_TYPE obj) => (int) obj;
}
