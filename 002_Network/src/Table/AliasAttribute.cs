/*
 * Attaches one string Id to a property, at most once per property.
 */
using System;

namespace Table
{
    [AttributeUsage(AttributeTargets.Property,
        AllowMultiple = false)]
    public class AliasAttribute : Attribute
    {
        public AliasAttribute(string id)
        {
            Id = id;
        }

        public string Id { get; private set; }
    }
}
