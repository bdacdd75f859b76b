/*
 * Equality comparer for WORLD_OBJ_TYPE that compares values directly and hashes each as its
 * integer.
 */
using System.Collections.Generic;

public class WORLD_OBJ_TYPEComparer : IEqualityComparer<WORLD_OBJ_TYPE>
{
    public bool Equals(WORLD_OBJ_TYPE x, WORLD_OBJ_TYPE y) => x == y;
    public int GetHashCode(WORLD_OBJ_TYPE obj) => (int) obj;
}
