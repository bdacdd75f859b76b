/*
 * Compares shop types by value and hashes them by their integer value.
 */
using System.Collections.Generic;
using Protocol;

public class ShopTypeEqualityComparer : IEqualityComparer<SHOP_TYPE>
{
    public bool Equals(SHOP_TYPE x, SHOP_TYPE y) => x == y;
    public int GetHashCode(SHOP_TYPE obj) => (int) obj;
}
