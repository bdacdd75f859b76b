/*
 * Compares CONTENTS_TYPE values with == and hashes each one by its integer value.
 */
using System.Collections.Generic;

public class ContentsTypeEqualityComparer : IEqualityComparer<CONTENTS_TYPE>
{
    public bool Equals(CONTENTS_TYPE x, CONTENTS_TYPE y) => x == y;
    public int GetHashCode(CONTENTS_TYPE obj) => (int) obj;
}
