/*
 * A marker attribute with no data, allowed once on a property.
 */
using System;

namespace Table
{
    [AttributeUsage(AttributeTargets.Property,
        AllowMultiple = false)]
    public class HexadecimalAttribute : Attribute
    {
        public HexadecimalAttribute()
        {
        }
    }
}
