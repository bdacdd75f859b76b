/*
 * Compares sanctum building types by value and hashes each one as its underlying integer.
 */
using System.Collections.Generic;
using Protocol;

public class SanctumBuildingTypeEqualityComparer : IEqualityComparer<SANCTUM_BUILDING_TYPE>
{
    public bool Equals(SANCTUM_BUILDING_TYPE x, SANCTUM_BUILDING_TYPE y) => x == y;
    public int GetHashCode(SANCTUM_BUILDING_TYPE obj) => (int) obj;
}
