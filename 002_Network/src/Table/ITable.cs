/*
 * Lets a caller read a table's rows filtered to a requested type.
 */
using System.Collections.Generic;

namespace Table
{
    public interface ITable
    {
        IEnumerable<T> GetValues<T>();
    }
}
